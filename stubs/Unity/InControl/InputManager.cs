// Stand-in for InControl.InputManager, InputDevice and InputControlType (InControl input library, absent here):
// pads are attached by hand; every frame the devices, then all live action sets, update from the core's Input.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
		RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4,
		Start, Back, Select, Menu, Options, Command, System, Pause, Home
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		public string Name;
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
		public readonly InputControl AnyButton = new InputControl();
		readonly InputControl[] controls;
		readonly float[] raw;

		public InputDevice(string name)
		{
			Name = name;
			int n = Enum.GetValues(typeof(InputControlType)).Length;
			controls = new InputControl[n];
			raw = new float[n];
			for (int i = 0; i < n; i++) controls[i] = new InputControl();
		}

		public bool AnyButtonWasPressed { get { return AnyButton.WasPressed; } }

		public InputControl GetControl(InputControlType type)
		{
			return controls[(int)type];
		}

		public void SetControl(InputControlType type, float value)
		{
			raw[(int)type] = value;
		}

		/// <summary>
		/// Does nothing in this stub, unlike InControl, where it drives the device's rumble motors.
		/// </summary>
		public void Vibrate(float intensity) { }

		internal bool Update()
		{
			bool active = false;
			float button = 0f;
			for (int i = 0; i < raw.Length; i++) {
				controls[i].UpdateWithValue(raw[i]);
				active |= controls[i].WasPressed;
				if (!IsStick((InputControlType)i)) button = Math.Max(button, raw[i]);
			}
			AnyButton.UpdateWithValue(button);
			Direction.UpdateWithAxes(
				Larger(Axis(InputControlType.LeftStickLeft, InputControlType.LeftStickRight), Axis(InputControlType.DPadLeft, InputControlType.DPadRight)),
				Larger(Axis(InputControlType.LeftStickDown, InputControlType.LeftStickUp), Axis(InputControlType.DPadDown, InputControlType.DPadUp)));
			return active;
		}

		float Axis(InputControlType negative, InputControlType positive)
		{
			return raw[(int)positive] - raw[(int)negative];
		}

		static float Larger(float a, float b)
		{
			return Math.Abs(a) >= Math.Abs(b) ? a : b;
		}

		static bool IsStick(InputControlType type)
		{
			return type <= InputControlType.RightStickRight && type != InputControlType.LeftStickButton;
		}
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		public static readonly ReadOnlyCollection<InputDevice> Devices = devices.AsReadOnly();
		public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

		internal static int tick;
		internal static float mouseDeltaX, mouseDeltaY;
		internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
		internal static readonly List<BindingSource> held = new List<BindingSource>();
		static Vector3 lastMouse;
		static bool mouseKnown;

		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.onFrameStart += Update;
			Engine.onReset += Reset;
		}

		public static void AttachDevice(InputDevice device)
		{
			devices.Add(device);
			if (ActiveDevice == InputDevice.Null) ActiveDevice = device;
		}

		static void Update()
		{
			tick++;
			Vector3 mouse = Input.mousePosition;
			mouseDeltaX = mouseKnown ? (mouse.x - lastMouse.x) * 0.1f : 0f;
			mouseDeltaY = mouseKnown ? (mouse.y - lastMouse.y) * 0.1f : 0f;
			lastMouse = mouse;
			mouseKnown = true;
			foreach (InputDevice device in devices) {
				if (device.Update()) ActiveDevice = device;
			}
			held.RemoveAll(b => b.Read(devices) == 0f);
			PlayerActionSet[] live = sets.ToArray();
			foreach (PlayerActionSet set in live) set.Listen();
			foreach (PlayerActionSet set in live) set.Update();
		}

		static void Reset()
		{
			devices.Clear();
			sets.Clear();
			held.Clear();
			ActiveDevice = InputDevice.Null;
			tick = 0;
			mouseKnown = false;
		}
	}
}
