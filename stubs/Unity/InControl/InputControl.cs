// Stand-in for InControl.InputControl and TwoAxisInputControl (InControl input library, absent here): a control's
// pressed state, press edges and held repeats, updated once a frame (a second update in the same frame keeps
// the larger value, so several sources can feed one control).
using System;
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		public float Value { get; private set; }
		public bool IsPressed { get; private set; }
		public bool WasPressed { get; private set; }
		public bool WasRepeated { get; private set; }
		int tick = -1;
		bool wasOn;
		float repeatAt, tickRepeatAt;

		internal void UpdateWithValue(float value)
		{
			if (tick != InputManager.tick) {
				tick = InputManager.tick;
				wasOn = IsPressed;
				tickRepeatAt = repeatAt;
			}
			else if (Math.Abs(value) < Math.Abs(Value)) {
				value = Value;
			}
			Value = value;
			IsPressed = Math.Abs(value) > 0.5f;
			WasPressed = IsPressed && !wasOn;
			float now = Time.realtimeSinceStartup;
			repeatAt = tickRepeatAt;
			WasRepeated = WasPressed || (IsPressed && now + 0.001f >= repeatAt);
			if (WasPressed) repeatAt = now + 0.5f;
			else if (WasRepeated) repeatAt += 0.1f;
		}

		public static implicit operator bool(InputControl control)
		{
			return control.IsPressed;
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}
	}

	public class TwoAxisInputControl
	{
		public float X { get; private set; }
		public float Y { get; private set; }
		public readonly InputControl Up = new InputControl();
		public readonly InputControl Down = new InputControl();
		public readonly InputControl Left = new InputControl();
		public readonly InputControl Right = new InputControl();
		int tick = -1;

		public void UpdateWithAxes(float x, float y)
		{
			if (tick == InputManager.tick) {
				if (Math.Abs(x) < Math.Abs(X)) x = X;
				if (Math.Abs(y) < Math.Abs(Y)) y = Y;
			}
			tick = InputManager.tick;
			X = x;
			Y = y;
			Up.UpdateWithValue(Math.Max(0f, y));
			Down.UpdateWithValue(Math.Max(0f, -y));
			Left.UpdateWithValue(Math.Max(0f, -x));
			Right.UpdateWithValue(Math.Max(0f, x));
		}

		public void Filter(TwoAxisInputControl other, float deltaTime)
		{
			UpdateWithAxes(other.X, other.Y);
		}
	}
}
