// Stand-in for the Unity engine's UI, event system and events (not the real UnityEngine.UI): widgets
// keep their state, the selected object follows Select() and pad moves, and submit clicks buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) { listeners.Add(a); }
        public void Invoke(T arg) { foreach (Action<T> a in listeners.ToArray()) a(arg); }
    }

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public enum EventTriggerType { Move }

    /// <summary>Calls its entries' listeners when the pad moves away from its object.</summary>
    public class EventTrigger : MonoBehaviour, IMoveHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();

        public void OnMove(AxisEventData data) { foreach (Entry e in triggers) if (e.eventID == EventTriggerType.Move) e.callback.Invoke(data); }
    }

    public class BaseEventData
    {
        public EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir = MoveDirection.None;
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);
        public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove((AxisEventData)d); } }

        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (!target || !target.activeInHierarchy) return false;
            T[] handlers = target.GetComponents<T>();
            foreach (T h in handlers) f(h, data);
            return handlers.Length > 0;
        }
    }

    [DefaultExecutionOrder(-1000)]
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        GameObject selected;
        public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }
        public void SetSelectedGameObject(GameObject g) { selected = g; }

        void OnEnable() { current = this; }
        void Update()
        {
            BaseInputModule module = GetComponent<BaseInputModule>();
            if (module != null && module.enabled) module.Process();
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
    }

    /// <summary>Submit (the named button "Submit") clicks the selected, interactable button.</summary>
    public class StandaloneInputModule : BaseInputModule
    {
        /// <summary>
        /// Handles only Submit. Unity's module also turns input into move, cancel and pointer
        /// events, so here moves reach handlers only through ExecuteEvents.
        /// </summary>
        public override void Process()
        {
            GameObject g = eventSystem.currentSelectedGameObject;
            if (g == null || !Input.GetButtonDown("Submit")) return;
            UnityEngine.UI.Button b = g.GetComponent<UnityEngine.UI.Button>();
            if (b != null && b.isActiveAndEnabled && b.IsInteractable()) b.onClick.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    /// <summary>
    /// Follows explicit links, or, in automatic mode, the neighbouring selectable among its parent's
    /// children (left and up go back, right and down go on).
    /// </summary>
    public class Selectable : UIBehaviour, IMoveHandler
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }

        /// <summary>
        /// Reads only this widget's flag. Unity's IsInteractable also returns false when a parent
        /// CanvasGroup blocks interaction.
        /// </summary>
        public bool IsInteractable() { return interactable; }
        public void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }

        public void OnMove(AxisEventData data)
        {
            Selectable next = FindSelectable(data.moveDir);
            if (next != null) next.Select();
        }

        Selectable FindSelectable(MoveDirection dir)
        {
            if (navigation.mode == Navigation.Mode.Explicit)
            {
                Selectable s = dir == MoveDirection.Up ? navigation.selectOnUp : dir == MoveDirection.Down ? navigation.selectOnDown
                    : dir == MoveDirection.Left ? navigation.selectOnLeft : navigation.selectOnRight;
                return s != null && s.gameObject.activeInHierarchy ? s : null;
            }
            if (navigation.mode == Navigation.Mode.None || transform.parent == null) return null;
            // In automatic mode, only the order among siblings decides the neighbour. Unity picks
            // it by the widgets' positions on screen.
            List<Selectable> around = transform.parent.children.Select(c => c.GetComponent<Selectable>())
                .Where(s => s != null && s.gameObject.activeInHierarchy && s.interactable).ToList();
            int i = around.IndexOf(this) + (dir == MoveDirection.Left || dir == MoveDirection.Up ? -1 : 1);
            return i >= 0 && i < around.Count ? around[i] : null;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public Graphic graphic;
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value, minValue, maxValue = 1;
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
