// Stand-in for Unity's UI (UnityEngine.UI: Image, Slider, CanvasScaler) and UnityEngine.Events, whose
// namespace the game imports. The components hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
        public float fillAmount = 1;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : MonoBehaviour
    {
        float current;

        public float minValue = 0;
        public float maxValue = 1;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
