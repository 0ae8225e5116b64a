// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip and the Animator.
// Nothing is drawn: states keep their clip, time, speed and whether they play. Time runs from
// UnityEngine.Time.time, read when asked. Clips are made on demand, 1 s long unless set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode = WrapMode.Default;
		public bool legacy = true;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal Animation owner;
		AnimationClip _clip;
		float _time, _at, _speed = 1f;
		bool _enabled;
		WrapMode _wrap = WrapMode.Default;

		public string name { get; set; }
		public float weight = 1f;
		public int layer;

		public AnimationClip clip { get { return _clip; } }
		internal void SetClip(AnimationClip c) { _clip = c; }

		public float length { get { return _clip is not null ? _clip.length : 0f; } }

		public WrapMode wrapMode {
			get {
				if (_wrap != WrapMode.Default) return _wrap;
				if (_clip is not null && _clip.wrapMode != WrapMode.Default) return _clip.wrapMode;
				return owner is not null ? owner.wrapMode : WrapMode.Default;
			}
			set { Update(); _wrap = value; }
		}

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
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queued = new List<string>();
		bool pumping;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public bool animatePhysics;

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
				s.weight = 1f;
				s.Start(float.IsNegativeInfinity(at) ? Time.time : Math.Min(at, Time.time));
			}
			pumping = false;
		}

		public bool isPlaying { get { Pump(); return Running(); } }
		public bool IsPlaying(string name) { Pump(); AnimationState s = Find(name); return s is not null && s.Running; }

		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s is not null ? s.clip : null; }

		public void AddClip(AnimationClip clip, string newName) {
			if (clip is null) return;
			AnimationState s = Find(newName);
			if (s is null) { s = new AnimationState { owner = this, name = newName }; states.Add(s); }
			s.SetClip(clip);
		}

		public void RemoveClip(string name) { AnimationState s = Find(name); if (s is not null) states.Remove(s); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => ReferenceEquals(s.clip, clip)); }

		public bool Play() { return clip is not null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode) {
			AnimationState s = State(animation);
			queued.Clear();
			foreach (AnimationState o in states) if (o != s) o.Stop();
			s.weight = 1f;
			s.Start();
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength) {
			AnimationState s = State(animation);
			queued.Add(animation);
			Pump();
			return s;
		}

		public void Stop() { queued.Clear(); foreach (AnimationState s in states) s.Stop(); }
		public void Stop(string name) { AnimationState s = Find(name); if (s is not null) s.Stop(); }

		public IEnumerator GetEnumerator() { Pump(); return new List<AnimationState>(states).GetEnumerator(); }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal string stateName;
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float speed { get; internal set; }
		public bool loop { get; internal set; }
		public int shortNameHash { get { return hash; } }
		public int fullPathHash { get { return hash; } }
		public bool IsName(string name) { return name == stateName || name.EndsWith("." + stateName); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";
		double stateTime, stateAt;
		float _speed = 1f;

		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;

		public float speed {
			get { return _speed; }
			set { stateTime = GetTime(); stateAt = Time.time; _speed = value; }
		}

		public static int StringToHash(string name) {
			unchecked {
				int h = 17;
				foreach (char c in name) h = h * 31 + c;
				return h;
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) {
			state = stateName;
			stateTime = normalizedTime;
			stateAt = Time.time;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public double GetTime() { return stateTime + (Time.time - stateAt) * _speed; }
		public void SetTime(double time) { stateTime = time; stateAt = Time.time; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo {
				hash = StringToHash(state), stateName = state, length = 1f, speed = _speed,
				normalizedTime = (float)GetTime()
			};
		}

		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }

		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public float GetFloat(string name) { return Get<float>(name); }
	}
}
