/// <summary>
/// A named buff with its value; the time is given in seconds and kept in milliseconds.
/// </summary>
public class UserBuff {
	public string buff;
	public float value;
	public float currenttime;

	public UserBuff(string _buff, float _time, float _value) {
		buff = _buff;
		value = _value;
		currenttime = _time * 1000f;
	}
}
