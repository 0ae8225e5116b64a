/*
 * Base for non-player units. It holds shared stats and UI objects as fields and declares abstract
 * buff, debuff, reset and hit methods, plus a hit-point query, for each subclass to implement.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class InterfaceNonePlayer : MonoBehaviour {

	public int state;
	public int maxhitpoint;
	public int atk;
	public int regist;
	public float movespeed;
	public Vector3 direction;
	public GameObject font;
	public GameObject gold;
	public Image hpbar;
	public string questIndex = string.Empty;
	public bool isActive;
	public bool isloop;
	public float knockbackpower = 1f;

	public abstract void addBuff(int i);

	public abstract void addDeBuff(int i);

	public abstract void reset();

	public abstract void hit(int dmg, float x, float power, float regist);

	public abstract int getHitPoint();
}
