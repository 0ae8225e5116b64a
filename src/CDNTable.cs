/*
 * Serializable DataTable whose CDNContent rows each hold a name and a ver string.
 */
using System;
using UnityEngine;

[Serializable]
public class CDNTable : DataTable<CDNContent> { }

[Serializable]
public struct CDNContent {
	public string name, ver;
}
