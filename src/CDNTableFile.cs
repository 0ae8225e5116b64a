/*
 * ScriptableObject asset, created from the Table/CDN menu, that wraps a CDNTable; Count, the
 * indexer and the implicit conversion all forward to it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CDNTable", menuName = "Table/CDN", order = 1)]
public class CDNTableFile : ScriptableObject {

    [TableTest(typeof(CDNContent))]
    public CDNTable Table;

    public int Count { get { return Table.Count; } }
    public CDNContent this[int index] { get { return Table[index]; } }

    public static implicit operator CDNTable(CDNTableFile file)
    {
        return file.Table;
    }
}
