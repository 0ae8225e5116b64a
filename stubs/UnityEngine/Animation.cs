// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip, and Animator time.
// Nothing is drawn: states keep their clip, time, speed and whether they play. Time runs from
// UnityEngine.Time.time, read when asked. Clips are made on demand, 1 s long unless set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal Animation owner;
		AnimationClip _clip;
		float _time, _at, _speed = 1f;
		bool _enabled;

		public string name { get; set; }

		public AnimationClip clip { get { return _clip; } }
		internal void SetClip(AnimationClip c) { _clip = c; }

		public float length { get { return _clip is not null ? _clip.length : 0f; } }

		WrapMode wrapMode { get { return _clip is not null ? _clip.wrapMode : WrapMode.Default; } }

		public float speed {
			get { return _speed; }
			set { Update(); _time = Raw(); _at = Time.time; _speed = value; }
		}

		public float time {
			get { Update(); return _enabled ? Raw() : _time; }
			set { Update(); _time = value; _at = Time.time; }
		}

		public float normalizedTime {
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		public bool enabled {
			get { Update(); return _enabled; }
			set { Update(); if (value == _enabled) return; _time = _enabled ? Raw() : _time; _at = Time.time; _enabled = value; }
		}

		float Raw() {
			if (!_enabled) return _time;
			float t = _time + (Time.time - _at) * _speed;
			return wrapMode == WrapMode.ClampForever ? Math.Max(0f, Math.Min(t, length)) : t;
		}

		void Update() { if (owner is not null) owner.Pump(); Tick(); }

		internal void Tick() {
			if (!_enabled) return;
			WrapMode w = wrapMode;
			if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return;
			float t = Raw(), l = length;
			if ((_speed > 0f && t >= l) || (_speed < 0f && t <= 0f)) {
				endedAt = _at + ((_speed > 0f ? l : 0f) - _time) / _speed;
				_enabled = false; _time = 0f; _at = Time.time;
			}
		}

		internal float endedAt = float.NegativeInfinity;
		internal bool Running { get { Tick(); return _enabled; } }

		internal void Start() { Start(Time.time); }
		internal void Start(float at) { Tick(); if (!_enabled) { _at = at; _enabled = true; } }
		internal void Stop() { _enabled = false; _time = 0f; _at = Time.time; }
		internal AnimationState Copy(Animation owner) { AnimationState s = (AnimationState)MemberwiseClone(); s.owner = owner; return s; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();
		List<string> _queued = new List<string>();
		Animation listsOwner;
		bool pumping;

		List<AnimationState> states { get { Own(); return _states; } }
		List<string> queued { get { Own(); return _queued; } }

		/// <summary>A field-by-field copy of this component (Instantiate) gets its own states.</summary>
		void Own() {
			if (ReferenceEquals(listsOwner, this)) return;
			if (listsOwner is not null) {
				_states = _states.ConvertAll(s => s.Copy(this));
				_queued = new List<string>(_queued);
			}
			listsOwner = this;
		}

		public AnimationClip clip;

		AnimationState Find(string name) {
			foreach (AnimationState s in states) if (s.name == name) return s;
			return null;
		}

		AnimationState State(string name) {
			AnimationState s = Find(name);
			if (s is null) {
				AnimationClip c = clip is not null && clip.name == name ? clip : new AnimationClip(name, 1f);
				s = new AnimationState { owner = this, name = name };
				s.SetClip(c);
				states.Add(s);
			}
			return s;
		}

		/// <summary>
		/// A name with no state gets a new state with a 1 s clip here, where Unity's indexer
		/// returns null.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }

		bool Running() { foreach (AnimationState s in states) if (s.Running) return true; return false; }

		/// <summary>Starts the queued clips whose turn has come: each starts when the others have ended.</summary>
		internal void Pump() {
			if (pumping) return;
			pumping = true;
			while (queued.Count > 0 && !Running()) {
				float at = float.NegativeInfinity;
				foreach (AnimationState o in states) at = Math.Max(at, o.endedAt);
				AnimationState s = State(queued[0]);
				queued.RemoveAt(0);
				s.Start(float.IsNegativeInfinity(at) ? Time.time : Math.Min(at, Time.time));
			}
			pumping = false;
		}

		public bool isPlaying { get { Pump(); return Running(); } }

		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s is not null ? s.clip : null; }

		public void AddClip(AnimationClip clip, string newName) {
			if (clip is null) return;
			AnimationState s = Find(newName);
			if (s is null) { s = new AnimationState { owner = this, name = newName }; states.Add(s); }
			s.SetClip(clip);
		}

		public void RemoveClip(string name) { AnimationState s = Find(name); if (s is not null) states.Remove(s); }

		public bool Play() { return clip is not null && Play(clip.name); }

		/// <summary>
		/// Always returns true here, even for a name that was never added; Unity returns false when
		/// the animation cannot be played.
		/// </summary>
		public bool Play(string animation) {
			AnimationState s = State(animation);
			queued.Clear();
			foreach (AnimationState o in states) if (o != s) o.Stop();
			s.Start();
			return true;
		}

		/// <summary>
		/// No blending happens here: the clip starts at once as with Play, while Unity fades it in
		/// over time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		/// <summary>
		/// fadeLength is ignored here; the queued clip starts at full weight with no fade.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength) {
			AnimationState s = State(animation);
			queued.Add(animation);
			Pump();
			return s;
		}

		public IEnumerator GetEnumerator() { Pump(); return new List<AnimationState>(states).GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		double stateTime, stateAt;

		/// <summary>
		/// stateName is ignored in this stub: only the state timer is reset to zero, while Unity
		/// switches to the named state.
		/// </summary>
		public void Play(string stateName) { stateTime = 0.0; stateAt = Time.time; }
		public double GetTime() { return stateTime + (Time.time - stateAt); }
		public void SetTime(double time) { stateTime = time; stateAt = Time.time; }
	}
}
