/*
 * Turns this object's Image into a pressable button driven by physics raycasts from the UI camera.
 * Each frame, Update casts the pointer position into the scene. A press that hits this object's
 * own collider tints the Image with _color at alpha 0.5. Releasing over it clears the tint and
 * plays the AudioSource on a child named Sound, while moving off it clears the tint with no sound.
 * Mouse input is read only in the Windows editor and touches only on Android; istouched holds the
 * mouse press and touchid the finger that owns a touch press.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIButton : CButtons
{

    /// <summary>
    /// Mouse press state: true from a button-down that hit this object until the release, a drag
    /// off it, or OnDisable.
    /// </summary>
    private bool istouched = false;
    /// <summary>
    /// fingerId of the touch that pressed this button, or -1 when no finger owns it; only that
    /// finger can clear the highlight or trigger the sound.
    /// </summary>
    private int touchid = -1;
    /// <summary>
    /// Only the alpha of this colour is ever changed, so the RGB set in the inspector is the
    /// highlight tint; alpha 0.5 means pressed and 0 means idle and invisible.
    /// </summary>
    public Color _color = new Color(0, 0, 0, 0);
    // Use this for initialization
	void Start () {
        // The ray camera is taken from the root object first, and GameUtil.SearchCameraInRoot is
        // asked only when the root carries no Camera.
        uiCamera = transform.root.GetComponent<Camera>();
        if (uiCamera == null)
        {
            uiCamera = GameUtil.SearchCameraInRoot(transform);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {

            if (Input.GetMouseButtonDown(0))
            {
                ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                
                // Physics.Raycast reports the nearest collider, so this object needs its own
                // collider, and anything nearer along the ray takes the hit instead.
                if (Physics.Raycast(ray, out hit) )
                {
                    if (hit.transform.gameObject == this.gameObject)
                    {
                        
                        _color.a = 0.5f;
                        GetComponent<Image>().color = _color;
                        istouched = true;
                        
                       
                    }
                    else
                    {
                        _color.a = 0;
                        GetComponent<Image>().color = _color;
                        istouched = false;
                    }
                }
                else
                {
                    _color.a = 0;
                    GetComponent<Image>().color = _color;
                    istouched = false;
                }
            }
            
            // A release that misses this object does nothing here; the held check below re-casts
            // at the same mouse position and clears the tint in the same frame.
            if (Input.GetMouseButtonUp(0))
            {
              ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject == this.gameObject)
                    {
                        _color.a = 0;
                        GetComponent<Image>().color = _color;
                        istouched = false;
                        // The Sound child and its AudioSource are both optional; when either is
                        // absent the release is silent.
                        if (transform.FindChild("Sound") != null && transform.FindChild("Sound").GetComponent<AudioSource>() != null)
                        {
                            transform.FindChild("Sound").GetComponent<AudioSource>().Play();
                        }
             
                    }
                    
                }
            }
            

            // While held, the ray is re-cast every frame so dragging off the button drops the
            // press; moving back onto it does not re-light it, because only a new mouse-down sets
            // istouched.
            if (istouched == true)
            {

               
                
                ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject != this.gameObject )
                    {
                        _color.a = 0;
                        GetComponent<Image>().color = _color;
                        istouched = false;
            
                    }
                }
                else
                {
                    _color.a = 0;
                    GetComponent<Image>().color = _color;
                    istouched = false;
                }
            }
        }
          
          
        if (Application.platform == RuntimePlatform.Android)
        {
                Touch[] myTouches = Input.touches;
                // Touches are handled one by one by phase; apart from a new touch beginning on
                // this button, only the finger stored in touchid can change its state.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    switch (myTouches[i].phase)
                    {

                        case TouchPhase.Began:

                            ray = uiCamera.ScreenPointToRay(myTouches[i].position);
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.transform.gameObject == this.gameObject)
                                {
                                    // A finger that begins on the button takes ownership,
                                    // replacing any earlier owner.
                                    touchid = myTouches[i].fingerId;
                                    _color.a = 0.5f;
                                    GetComponent<Image>().color = _color;
                                    
                                }
                                else
                                {
                                    // A new touch landing on another object clears this button's
                                    // highlight only when it is the finger that pressed it.
                                    if (myTouches[i].fingerId == touchid)
                                    {
                                        touchid = -1;
                                        _color.a = 0;
                                        GetComponent<Image>().color = _color;
                                    }
                                }
                            }
                            else
                            {
                                if (myTouches[i].fingerId == touchid)
                                {
                                    touchid = -1;
                                    _color.a = 0;
                                    GetComponent<Image>().color = _color;
                                }
                            }
                        break;

                        // Lifting the owning finger over the button clears the press and plays the
                        // sound; the check after this block covers the owner lifting elsewhere,
                        // which clears without sound.
                        case TouchPhase.Ended:
                            ray = uiCamera.ScreenPointToRay(myTouches[i].position);
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.transform.gameObject == this.gameObject)
                                {
                                    if (myTouches[i].fingerId == touchid)
                                    {
                                        touchid = -1;
                                        _color.a = 0;
                                        GetComponent<Image>().color = _color;
                                        if (transform.FindChild("Sound") != null && transform.FindChild("Sound").GetComponent<AudioSource>() != null)
                                        {
                                            transform.FindChild("Sound").GetComponent<AudioSource>().Play();
                                        }
                                        

                                    }
                                }
                            }
                            if (myTouches[i].fingerId == touchid)
                            {
                                touchid = -1;
                                _color.a = 0;
                                GetComponent<Image>().color = _color;
                            }
                        break;

                        // A cancelled owning touch clears the press silently.
                        case TouchPhase.Canceled:
                            if (myTouches[i].fingerId == touchid)
                            {
                                touchid = -1;
                                _color.a = 0;
                                GetComponent<Image>().color = _color;
                            }
                        break;

                        // Moved and stationary touches follow the mouse drag-off rule: once the
                        // owner's ray hits another object or nothing, ownership is dropped and not
                        // regained until a new touch begins on the button.
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            
                            ray = uiCamera.ScreenPointToRay(myTouches[i].position);
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.transform.gameObject != this.gameObject)
                                {
                                    if (myTouches[i].fingerId == touchid)
                                    {
                                        touchid = -1;
                                        _color.a = 0;
                                        GetComponent<Image>().color = _color;
                                        
                                    }
                                }
                            }
                            else
                            {
                                if (myTouches[i].fingerId == touchid)
                                {
                                    touchid = -1;
                                    _color.a = 0;
                                    GetComponent<Image>().color = _color;
                                   
                                }
                            }

                        break;
  
                    }
                }

               
        }

      


    }

    /// <summary>
    /// Resetting here stops a button hidden mid-press from reappearing highlighted.
    /// </summary>
    void OnDisable()
    {
        _color.a = 0;
        GetComponent<Image>().color = _color;
        istouched = false;
    }

    public override void Action()
    {


      
    }
}
