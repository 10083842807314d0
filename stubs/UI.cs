// Stand-in for Unity's UI (UnityEngine.UI) and pointer events (UnityEngine.EventSystems), not the
// engine: components that hold what a screen would show, and the handlers the engine calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
