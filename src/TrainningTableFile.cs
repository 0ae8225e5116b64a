using System;
using UnityEngine;
using MobileFramework;

[Serializable]
public class TrainningTileTable : DataTable<TrainningTileContent>
{
}

/// <summary>
/// Asset wrapper for TrainningTileContent rows; the menu path uses Trainning, so search by that
/// spelling.
/// </summary>
[CreateAssetMenu(fileName = "TrainningTileTable", menuName = "Table/Trainning", order = 1)]
public class TrainningTableFile : ScriptableObject
{
    [TableTest(typeof(TrainningTileContent))]
    public TrainningTileTable Table; 

    public int Count
    {
        get { return Table.Count; }
    }

    public TrainningTileContent this[int index]
    {
        get { return Table[index]; }
    }

    public static implicit operator TrainningTileTable(TrainningTableFile file)
    {
        return file.Table;
    }
}
