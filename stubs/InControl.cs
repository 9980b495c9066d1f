// InControl: a stand-in for the InControl gamepad library. No real pads: the host sets control values
// (InputManager.ActiveDevice.SetValue("LeftStickX", -1f), or GetControl(name).SetValue(v)); a value set
// takes effect at the next frame. Once a frame (on the first read of InputManager.ActiveDevice in a new
// Time.frameCount) every control commits: LastValue = Value, Value = what the host set.
// InputManager.Reset() (or the engine's frame count starting over) puts every control back at rest.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
	public class InputControl {
		public readonly string Name;
		readonly bool isButton;
		float pending, value, last;
		public InputControl(string name, bool isButton) { Name = name; this.isButton = isButton; }
		public float LastValue { get { return last; } }
		public bool IsPressed { get { return Pressed(value); } }
		public bool WasPressed { get { return Pressed(value) && !Pressed(last); } }
		public bool WasReleased { get { return !Pressed(value) && Pressed(last); } }
		public bool HasChanged { get { return value != last; } }
		public bool IsButton { get { return isButton; } }
		public void SetValue(float v) { pending = v; }
		internal void Commit() { last = value; value = pending; }
		internal void Clear() { pending = value = last = 0f; }
		static bool Pressed(float v) { return Math.Abs(v) > 0.5f; }
		public static implicit operator float(InputControl c) { return c.value; }
	}

	public class InputDevice {
		readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>();
		InputControl Make(string name, bool button) { var c = new InputControl(name, button); controls[name] = c; return c; }
		public readonly InputControl LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger;
		public readonly InputControl DPadLeft, DPadRight, DPadUp, DPadDown, Action1, Action2, Action3, Action4, LeftBumper, RightBumper;
		public InputDevice() {
			LeftStickX = Make("LeftStickX", false); LeftStickY = Make("LeftStickY", false);
			RightStickX = Make("RightStickX", false); RightStickY = Make("RightStickY", false);
			LeftTrigger = Make("LeftTrigger", true); RightTrigger = Make("RightTrigger", true);
			DPadLeft = Make("DPadLeft", true); DPadRight = Make("DPadRight", true); DPadUp = Make("DPadUp", true); DPadDown = Make("DPadDown", true);
			Action1 = Make("Action1", true); Action2 = Make("Action2", true); Action3 = Make("Action3", true); Action4 = Make("Action4", true);
			LeftBumper = Make("LeftBumper", true); RightBumper = Make("RightBumper", true);
		}
		public bool AnyButton { get { foreach (var c in controls.Values) if (c.IsButton && c.IsPressed) return true; return false; } }
		public InputControl GetControl(string name) { return controls[name]; }
		public void SetValue(string name, float v) { controls[name].SetValue(v); }
		internal void Commit() { foreach (var c in controls.Values) c.Commit(); }
		internal void Clear() { foreach (var c in controls.Values) c.Clear(); }
	}

	public static class InputManager {
		static readonly InputDevice device = new InputDevice();
		static int lastFrame = int.MinValue;
		/// <summary>
		/// In this stub, reading ActiveDevice advances the frame. In InControl, the manager updates
		/// devices itself once a frame, and this getter does no update.
		/// </summary>
		public static InputDevice ActiveDevice { get { Update(); return device; } }
		public static void Update() {
			int f = Time.frameCount;
			if (f == lastFrame) return;
			if (f < lastFrame) device.Clear();	// the host reset the engine: a fresh scene starts at rest
			lastFrame = f; device.Commit();
		}
		public static void Reset() { device.Clear(); lastFrame = int.MinValue; }
	}
}
