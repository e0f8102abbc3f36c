// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): only the
// members the game's scripts and the host call. A UI object's rect is its position in screen pixels
// plus or minus half of its RectTransform's sizeDelta.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        internal bool Contains(Vector2 point)
        {
            Vector3 p = transform.position;
            Vector2 size = ((RectTransform)transform).sizeDelta;
            return System.Math.Abs(point.x - p.x) <= size.x / 2 && System.Math.Abs(point.y - p.y) <= size.y / 2;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float value = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Finds the UI under a point and, after each frame's updates, turns the touch into clicks:
    /// releasing over the Button that was pressed invokes its onClick; a press on a Slider sets its
    /// value from x across its rect while the touch lasts.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }
        Button pressedButton;
        Slider pressedSlider;

        void Awake()
        {
            current = this;
        }

        /// <summary>The active Graphics whose rect holds the point, topmost (made last) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.AddRange(Engine.objects.Where(g => g.activeInHierarchy).Reverse()
                .Where(g => g.components.OfType<Graphic>().Any(c => c.enabled && c.Contains(eventData.position)))
                .Select(g => new RaycastResult { gameObject = g }));
        }

        internal void Process()
        {
            if (Input.touchCount == 0)
            {
                return;
            }
            Touch touch = Input.GetTouch(0);
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = touch.position }, results);
            GameObject hit = results.Count > 0 ? results[0].gameObject : null;
            if (touch.phase == TouchPhase.Began)
            {
                pressedButton = hit?.GetComponent<Button>();
                pressedSlider = hit?.GetComponent<Slider>();
            }
            if (pressedSlider != null)
            {
                float left = pressedSlider.transform.position.x - ((RectTransform)pressedSlider.transform).sizeDelta.x / 2;
                pressedSlider.value = Mathf.Clamp((touch.position.x - left) / ((RectTransform)pressedSlider.transform).sizeDelta.x, 0, 1);
            }
            if (touch.phase == TouchPhase.Ended)
            {
                if (pressedButton != null && hit?.GetComponent<Button>() == pressedButton)
                {
                    pressedButton.onClick.Invoke();
                }
                pressedButton = null;
                pressedSlider = null;
            }
        }
    }
}
