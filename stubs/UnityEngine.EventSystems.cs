// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems (EventSystem selection,
// event data, handler interfaces, ExecuteEvents reaching the components that implement a handler).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Selection changes on EventSystem send deselect to the old object and then select to the new
	/// one through ExecuteEvents.Execute, while a flag blocks nested changes; UnityEvent listeners
	/// run on a copy of their list.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
		internal override UnityEventBase Copy()
		{
			UnityEvent e = (UnityEvent)MemberwiseClone();
			e.calls = new List<UnityAction>(calls);
			return e;
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
		internal override UnityEventBase Copy()
		{
			UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone();
			e.calls = new List<UnityAction<T0>>(calls);
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		GameObject selected;
		bool selecting;

		public GameObject currentSelectedGameObject { get { return selected; } }

		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject go) { SetSelectedGameObject(go, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject go, BaseEventData data)
		{
			// Here a nested call made while a selection is in progress returns silently, whereas
			// Unity logs an error before returning.
			if (selecting || ReferenceEquals(go, selected)) return;
			selecting = true;
			try
			{
				ExecuteEvents.Execute(selected, data, ExecuteEvents.deselectHandler);
				selected = go;
				ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
			}
			finally { selecting = false; }
		}
	}

	public class BaseEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
		public GameObject selectedObject
		{
			get { return system == null ? null : system.currentSelectedGameObject; }
			set { if (system != null) system.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3 }

	public class AxisEventData : BaseEventData
	{
		public MoveDirection moveDir;
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick(d as PointerEventData); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown(d as PointerEventData); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp(d as PointerEventData); } }
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter(d as PointerEventData); } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }
		public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove(d as AxisEventData); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }

		// Calls functor on each component of target that implements T (behaviours only when active and enabled).
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T handler) || c == null) continue;
				if (c is Behaviour b && !b.enabled) continue;
				// An exception from a handler leaves this loop and reaches the caller, skipping
				// the remaining components, whereas Unity catches and logs each handler's
				// exception and goes on.
				functor(handler, eventData);
				any = true;
			}
			return any;
		}
	}
}
