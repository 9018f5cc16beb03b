// Stand-in for Unity's Light, Flare, LensFlare, Projector and RenderSettings (UnityEngine): data holders; nothing is lit or drawn.
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public partial class Component
    {
        public Light light { get { return GetComponent(typeof(Light)) as Light; } }
    }

    public sealed partial class GameObject
    {
        public Light light { get { return GetComponent(typeof(Light)) as Light; } }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public Flare flare;
    }

    public class Flare : Object { }

    public class LensFlare : Behaviour
    {
        public Flare flare;
    }

    public class Projector : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 10f;
    }

    // The scene's fog, ambient light and skybox (one set at a time, as Unity has).
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float haloStrength = 0.5f;
        public static float flareStrength = 1f;
        public static Material skybox;
    }
}
