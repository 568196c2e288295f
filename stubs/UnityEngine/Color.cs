// Stand-in for the game engine's UnityEngine: only the colours that the mod's menu uses.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public static Color cyan => new Color { g = 1f, b = 1f, a = 1f };
        public static Color white => new Color { r = 1f, g = 1f, b = 1f, a = 1f };
    }
}
