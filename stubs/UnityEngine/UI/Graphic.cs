// Stand-in for UnityEngine.UI's graphics (plain engine stand-in): UIBehaviour, Graphic (color), Image, Text, and UnityEngine's Font.
namespace UnityEngine
{
    public class Font : Object { }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
        float _fill = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }
}
