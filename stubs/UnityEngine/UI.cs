// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, Canvas): elements keep what
// they are given; the host prints them and delivers clicks.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class RawImage : Graphic
    {
        public Texture2D texture;
    }

    public sealed class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;

        // The content's left edge at 0, its right edge at 1, as the viewport sees it.
        public float horizontalNormalizedPosition
        {
            // Unity scrolls over the content's width less the viewport's, but this stub scrolls
            // over the whole content width.
            set { content.anchoredPosition = new Vector2(-value * content.rect.width, content.anchoredPosition.y); }
        }
    }

    public sealed class RectOffset
    {
        public int left, right;
    }

    public sealed class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
