// Stand-in for UnityEngine's Light, LightType and RenderSettings (plain engine stand-in): lighting values are kept, nothing is lit.
namespace UnityEngine
{
    public enum LightType { Spot, Directional, Point, Area }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        static readonly Color DefaultAmbient = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientLight { get; set; } = DefaultAmbient;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => EngineLoop.Resetting += () => ambientLight = DefaultAmbient;
    }
}
