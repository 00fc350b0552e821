/*
 * Serializable save data nesting maps, then levels, each with open state, star count and three
 * star flags.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelInfor {
    public bool IsOpen;
    public int NumStars;
    public bool[] Stars = new bool[3];
}
[System.Serializable]
public class MapLevelInfor {
    public List<MapInfor> Maps;
    public int MaxMap;
}
[System.Serializable]
public class MapInfor {
    public List<LevelInfor> Levels;
    public int MaxLevel;
}
