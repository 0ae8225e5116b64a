using System;
using UnityEngine;

/// <summary>
/// Serializable so the rows are saved in the CDNTableFile asset.
/// </summary>
[Serializable]
public class CDNTable : DataTable<CDNContent> { }
