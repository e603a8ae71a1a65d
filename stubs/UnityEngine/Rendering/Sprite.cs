// Stand-in for UnityEngine's Sprite (plain engine stand-in): an asset with a size in world units, centred on its pivot.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(Vector2 size) { bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f)); }
        public Bounds bounds { get; }
    }
}
