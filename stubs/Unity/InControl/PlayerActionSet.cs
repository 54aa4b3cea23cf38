// Stand-in for InControl.PlayerActionSet, PlayerAction, PlayerTwoAxisAction and BindingListenOptions (InControl input
// library, absent here): named actions fed by their bindings, rebinding by listening for the next key, button or pad
// control, and the bindings saved to and loaded from plain text lines "NAME=Key:W,Mouse:LeftButton,Device:Action1".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace InControl
{
	public class BindingListenOptions
	{
		public bool IncludeKeys = true;
		public bool IncludeMouseButtons = true;
		public bool IncludeControllers = true;
		public Action<PlayerAction, BindingSource> OnBindingAdded;
	}

	public class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();
		readonly List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();
		public InputDevice Device;
		public BindingListenOptions ListenOptions = new BindingListenOptions();

		public PlayerActionSet()
		{
			Actions = actions.AsReadOnly();
			InputManager.sets.Add(this);
		}

		public ReadOnlyCollection<PlayerAction> Actions { get; }

		internal IEnumerable<InputDevice> Devices {
			// With no Device set, bindings here read every attached device and take the largest
			// value, unlike InControl, which reads only InputManager.ActiveDevice in that case.
			get { return Device != null ? new[] { Device } : InputManager.Devices; }
		}

		public PlayerAction CreatePlayerAction(string name)
		{
			var action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			var action = new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
			twoAxisActions.Add(action);
			return action;
		}

		internal void Listen()
		{
			foreach (PlayerAction action in actions) {
				if (action.IsListeningForBinding) action.Listen();
			}
		}

		internal void Update()
		{
			foreach (PlayerAction action in actions) action.Update();
			foreach (PlayerTwoAxisAction action in twoAxisActions) action.Update();
		}

		public void Reset()
		{
			foreach (PlayerAction action in actions) action.ResetBindings();
		}

		/// <summary>
		/// Produces plain text lines here, unlike InControl, whose Save returns a base64 string of
		/// binary data, so data saved by one cannot be loaded by the other.
		/// </summary>
		public string Save()
		{
			var text = new StringBuilder();
			foreach (PlayerAction action in actions) {
				var sources = new List<string>();
				foreach (BindingSource binding in action.Bindings) sources.Add(binding.Save());
				text.Append(action.Name).Append('=').Append(string.Join(",", sources)).Append('\n');
			}
			return text.ToString();
		}

		public void Load(string data)
		{
			foreach (string line in data.Split('\n')) {
				int at = line.IndexOf('=');
				if (at < 0) continue;
				PlayerAction action = actions.Find(a => a.Name == line.Substring(0, at));
				if (action == null) continue;
				action.ClearBindings();
				foreach (string source in line.Substring(at + 1).Split(',', StringSplitOptions.RemoveEmptyEntries)) {
					action.AddBinding(BindingSource.Load(source));
				}
			}
		}

		public void Destroy()
		{
			InputManager.sets.Remove(this);
		}
	}

	public class PlayerAction : InputControl
	{
		readonly List<BindingSource> bindings = new List<BindingSource>();
		readonly List<BindingSource> defaultBindings = new List<BindingSource>();
		BindingSource replacing;

		internal PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
			Bindings = bindings.AsReadOnly();
		}

		public string Name { get; }
		public PlayerActionSet Owner { get; }
		public ReadOnlyCollection<BindingSource> Bindings { get; }
		public bool IsListeningForBinding { get; private set; }

		public void AddDefaultBinding(BindingSource binding)
		{
			defaultBindings.Add(binding);
			AddBinding(binding);
		}

		public void AddDefaultBinding(Key key)
		{
			AddDefaultBinding(new KeyBindingSource(key));
		}

		public void AddDefaultBinding(Mouse control)
		{
			AddDefaultBinding(new MouseBindingSource(control));
		}

		public void AddDefaultBinding(InputControlType control)
		{
			AddDefaultBinding(new DeviceBindingSource(control));
		}

		public bool AddBinding(BindingSource binding)
		{
			if (bindings.Contains(binding)) return false;
			bindings.Add(binding);
			return true;
		}

		public void ClearBindings()
		{
			bindings.Clear();
		}

		public void ResetBindings()
		{
			bindings.Clear();
			bindings.AddRange(defaultBindings);
		}

		public void ListenForBinding()
		{
			foreach (PlayerActionSet set in InputManager.sets) {
				foreach (PlayerAction action in set.Actions) action.StopListeningForBinding();
			}
			IsListeningForBinding = true;
		}

		public void ListenForBindingReplacing(BindingSource binding)
		{
			ListenForBinding();
			replacing = binding;
		}

		public void StopListeningForBinding()
		{
			IsListeningForBinding = false;
			replacing = null;
		}

		internal void Listen()
		{
			BindingListenOptions options = Owner.ListenOptions;
			BindingSource found = Found(options);
			if (found == null) return;
			InputManager.held.Add(found);
			if (bindings.Contains(found) && found != replacing) return;
			foreach (PlayerAction other in Owner.Actions) {
				if (other != this && other.bindings.Contains(found)) return;
			}
			int at = replacing == null ? -1 : bindings.IndexOf(replacing);
			if (at >= 0) {
				bindings[at] = found;
			}
			else {
				bindings.Add(found);
			}
			StopListeningForBinding();
			if (options.OnBindingAdded != null) options.OnBindingAdded(this, found);
		}

		BindingSource Found(BindingListenOptions options)
		{
			if (options.IncludeKeys) {
				foreach (Key key in Enum.GetValues(typeof(Key))) {
					if (KeyBindingSource.WentDown(key)) return new KeyBindingSource(key);
				}
			}
			if (options.IncludeMouseButtons) {
				for (int button = (int)Mouse.LeftButton; button <= (int)Mouse.Button7; button++) {
					if (UnityEngine.Input.GetMouseButtonDown(button)) return new MouseBindingSource((Mouse)button);
				}
			}
			if (options.IncludeControllers) {
				foreach (InputDevice device in Owner.Devices) {
					foreach (InputControlType control in Enum.GetValues(typeof(InputControlType))) {
						if (device.GetControl(control).WasPressed) return new DeviceBindingSource(control);
					}
				}
			}
			return null;
		}

		internal void Update()
		{
			float value = 0f;
			IEnumerable<InputDevice> devices = Owner.Devices;
			foreach (BindingSource binding in bindings) {
				float read = binding.GetValue(devices);
				if (read > value) value = read;
			}
			UpdateWithValue(value);
		}
	}

	public class PlayerTwoAxisAction : TwoAxisInputControl
	{
		readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			this.negativeX = negativeX;
			this.positiveX = positiveX;
			this.negativeY = negativeY;
			this.positiveY = positiveY;
		}

		internal void Update()
		{
			UpdateWithAxes(positiveX.Value - negativeX.Value, positiveY.Value - negativeY.Value);
		}
	}
}
