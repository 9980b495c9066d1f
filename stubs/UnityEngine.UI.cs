// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// UnityEngine.UI (graphics, Selectable navigation, Button, Toggle/ToggleGroup, Slider). No drawing:
// the state the game sets is kept and the events fire as the scripts expect.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Keeps the state that scripts set on graphics and controls and fires their events. Selectable
	/// moves the selection along the navigation targets. Button invokes onClick on click or submit
	/// when it is active and interactable. Toggle flips isOn and keeps its group consistent. Slider
	/// clamps and rounds its value and reports only real changes.
	/// </summary>
	public class Graphic : UIBehaviour
	{
		Color graphicColor = Color.white;
		public Color color { get { return graphicColor; } set { graphicColor = value; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite;
	}

	public struct Navigation
	{
		/// <summary>
		/// Unity also has Explicit (4), the only mode in which it reads the selectOn fields; its
		/// Automatic, Horizontal and Vertical modes find neighbours from the layout.
		/// </summary>
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3 }
		public Mode mode;
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
	{
		public bool interactable = true;
		public Navigation navigation = Navigation.defaultNavigation;
		public SpriteState spriteState;
		public Graphic targetGraphic;

		public Image image
		{
			get { return (targetGraphic as Image) ?? GetComponent<Image>(); }
			set { targetGraphic = value; }
		}

		// Navigation follows the explicit targets (selectOnUp/Down/Left/Right) in every mode but None;
		// Horizontal allows only left/right and Vertical only up/down.
		public Selectable FindSelectableOnLeft() { return navigation.mode == Navigation.Mode.None || navigation.mode == Navigation.Mode.Vertical ? null : navigation.selectOnLeft; }
		public Selectable FindSelectableOnRight() { return navigation.mode == Navigation.Mode.None || navigation.mode == Navigation.Mode.Vertical ? null : navigation.selectOnRight; }
		public Selectable FindSelectableOnUp() { return navigation.mode == Navigation.Mode.None || navigation.mode == Navigation.Mode.Horizontal ? null : navigation.selectOnUp; }
		public Selectable FindSelectableOnDown() { return navigation.mode == Navigation.Mode.None || navigation.mode == Navigation.Mode.Horizontal ? null : navigation.selectOnDown; }

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable target = null;
			switch (eventData.moveDir)
			{
				case MoveDirection.Left: target = FindSelectableOnLeft(); break;
				case MoveDirection.Right: target = FindSelectableOnRight(); break;
				case MoveDirection.Up: target = FindSelectableOnUp(); break;
				case MoveDirection.Down: target = FindSelectableOnDown(); break;
			}
			if (target != null && target.gameObject.activeInHierarchy) target.Select();
		}
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		void Press()
		{
			if (IsActive() && interactable) onClick.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal List<Toggle> toggles = new List<Toggle>();
		public bool AnyTogglesOn()
		{
			foreach (Toggle t in toggles) if (t != null && t.isOn) return true;
			return false;
		}
		internal void NotifyToggleOn(Toggle on)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != on && t != null) t.isOn = false;
		}
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				if (toggleGroup != null) toggleGroup.toggles.Remove(this);
				toggleGroup = value;
				if (toggleGroup != null)
				{
					if (!toggleGroup.toggles.Contains(this)) toggleGroup.toggles.Add(this);
					if (on) toggleGroup.NotifyToggleOn(this);
				}
			}
		}

		// Setting a different value fires onValueChanged; in a group, turning one on turns the others off,
		// and the last one on stays on (and reports its value) unless the group allows switching off.
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (toggleGroup != null)
				{
					if (on) toggleGroup.NotifyToggleOn(this);
					else if (!toggleGroup.allowSwitchOff && !toggleGroup.AnyTogglesOn()) on = true;
				}
				onValueChanged.Invoke(on);
			}
		}

		void InternalToggle()
		{
			if (IsActive() && interactable) isOn = !isOn;
		}
		public virtual void OnPointerClick(PointerEventData eventData) { InternalToggle(); }
		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float sliderValue;
		float min = 0f, max = 1f;
		public bool wholeNumbers;

		public float minValue { get { return min; } set { min = value; this.value = sliderValue; } }
		public float maxValue { get { return max; } set { max = value; this.value = sliderValue; } }
		public float value
		{
			get { return sliderValue; }
			set
			{
				float v = Mathf.Clamp(value, min, max);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == sliderValue) return;
				sliderValue = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
