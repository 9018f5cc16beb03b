// The host's part of the Menu scene: its GameObjects, components and inspector references.
using UnityEngine;

public static partial class Scenes
{
    static void Menu()
    {
        MainCamera(new Vector3(0, 1, -10));
    }
}
