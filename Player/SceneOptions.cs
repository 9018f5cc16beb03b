// The host's part of the maps' options and hosting pieces: the help box that the pause menu opens
// (ControlsForIdiots), the sun's lens flare that follows the quality level (LFlareQuality) and the
// dedicated host's helper (HeadlessDedicatedServerHelper, idle unless the Player runs with --server).
using UnityEngine;

public static partial class Scenes
{
    static void MapOptions(PauseObject pause, AudioController acon)
    {
        pause.boverlay = Obj("ControlsOverlay");
        Add<ControlsForIdiots>(pause.boverlay);
        GameObject sun = GameObject.Find("LightSources/Sun");
        Add<LensFlare>(sun);
        Add<LFlareQuality>(sun);
        GameObject host = Obj("HeadlessServer");
        HeadlessDedicatedServerHelper helper = Add<HeadlessDedicatedServerHelper>(host);
        helper.headless = Add<HeadlesssDedServer>(host);
        helper.acon = acon;
        helper.authobj = (AuthGameObject)Object.FindObjectOfType(typeof(AuthGameObject));
    }
}
