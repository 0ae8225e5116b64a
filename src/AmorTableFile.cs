/*
 * ScriptableObject asset, created from the Table/Amor menu, that wraps an AmorTable; Count, the
 * indexer and the implicit conversion all forward to it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AmorTable", menuName = "Table/Amor", order = 1)]
public class AmorTableFile : ScriptableObject {

    [TableTest(typeof(AmorContent))]
    public AmorTable Table;

    public int Count { get { return Table.Count; } }
    public AmorContent this[int index] { get { return Table[index]; } }

    public static implicit operator AmorTable(AmorTableFile file)
    {
        return file.Table;
    }
}
