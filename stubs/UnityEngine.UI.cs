// Stand-in for Unity's UI module (UnityEngine.UI): the graphics and canvas parts that the HUD and the player board use.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class CanvasScaler : Behaviour { }

    public class GraphicRaycaster : Behaviour { }
}
