/*
 * Drives the player left or right for as long as this on-screen button is held, with the direction
 * set by `dir`. Each Update first looks up the "Player" object, preferring a tutorial controller
 * if it has one. It then updates the pressed state from the mouse in the Windows editor or from
 * touches on Android, raycasting through `uiCamera`. A pressed button is tinted white and a
 * released one grey. Releasing the button calls setIdle on the regular controller, and the
 * movement call at the end of Update repeats every frame while `touched` is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CButtonGetEvent : CButtons {

	/// <summary>
	/// Finger that currently owns the press, or -1 when no finger does, so that other fingers
	/// cannot release it.
	/// </summary>
	int touchid = -1;

	CPlayerController player;
	CTutorialPlayerController tplayer;

	long currenttime;
	long currenttime2;

	/// <summary>
	/// Pressed state, set by the input code below and read at the end of every Update to move the
	/// player.
	/// </summary>
	bool touched = false;

	Image _button;
	/// <summary>
	/// Reused tint: r, g and b are 0.5 when released and 1.0 when pressed.
	/// </summary>
	Color _color;
	/// <summary>
	/// Only "Right" and "Left" cause movement; any other value leaves a press with no effect.
	/// </summary>
	public string dir = "Left";

	// Use this for initialization
	void Start () {
		_button = GetComponent<Image>();
		_color = new Color(0.5f,0.5f,0.5f);
		uiCamera = transform.root.GetComponent<Camera>();
	}

	void Update(){

		if(player == null) {
			if(GameObject.Find("Player") == null) {			
				return;
			}
			if(GameObject.Find("Player").GetComponent<CTutorialPlayerController>() != null) {
				tplayer = GameObject.Find("Player").GetComponent<CTutorialPlayerController>();
			} else {
				player = GameObject.Find("Player").GetComponent<CPlayerController>();
			}
		}
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			if(Input.GetMouseButtonDown(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				// A hit whose viewport x is 0.5 or more (the right half of the screen) ends Update
				// early and leaves the state as it was; for example x = 0.7 returns and x = 0.3
				// goes on.
				if(Physics.Raycast(ray, out hit)) {
					Vector3 point = uiCamera.WorldToViewportPoint(hit.point);
					if(point.x >= 0.5f) {
						return;
					}
				}
				if(Physics.Raycast(ray, out hit)){
					if(hit.transform.gameObject != gameObject) {
						_color.r = _color.g = _color.b = 0.5f;
						touched = false;
						_button.color = _color;
					} else {
						_color.r = _color.g = _color.b = 1.0f;
						touched = true;
						_button.color = _color;
					}
				} else {
					_color.r = _color.g = _color.b = 0.5f;
					touched = false;
					_button.color = _color;
				}
			}
			if(Input.GetMouseButtonUp(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)) {
					if(uiCamera.WorldToViewportPoint(hit.point).x >= 0.5f) {
						return;
					}
				}
				// Releases when the button was pressed or the ray hits anything; setIdle goes only
				// to the regular controller, not the tutorial one.
				if(touched || Physics.Raycast(ray, out hit)){
					_color.r = _color.g = _color.b = 0.5f;
					touched = false;
					_button.color = _color;
					if(player){
						player.setIdle();
					}
				}
			}
		}

		else if(Application.platform == RuntimePlatform.Android){
			Touch[] touches = Input.touches;
			for(int i = 0; i < Input.touchCount; i++) {
				// A touch counts once it reports Moved or Stationary: an unpressed button is
				// claimed by any finger over it, and a pressed one is released only when its
				// owning finger slides onto another object.
				if(touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary){
					ray = uiCamera.ScreenPointToRay(touches[i].position);
					if(Physics.Raycast(ray, out hit)){
						if(uiCamera.WorldToViewportPoint(hit.point).x < 0.5f) {
							if(touched){
								if(hit.transform.gameObject != gameObject && touches[i].fingerId == touchid){
									_color.r = _color.g = _color.b = 0.5f;
									touched = false;
									_button.color = _color; 
									touchid = -1;
								}
							} else {
								if(hit.transform.gameObject == gameObject) {
									_color.r = _color.g = _color.b = 1.0f;
									touched = true;
									_button.color = _color;
									touchid = touches[i].fingerId;
								}
							}
						}
					} else {
						// The ray hit nothing, so the owning finger has left every collider and
						// the button is released.
						if(touches[i].fingerId == touchid) {
							_color.r = _color.g = _color.b = 0.5f;
							touched = false;
							_button.color = _color; 
							touchid = -1;
						}
					}
				} else if(touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled){
					// Ended or Canceled releases the button only for the owning finger, then idles
					// the regular player.
					if(touched){
						if(touches[i].fingerId == touchid) {
							_color.r = _color.g = _color.b = 0.5f;
							touched = false;
							_button.color = _color; 
							touchid = -1;
							if(player){
								player.setIdle();
							}
						}
					}
				}
			}
		}

		

		// Runs every frame after the input handling, so holding the button gives continuous
		// movement.
		if(touched == true){
			if(dir.Equals("Right")){
				
					if(tplayer != null) {
						tplayer.moveright();
					} else {
						player.moveright();
					}
			}else if(dir.Equals("Left")){
					if(tplayer != null) {
						tplayer.moveleft();
					} else {
						player.moveleft();						
					}
			}
		}
	}

	/// <summary>
	/// Required override, left empty; all input is handled in Update.
	/// </summary>
	public override void Action() {

	}
}
