/*
 * Watches a coupon InputField and undoes edits that push it past 13 characters.
 */
using UnityEngine;

public class CUICouponInput : MonoBehaviour {

	private UnityEngine.UI.InputField inf;

	/// <summary>
	/// Last accepted text, restored when the input grows too long.
	/// </summary>
	private string temp;


	void Start ()
	{
		inf = GetComponent<UnityEngine.UI.InputField> ();
	}


	public void check () 
	{
		string ma = inf.text;

		if(ma.Length > 13)
		{
			inf.text = temp;
			
			return;
		}
		
		if(ma.Length > 0 && ma.Length%4==0)
		{
			ma.Insert(ma.Length-1, "-");
		}
		
		temp = ma;
	}
}
