/*
 * Create returns the existing instance, or builds a new GameCore object and stores it. Start then
 * sets Unit.unitControl to true.
 */
using UnityEngine;

public class GameCore : MonoBehaviour {

	public static GameCore ins { get; private set; }

	public static GameCore Create()
	{
		if (ins != null)
			return ins;
		
		GameObject obj = new GameObject ("GameCore");
		ins = obj.AddComponent<GameCore> ();
		
		return ins;
	}

	void OnDestroy()
	{
		if (ins == this)
			ins = null;
	}

	void Start()
	{
		//앞으로 영웅의 컨트롤 수용 ON
		Unit.unitControl = true;
	}


}
