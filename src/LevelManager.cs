/*
 * Indexes every bed in the level prefab, inactive ones included, into a grid sized by the largest
 * bed IDs. It answers queries for the children in those beds: all of them, ordinary ones
 * (BabyFSM_Commod), bosses (the rest), or those in beds at fixed offsets around a grid cell. Every
 * query builds a new list from the beds' current occupants, so callers may change the result
 * freely.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a level prefab: the bed grid and the children lying in it.
/// </summary>
public class LevelManager : MonoSingleton_Low<LevelManager>
{
    /// <summary>
    /// [x, y] = [column, row]; y+1 is the row above. Cells without a bed stay null.
    /// </summary>
    public BedBase[,] _Arr2_床位;
    /// <summary>
    /// Filled once in Awake; the grid and every child query depend on it.
    /// </summary>
    List<BedBase> _List_床 = new List<BedBase>();

    private void Awake()
    {
        _List_床.AddRange(GetComponentsInChildren<BedBase>(true));
        int w = 0, h = 0;
        foreach (var bed in _List_床)
        {
            // The size comes from the largest IDs: beds with x values 0 to 3 give w = 4. Two beds
            // with the same ID both stay in the list, but the later one takes the grid cell.
            w = Mathf.Max(w, bed._ID.x + 1);
            h = Mathf.Max(h, bed._ID.y + 1);
        }
        _Arr2_床位 = new BedBase[w, h];
        foreach (var bed in _List_床)
        {
            _Arr2_床位[bed._ID.x, bed._ID.y] = bed;
        }
    }

    #region 小孩
    /// <summary>
    /// Walks beds in list order and collects every child, so range queries and totals stay in step
    /// with what beds hold right now.
    /// </summary>
    public List<BabyFSMBase> F_获得全部包括Boss小孩()
    {
        var list = new List<BabyFSMBase>();
        foreach (var bed in _List_床)
            list.AddRange(bed.F_返回床上的小孩());
        return list;
    }

    public List<BabyFSM_Commod> F_获得普通小孩()
    {
        var list = new List<BabyFSM_Commod>();
        foreach (var baby in F_获得全部包括Boss小孩())
            if (baby is BabyFSM_Commod commod)
                list.Add(commod);
        return list;
    }

    public List<BabyFSMBase> F_获得Boss小孩()
    {
        var list = new List<BabyFSMBase>();
        foreach (var baby in F_获得全部包括Boss小孩())
            if (!(baby is BabyFSM_Commod))
                list.Add(baby);
        return list;
    }

    public BabyFSM_Commod F_随机得到一个小孩()
    {
        var list = F_获得普通小孩();
        // Each ordinary child is equally likely, since the int form of Random.Range excludes the
        // upper bound, giving indexes from 0 to Count-1.
        return list[Random.Range(0, list.Count)];
    }

    public BedBase F_随机得到一个床()
    {
        return _List_床[Random.Range(0, _List_床.Count)];
    }
    #endregion

    #region 范围
    public List<BabyFSMBase> F_得到上中下小孩(Vector2Int id)
    {
        // By the grid's convention, offset y -1 is the row below and y +1 the row above.
        return F_得到床位小孩(id, new Vector2Int(0, -1), new Vector2Int(0, 0), new Vector2Int(0, 1));
    }

    public List<BabyFSMBase> F_得到左中右小孩(Vector2Int id)
    {
        return F_得到床位小孩(id, new Vector2Int(-1, 0), new Vector2Int(0, 0), new Vector2Int(1, 0));
    }

    public List<BabyFSMBase> F_得到上下左右中小孩(Vector2Int id)
    {
        return F_得到床位小孩(id, new Vector2Int(0, 1), new Vector2Int(0, -1), new Vector2Int(-1, 0), new Vector2Int(1, 0), new Vector2Int(0, 0));
    }

    /// <summary>
    /// Nine offsets from (-1,-1) to (1,1), so diagonals and the centre bed are included.
    /// </summary>
    public List<BabyFSMBase> F_得到四周中小孩(Vector2Int id)
    {
        var offsets = new List<Vector2Int>();
        for (int x = -1; x <= 1; x++)
            for (int y = -1; y <= 1; y++)
                offsets.Add(new Vector2Int(x, y));
        return F_得到床位小孩(id, offsets.ToArray());
    }

    public List<BabyFSMBase> F_得到上下左右不包括中小孩(Vector2Int id)
    {
        // Same four neighbours as F_得到上下左右中小孩 but without the centre bed itself.
        return F_得到床位小孩(id, new Vector2Int(0, 1), new Vector2Int(0, -1), new Vector2Int(-1, 0), new Vector2Int(1, 0));
    }

    /// <summary>
    /// Children of the beds at id + each offset; cells outside the grid or without a bed are skipped.
    /// </summary>
    List<BabyFSMBase> F_得到床位小孩(Vector2Int id, params Vector2Int[] offsets)
    {
        var list = new List<BabyFSMBase>();
        foreach (var offset in offsets)
        {
            int x = id.x + offset.x, y = id.y + offset.y;
            // Cells off the grid are skipped rather than wrapped: for id (0,0), offset (-1,0)
            // gives x = -1 and is dropped.
            if (x < 0 || y < 0 || x >= _Arr2_床位.GetLength(0) || y >= _Arr2_床位.GetLength(1))
                continue;
            var bed = _Arr2_床位[x, y];
            if (bed != null)
                list.AddRange(bed.F_返回床上的小孩());
        }
        return list;
    }
    #endregion
}
