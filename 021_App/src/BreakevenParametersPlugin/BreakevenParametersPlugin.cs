/*
 * Shows a small fixed-size window with a whole-number input and OK and Cancel buttons, each bound
 * to an element looked up by id in the window's browser. A caller passes an Action<int> through
 * the populate parameters. OK, or Return while OK is enabled, invokes that callback with the
 * entered value and closes the window, while Cancel closes the window without invoking it.
 * Initialize must run before Populate and Localize, since both use the controllers it creates.
 */
using System;
using System.Drawing;
using App.Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BreakevenParametersPlugin
{
	public sealed class BreakevenParametersPlugin : TradingPlatform.PresentationLayer.Plugins.Plugin
	{
		private NumericViewController valueInput;

		private ButtonViewController okButton;

		private ButtonViewController cancelButton;

		/// <summary>
		/// Set only by Populate when a callback is supplied, and kept across later populates that
		/// lack one.
		/// </summary>
		private Action<int> onConfirm;

		/// <summary>
		/// Builds the host's description: a non-resizable window with a header and taskbar entry,
		/// placed centred on the cursor, named from slot 0 and titled through loc.key.
		/// </summary>
		public static PluginInfo GetInfo()
		{
			PluginInfo obj = new PluginInfo();
			obj.Name = StringTable.PluginName();
			obj.Title = loc.key(StringTable.PluginTitleKey());
			NativeWindowParameters val = new NativeWindowParameters(NativeWindowParameters.Screen);
			val.CachingBehavior = CachingBehavior.Retained;
			val.PluginType = PluginType.Window;
			val.WindowBehavior = NativeWindowBehavior.Normal;
			val.AllowsTransparency = true;
			val.ResizeMode = NativeResizeMode.NoResize;
			val.HeaderVisible = true;
			val.ShowInTaskbar = true;
			val.WindowDefaultPositionType = NativeWindowDefaultPositionType.CursorCenter;
			obj.WindowParameters = val;
			return obj;
		}

		public override Size DefaultSize => new Size(255, 169);

		public override void Initialize()
		{
			base.Initialize();
			valueInput = new NumericViewController(base.Window.Browser, StringTable.ValueInputId());
			valueInput.Initialize();
			// Limits input to whole numbers from 0 to 100000, stepping by 1.
			valueInput.Minimum = 0m;
			valueInput.Maximum = 100000m;
			valueInput.DecimalPlaces = 0;
			valueInput.Increment = 1m;
			okButton = new ButtonViewController(base.Window.Browser, StringTable.OkButtonId());
			okButton.Initialize();
			okButton.Click += new EventHandler(OnOkClick);
			cancelButton = new ButtonViewController(base.Window.Browser, StringTable.CancelButtonId());
			cancelButton.Initialize();
			cancelButton.Click += new EventHandler(OnCancelClick);
		}

		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);
			// A missing or wrongly typed parameter gives null and returns early, leaving the
			// previous callback and the current input value in place.
			Action<int> val = args?.GetParam(StringTable.CallbackParameterKey()) as Action<int>;
			if (val == null)
			{
				return;
			}
			onConfirm = val;
			// Resets the input to 0 for each new request so a value from an earlier use does not
			// carry over.
			valueInput.Value = 0m;
			valueInput.Focus();
		}

		public override void Localize()
		{
			base.Localize();
			// Both labels are looked up under the same context string and then upper-cased.
			okButton.Text = loc._(StringTable.OkTextKey(), (string)null, StringTable.LocalizationContext()).ToUpper();
			cancelButton.Text = loc._(StringTable.CancelTextKey(), (string)null, StringTable.LocalizationContext()).ToUpper();
		}

		public override void Dispose()
		{
			base.Dispose();
			valueInput?.Dispose();
			okButton?.Dispose();
			cancelButton?.Dispose();
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			base.Window.Close(PluginClosingContext.UserInteractiveClose);
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// Casts the decimal to int, which loses nothing because DecimalPlaces is 0; the window
			// closes even if no callback was ever supplied.
			onConfirm?.Invoke((int)valueInput.Value);
			base.Window.Close(PluginClosingContext.UserInteractiveClose);
		}

		public override void OnKeyDown(NativeKeyEventArgs ev)
		{
			// Return is marked handled only when OK is enabled, and the event still reaches the
			// base handler afterward.
			if (ev.Key == NativeKey.Return && okButton != null && okButton.Enabled)
			{
				OnOkClick(this, EventArgs.Empty);
				ev.Handled = true;
			}
			base.OnKeyDown(ev);
		}
	}
}
