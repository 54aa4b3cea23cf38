// Stand-in for InControl's binding sources and the Key and Mouse enums (InControl input library, absent here): a key,
// mouse button or axis, or a pad control, read from the core's Input and the attached devices.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace InControl
{
	public enum Key
	{
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Space, Return, Escape, Backspace, Tab, Delete, Insert, Home, End, PageUp, PageDown, CapsLock,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, LeftCommand, RightCommand,
		Comma, Period, Slash, Backslash, Semicolon, Quote, LeftBracket, RightBracket, BackQuote, Minus, Equals,
		Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
		PadEnter, PadPlus, PadMinus, PadMultiply, PadDivide, PadPeriod,
		Shift, Control, Alt, Command
	}

	public enum Mouse
	{
		LeftButton, RightButton, MiddleButton, Button4, Button5, Button6, Button7,
		NegativeX, PositiveX, NegativeY, PositiveY, PositiveScrollWheel, NegativeScrollWheel
	}

	public enum BindingSourceType
	{
		DeviceBindingSource, KeyBindingSource, MouseBindingSource
	}

	public abstract class BindingSource
	{
		protected readonly int code;

		protected BindingSource(int code)
		{
			this.code = code;
		}

		public abstract string Name { get; }
		public abstract BindingSourceType BindingSourceType { get; }
		internal abstract float Read(IEnumerable<InputDevice> devices);

		internal float GetValue(IEnumerable<InputDevice> devices)
		{
			return InputManager.held.Contains(this) ? 0f : Read(devices);
		}

		internal string Save()
		{
			return BindingSourceType.ToString().Replace("BindingSource", "") + ":" + CodeName;
		}

		protected abstract string CodeName { get; }

		internal static BindingSource Load(string text)
		{
			string[] part = text.Split(':');
			switch (part[0]) {
				case "Key": return new KeyBindingSource(Enum.Parse<Key>(part[1]));
				case "Mouse": return new MouseBindingSource(Enum.Parse<Mouse>(part[1]));
				default: return new DeviceBindingSource(Enum.Parse<InputControlType>(part[1]));
			}
		}

		internal static string Words(string name)
		{
			var text = new StringBuilder();
			for (int i = 0; i < name.Length; i++) {
				if (i > 0 && char.IsLower(name[i - 1]) && (char.IsUpper(name[i]) || char.IsDigit(name[i]))) text.Append(' ');
				text.Append(name[i]);
			}
			return text.ToString();
		}

		public override bool Equals(object other)
		{
			return other is BindingSource source && source.GetType() == GetType() && source.code == code;
		}

		public override int GetHashCode()
		{
			return GetType().GetHashCode() ^ code;
		}

		public static bool operator ==(BindingSource a, BindingSource b)
		{
			return a is null ? b is null : a.Equals(b);
		}

		public static bool operator !=(BindingSource a, BindingSource b)
		{
			return !(a == b);
		}
	}

	public class KeyBindingSource : BindingSource
	{
		static readonly Dictionary<Key, KeyCode[]> codes = new Dictionary<Key, KeyCode[]>();

		public KeyBindingSource(Key key) : base((int)key)
		{
		}

		public Key Control { get { return (Key)code; } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }
		protected override string CodeName { get { return Control.ToString(); } }

		public override string Name {
			get {
				switch (Control) {
					case Key.Comma: return ",";
					case Key.Period: return ".";
					case Key.Slash: return "/";
					case Key.Backslash: return "\\";
					case Key.Semicolon: return ";";
					case Key.Quote: return "'";
					case Key.LeftBracket: return "[";
					case Key.RightBracket: return "]";
					case Key.BackQuote: return "`";
					case Key.Minus: return "-";
					case Key.Equals: return "=";
				}
				string name = Control.ToString();
				return name.StartsWith("Alpha") ? name.Substring(5) : Words(name);
			}
		}

		internal static KeyCode[] Codes(Key key)
		{
			if (!codes.TryGetValue(key, out KeyCode[] found)) {
				var list = new List<KeyCode>();
				string name = key.ToString();
				if (name.StartsWith("Pad")) name = "Keypad" + name.Substring(3);
				string[] names = key >= Key.Shift ? new[] { "Left" + name, "Right" + name } : new[] { name };
				foreach (string n in names) {
					if (Enum.TryParse(n, out KeyCode keyCode)) list.Add(keyCode);
				}
				codes[key] = found = list.ToArray();
			}
			return found;
		}

		internal static bool WentDown(Key key)
		{
			foreach (KeyCode keyCode in Codes(key)) {
				if (Input.GetKeyDown(keyCode)) return true;
			}
			return false;
		}

		internal override float Read(IEnumerable<InputDevice> devices)
		{
			foreach (KeyCode keyCode in Codes(Control)) {
				if (Input.GetKey(keyCode)) return 1f;
			}
			return 0f;
		}
	}

	public class MouseBindingSource : BindingSource
	{
		static readonly string[] names = {
			"Left Mouse Button", "Right Mouse Button", "Middle Mouse Button",
			"Mouse Button 4", "Mouse Button 5", "Mouse Button 6", "Mouse Button 7",
			"Mouse Left", "Mouse Right", "Mouse Down", "Mouse Up", "Mouse Wheel Up", "Mouse Wheel Down"
		};

		public MouseBindingSource(Mouse control) : base((int)control)
		{
		}

		public Mouse Control { get { return (Mouse)code; } }
		public override string Name { get { return names[code]; } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.MouseBindingSource; } }
		protected override string CodeName { get { return Control.ToString(); } }

		internal override float Read(IEnumerable<InputDevice> devices)
		{
			switch (Control) {
				case Mouse.NegativeX: return Math.Max(0f, -InputManager.mouseDeltaX);
				case Mouse.PositiveX: return Math.Max(0f, InputManager.mouseDeltaX);
				case Mouse.NegativeY: return Math.Max(0f, -InputManager.mouseDeltaY);
				case Mouse.PositiveY: return Math.Max(0f, InputManager.mouseDeltaY);
				// Both scroll wheel bindings always read 0 in this stub, unlike InControl, which
				// reports mouse wheel movement through them.
				case Mouse.PositiveScrollWheel:
				case Mouse.NegativeScrollWheel: return 0f;
				default: return Input.GetMouseButton(code) ? 1f : 0f;
			}
		}
	}

	public class DeviceBindingSource : BindingSource
	{
		public DeviceBindingSource(InputControlType control) : base((int)control)
		{
		}

		public InputControlType Control { get { return (InputControlType)code; } }
		public override string Name { get { return Words(Control.ToString()); } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }
		protected override string CodeName { get { return Control.ToString(); } }

		internal override float Read(IEnumerable<InputDevice> devices)
		{
			float value = 0f;
			foreach (InputDevice device in devices) value = Math.Max(value, device.GetControl(Control).Value);
			return value;
		}
	}
}
