/// <summary>
/// A debuff: an int type code matching the Type values, and its time.
/// </summary>
public class DeBuff {
	public enum Type {
		none = 0,
		slowness = 1
	}

	public int type;
	public float time;

	public DeBuff(int _type, float _time) {
		type = _type;
		time = _time;
	}
}
