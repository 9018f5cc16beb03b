// The host's part of the map scenes (MainScene, NuclearSilo, NewIsland, Sanctum, ChokePoint, CCWhirldScene).
using UnityEngine;

public static partial class Scenes
{
    static void Map(string name)
    {
        MainCamera(new Vector3(0, 5, -10));
    }
}
