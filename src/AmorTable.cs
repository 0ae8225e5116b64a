using System;

/// <summary>
/// Serializable so Unity can store the rows inside a ScriptableObject asset.
/// </summary>
[Serializable]
public class AmorTable : DataTable<AmorContent> { }
