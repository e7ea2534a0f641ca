/*
 * Modal plugin window that edits a CurveSettings object. Initialize must create the controls
 * before Populate runs, because Populate writes straight into them. Populate takes the settings
 * object and an optional apply callback from the plugin parameters and fills the controls from the
 * settings. Apply writes the chosen spot symbol and fair-price flag into that same shared object,
 * calls the callback and closes. A timer fills an empty spot lookup once the root item's expiries
 * are available.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ForwardCurvePanel.AdditionalScreens
{
	public class CurveSettingsScreen : Plugin
	{
		/// <summary>
		/// A fixed-size window with no resize and no caching, centred on its owner, so every open
		/// builds a fresh instance.
		/// </summary>
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = a.k.쒧(),
				TemplateName = a.k.쓚(),
				FolderName = a.k.쒵(),
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
				{
					WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOwner,
					CachingBehavior = CachingBehavior.None,
					ResizeMode = NativeResizeMode.None,
					WindowBehavior = NativeWindowBehavior.None,
					ShowInTaskbar = true,
					HeaderVisible = true
				}
			};
		}

		public override Size DefaultSize
		{
			get
			{
				return new Size(251, 234);
			}
		}

		/// <summary>
		/// Both labels are disabled because root and connection can only be viewed here. The
		/// buttons are wired here, so Apply and Cancel work only after Initialize.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			this.rootLabel = new LabelViewController(base.Window.Browser, a.k.쓣());
			this.rootLabel.Initialize();
			this.rootLabel.Populate();
			this.rootLabel.Enabled = false;
			this.connectionLabel = new LabelViewController(base.Window.Browser, a.k.쒭());
			this.connectionLabel.Initialize();
			this.connectionLabel.Populate();
			this.connectionLabel.Enabled = false;
			this.spotSymbolLookup = new SymbolLookupViewController(base.Window.Browser, a.k.쓇());
			this.spotSymbolLookup.Initialize();
			this.showFairPriceCheckBox = new CheckBoxViewController(base.Window.Browser, a.k.쒚());
			this.showFairPriceCheckBox.Initialize();
			this.showFairPriceCheckBox.Populate();
			this.applyButton = new ButtonViewController(base.Window.Browser, a.k.쓊());
			this.applyButton.Initialize();
			this.applyButton.Click += this.OnApplyClick;
			this.cancelButton = new ButtonViewController(base.Window.Browser, a.k.쒈());
			this.cancelButton.Initialize();
			this.cancelButton.Click += this.OnCancelClick;
		}

		/// <summary>
		/// The values go into the object Populate received, so the caller's instance changes even
		/// when no callback was supplied. With no settings loaded, Apply simply closes.
		/// </summary>
		private void OnApplyClick(object sender, EventArgs e)
		{
			if (this.settings == null)
			{
				base.Window.Close(PluginClosingContext.FormCloseButton);
				return;
			}
			this.settings.SpotSymbol = this.spotSymbolLookup.SelectedSymbol;
			this.settings.ShowFairPrice = this.showFairPriceCheckBox.Checked;
			Action<CurveSettings> action = this.applyCallback;
			if (action != null)
			{
				action(this.settings);
			}
			base.Window.Close(PluginClosingContext.FormCloseButton);
		}

		/// <summary>
		/// Closes without writing anything, so the shared settings object keeps its earlier values.
		/// </summary>
		private void OnCancelClick(object sender, EventArgs e)
		{
			base.Window.Close(PluginClosingContext.FormCloseButton);
		}

		/// <summary>
		/// Missing parameters, or a parameter that is not a CurveSettings, clear both the settings
		/// and the callback, so a later Apply only closes the window.
		/// </summary>
		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);
			CurveSettings parameters = ((args != null) ? args.GetParam(a.k.쑼()) : null) as CurveSettings;
			if (parameters != null)
			{
				this.settings = parameters;
				this.rootLabel.Text = parameters.Root;
				// When no connection matches the stored ID, the label is blanked rather than left
				// with a stale name.
				Connection connection = Core.Instance.Connections[parameters.ConnectionID];
				if (connection != null)
				{
					this.connectionLabel.Text = connection.Name;
				}
				else
				{
					this.connectionLabel.Text = string.Empty;
				}
				// Hidden controls still receive their values, so Apply writes back the original
				// symbol and flag for options the caller did not allow.
				this.spotSymbolLookup.Visible = parameters.AllowSpotSymbol;
				this.spotSymbolLookup.SelectedSymbol = parameters.SpotSymbol;
				this.showFairPriceCheckBox.Visible = parameters.AllowFairPrice;
				this.showFairPriceCheckBox.Checked = parameters.ShowFairPrice;
				// The callback is optional and is reset on every Populate, so one from an earlier
				// call is never kept.
				Action<CurveSettings> action = ((args != null) ? args.GetParam(a.k.쓱()) : null) as Action<CurveSettings>;
				if (action != null)
				{
					this.applyCallback = action;
				}
				else
				{
					this.applyCallback = null;
				}
				base.CustomTitle = parameters.Root + loc._(a.k.쒼(), null, a.k.쓰());
				return;
			}
			this.settings = null;
			this.applyCallback = null;
		}

		public override void Localize()
		{
			base.Localize();
			this.applyButton.Text = loc._(a.k.쒶(), null, a.k.쓰());
			this.cancelButton.Text = loc._(a.k.쒛(), null, a.k.쓰());
		}

		/// <summary>
		/// Contracts load asynchronously, so this polls until the root item has at least one expiry
		/// with a spot symbol. It acts only while the lookup is empty, which means a symbol the
		/// user clears is filled in again.
		/// </summary>
		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();
			if (this.spotSymbolLookup.SelectedSymbol == null && this.settings != null && this.settings.RootItem != null && this.settings.RootItem.ExpDates.Count > 0 && this.settings.RootItem.ExpDates[0].SpotSymbol != null)
			{
				this.spotSymbolLookup.SelectedSymbol = this.settings.RootItem.ExpDates[0].SpotSymbol;
			}
		}

		private const string RootNameId = "rootname";

		private const string RootConnectionId = "rootconnection";

		private const string SpotSymbolLookupId = "spot_symbol_lookup";

		private const string ShowFairPriceCheckBoxId = "show_fair_price_checkbox";

		private const string ApplyButtonId = "apply";

		private const string CancelButtonId = "cancel";

		private LabelViewController rootLabel;

		private LabelViewController connectionLabel;

		private SymbolLookupViewController spotSymbolLookup;

		private CheckBoxViewController showFairPriceCheckBox;

		private ButtonViewController applyButton;

		private ButtonViewController cancelButton;

		private CurveSettings settings;

		private Action<CurveSettings> applyCallback;
	}
}
