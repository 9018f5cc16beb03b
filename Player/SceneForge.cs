// The host's part of the level editor scene, Forge_Scene.
using UnityEngine;

public static partial class Scenes
{
    static void Forge()
    {
        MainCamera(new Vector3(0, 20, -20));
    }
}
