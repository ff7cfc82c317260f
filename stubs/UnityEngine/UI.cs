// Stand-in for the Unity engine's UI system (UnityEngine.UI, .Events, .EventSystems), the
// namespaces UnityEngine.SceneManagement, UnityEngine.Purchasing and the standard assets that the
// scripts import. Nothing is drawn. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set up in the scene: a method of a target object, with an optional fixed
    /// argument. Instantiate points it at the copy of its target.</summary>
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistentCalls.ToList())
                if (call.target != null) Engine.Call(call.target, call.methodName, call.hasArgument ? new[] { call.argument } : new object[0]);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { InvokePersistent(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> a in listeners.ToList()) a(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        float current;

        /// <summary>Setting a new value, in code or by the player, sends onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        readonly Queue<Action> input = new Queue<Action>();

        void OnEnable() { current = this; }

        /// <summary>The host's pointer input: it reaches the objects during the next frame's updates,
        /// after newly shown objects have started.</summary>
        public void QueueInput(Action pointerEvent) { input.Enqueue(pointerEvent); }

        void Update()
        {
            while (input.Count > 0) input.Dequeue()();
        }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        /// <summary>The active UI graphics whose rectangle, centred on its position in screen pixels,
        /// holds the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (UI.Graphic g in Object.FindObjectsOfType<UI.Graphic>())
            {
                RectTransform rect = g.transform as RectTransform;
                if (!g.enabled || !g.raycastTarget || rect == null) continue;
                Vector3 p = rect.position, s = rect.lossyScale;
                if (Math.Abs(eventData.position.x - p.x) <= Math.Abs(rect.sizeDelta.x * s.x) / 2f && Math.Abs(eventData.position.y - p.y) <= Math.Abs(rect.sizeDelta.y * s.y) / 2f)
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

    /// <summary>The entries listening for pointer events on its object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts import this namespace and load scenes through Application.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>The blur effect on a camera; only its enabled state is kept.</summary>
    public class Blur : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>The scripts import this namespace and read input through UnityEngine.Input.</summary>
    public static class CrossPlatformInputManager { }
}
