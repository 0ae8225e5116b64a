/*
 * Serializable DataTable of AmorContent rows: three strings, five integers and one chance.
 */
using System;

[Serializable]
public class AmorTable : DataTable<AmorContent> { }

[Serializable]
public struct AmorContent {
	public string idx, name, icon;
	public int price, maxStrength, def, updef, grade;
	public float chance;
}
