// Stand-in for the Unity engine's UI (Text, Image, Button, Shadow), event system (pointer events through
// a standalone input module), UnityEvent, SceneManager and the SocialPlatforms namespace.
// Not Unity's code: a plain replacement written for this project, holding only what the game calls.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_calls.Remove(call); }
        public void Invoke() { foreach (UnityAction call in m_calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Material m_material;
        public Color color = Color.white;
        public Material material { get => m_material ?? (m_material = new Material()); set => m_material = value; }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        Sprite m_overrideSprite;
        public Sprite sprite;
        /// <summary>Reads as sprite while no override is set.</summary>
        public Sprite overrideSprite { get => m_overrideSprite ?? sprite; set => m_overrideSprite = value; }
        public float fillAmount = 1;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    /// <summary>A press swaps its Image to the pressed sprite until release; a click calls onClick.</summary>
    public class Button : Behaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public SpriteState spriteState;

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public void OnPointerDown(PointerEventData eventData) { SwapSprite(spriteState.pressedSprite); }
        public void OnPointerUp(PointerEventData eventData) { SwapSprite(null); }
        /// <summary>
        /// Calls onClick even when the button or its object is disabled; Unity's Button only does
        /// so while active and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
        void SwapSprite(Sprite sprite)
        {
            Image image = GetComponent<Image>();
            if (image != null) image.overrideSprite = sprite;
        }
    }

    public class Shadow : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public GameObject pointerPress;
        public GameObject pointerEnter;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        void OnEnable() { current = this; }
    }

    public abstract class BaseInputModule : MonoBehaviour { }

    public class PointerInputModule : BaseInputModule
    {
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
    }

    /// <summary>The mouse's pointer data lives under id 0. PointerDown/PointerUp are the host's stand-in calls.</summary>
    public class StandaloneInputModule : PointerInputModule
    {
        public void PointerDown(GameObject target)
        {
            var data = new PointerEventData { pointerPress = target, pointerEnter = target };
            m_PointerData[0] = data;
            // Only the target's own handlers run; Unity sends the press to the nearest handler up
            // the parent chain.
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(data);
        }

        public void PointerUp()
        {
            if (!m_PointerData.TryGetValue(0, out PointerEventData data) || data.pointerPress == null) return;
            GameObject pressed = data.pointerPress;
            foreach (IPointerUpHandler handler in pressed.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(data);
            data.pointerPress = null;
            if (data.pointerEnter == pressed)
                foreach (IPointerClickHandler handler in pressed.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(data);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in only: every scene asked for, in order. No scene is loaded.</summary>
        public static readonly List<string> loadedScenes = new List<string>();
        public static void LoadScene(string sceneName) { loadedScenes.Add(sceneName); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
