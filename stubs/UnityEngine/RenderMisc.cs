// Stand-in for Unity's GUITexture, legacy Animation/AnimationClip and Resources (UnityEngine): data holders, with a host-side asset registry for Resources.Load.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public partial class Component
    {
        public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
    }

    public sealed partial class GameObject
    {
        public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    // Plays its default clip: playing from Play until Stop, or until the clip's length has passed
    // unless the clip loops (Loop, PingPong, ClampForever).
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                WrapMode w = clip.wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                return Time.time - startedAt < clip.length;
            }
        }

        public bool Play()
        {
            if (clip == null) return false;
            playing = true;
            startedAt = Time.time;
            return true;
        }

        public void Stop() { playing = false; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Hosting.HostResources.Find(path); }
    }
}

namespace UnityEngine.Hosting
{
    /// <summary>What the game's Resources folders would hold: the host registers assets by path for Resources.Load.</summary>
    public static class HostResources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { assets[path] = asset; }

        internal static Object Find(string path)
        {
            Object found;
            return path != null && assets.TryGetValue(path, out found) ? found : null;
        }
    }
}
