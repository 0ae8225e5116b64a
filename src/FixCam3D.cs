/*
 * While a collider tagged PlayerTrigger stays inside this trigger, locks one axis of the main
 * camera's CPlayerCamera at one face of the box. Right and Left lock X, and Up and Down lock Y,
 * each at half the BoxCollider size away from this transform's position. Leaving the trigger or
 * disabling the component releases that same axis through FreeCam.
 */
using UnityEngine;

public class FixCam3D : MonoBehaviour {

	public bool isActive = false;
	public enum Direction
	{
		Right,
		Left,
		Up,
		Down
	}
	public Direction dir = Direction.Right; 

	/// <summary>
	/// Runs every physics step while the player stays inside, so the lock is applied again on each
	/// step.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if (Camera.main == null)
			return;
		if (Camera.main.GetComponent<CPlayerCamera> () == null)
			return;
		if (collider.tag.Equals ("PlayerTrigger")) {
			float disSize = 0f;
			//트리거타입 체크
			switch (dir) {
			case Direction.Right:
				// Example: with the transform at x = 10 and size.x = 4, disSize is 2, so camera X
				// is fixed at 12.
				disSize = this.GetComponent<BoxCollider>().size.x*0.5f;
				Camera.main.GetComponent<CPlayerCamera>().setFixX(true, transform.position.x+disSize);
				break;
				
			case Direction.Left:
				disSize = this.GetComponent<BoxCollider>().size.x*0.5f;
				// With the same numbers, Left fixes camera X at 10 - 2 = 8.
				Camera.main.GetComponent<CPlayerCamera>().setFixX(true, transform.position.x-disSize);
				break;

			case Direction.Up:
				disSize = this.GetComponent<BoxCollider>().size.y*0.5f;
				Camera.main.GetComponent<CPlayerCamera>().setFixY(true, transform.position.y+disSize);
				break;

			case Direction.Down:
				disSize = this.GetComponent<BoxCollider>().size.y*0.5f;
				Camera.main.GetComponent<CPlayerCamera>().setFixY(true, transform.position.y-disSize);
				
				break;

			default:
				Debug.Log("err");
				break;
			}
		}
	}
	
	void OnTriggerExit(Collider collider) {
		if (collider.tag.Equals ("PlayerTrigger")) {
			if (Camera.main.GetComponent<CPlayerCamera>() == null)
				return;
			FreeCam();

			
		}
		
	}
	
	/// <summary>
	/// Releases only the axis that dir uses: Left and Right share X, and Up and Down share Y. Its
	/// checks let it return quietly when there is no main camera or no CPlayerCamera.
	/// </summary>
	void FreeCam()
	{
		if (Camera.main != null)
		if (Camera.main.GetComponent<CPlayerCamera> () != null) 
		{
		switch (dir) {
				
				case Direction.Left:
				case Direction.Right:
					Camera.main.GetComponent<CPlayerCamera>().setFixX (false);
					break;

				case Direction.Up:
				case Direction.Down:
					Camera.main.GetComponent<CPlayerCamera>().setFixY (false);
					break;
				
				default:
					Debug.Log ("err");
					break;
				}	
		}
	}

	/// <summary>
	/// Releasing here means the camera lock does not outlast this component once it is disabled.
	/// </summary>
	void OnDisable()
	{
		FreeCam();
	}
}
