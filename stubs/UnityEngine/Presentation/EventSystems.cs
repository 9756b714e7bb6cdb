// Stand-in for the Unity engine: pointer events sent to UI objects, EventTrigger, and the host's way to click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        static Vector2 _pressPosition;

        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        // Host: a pointer on a UI object, as the input module sends it. The target must be active and under no
        // CanvasGroup that blocks raycasts; each event goes to the first object from the target up that handles it.
        public static bool Click(GameObject target, Vector2 position = default)
        {
            PointerDown(target, position);
            PointerUp(target, position);
            // The click is sent whatever the down and up events reached; Unity's input module
            // sends a click only when the release is over the object that took the press.
            return Execute<IPointerClickHandler>(target, h => h.OnPointerClick(Data(position)));
        }

        public static bool PointerDown(GameObject target, Vector2 position = default)
        {
            _pressPosition = position;
            return Execute<IPointerDownHandler>(target, h => h.OnPointerDown(Data(position)));
        }

        public static bool Drag(GameObject target, Vector2 position) => Execute<IDragHandler>(target, h => h.OnDrag(Data(position)));
        public static bool PointerUp(GameObject target, Vector2 position = default) => Execute<IPointerUpHandler>(target, h => h.OnPointerUp(Data(position)));

        public static bool Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (!Reachable(target)) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (var h in t.GetComponents<T>())
                    if (!(h is Behaviour b) || b.enabled) handlers.Add(h);
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) call(h);
                return true;
            }
            return false;
        }

        static bool Reachable(GameObject target)
        {
            // Only the active state and CanvasGroup.blocksRaycasts decide the hit: position is not
            // used, and no Graphic or raycastTarget is needed, unlike Unity's raycasters.
            if (target == null || !target.activeInHierarchy) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        static PointerEventData Data(Vector2 position)
        {
            // Each handler gets a new event with button Left and pressPosition from the last
            // PointerDown on any target; Unity's input module keeps one per pointer.
            return new PointerEventData(current) { position = position, pressPosition = _pressPosition };
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() { EngineHooks.Reset += () => current = null; }
    }

    /// <summary>
    /// There are eight types only; Unity's enum also has Drop, Scroll, Select, Submit, Cancel and
    /// more.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }
}
