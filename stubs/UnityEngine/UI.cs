// Stand-in for the Unity engine: the UI components the scripts use, holding their values only (nothing is drawn),
// and the pointer-click interface that the event system calls.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : MonoBehaviour
    {
        public float value, maxValue = 1;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
