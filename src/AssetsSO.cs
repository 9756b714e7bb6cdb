/*
 * Stores five serialized lists, including levels and two obstacle groups, as a ScriptableObject
 * asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetsSO : ScriptableObject
{
    public List<C_Bed_被子和家长图集> _Bed_Asset;
    public List<C_Baby_头像和捣蛋图集> _Baby_Asset;
    public List<LevelManager> _Levels;
    public List<C_障碍物> _贪玩集合;
    public List<C_障碍物> _馋了集合;
}
