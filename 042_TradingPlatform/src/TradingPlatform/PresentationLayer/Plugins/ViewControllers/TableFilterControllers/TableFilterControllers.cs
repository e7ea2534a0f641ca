namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
	using System;
	using System.Collections.Generic;
	using BusinessLayer;
	using BusinessLayer.Utils;
	using ViewControllers;
	using PresentationLayer.Renderers.Table;
	using PresentationLayer.Plugins.CustomActions;

	/// <summary>
	/// Represents class for actions of alerts and monitorings.
	/// </summary>
	public class WebhookActionTemplateViewController : ActionBaseTemplateViewController
	{
		/// <summary>
		/// Customizable settings holder object.
		/// </summary>
		private readonly WebhookActionSettingsHandler settings;

		/// <summary>
		/// View controller for button which opens settings panel.
		/// </summary>
		private readonly ButtonViewController settingsPanelButtonViewController;

		/// <summary>
		/// Creates an instance of action.
		/// </summary>
		/// <param name="bindedObject">Object for HTML binding.</param>
		/// <param name="actionType">Action code.</param>
		/// <param name="actionWrapper">Wrapper of action.</param>
		/// <param name="parentId">Unique identifier of parent.</param>
		public WebhookActionTemplateViewController(IHtmlBindable bindedObject, TableAlertActionCodes actionType, ActionWrapper actionWrapper, string parentId = null)
			: base(bindedObject, nameof(WebhookActionTemplateViewController), actionType, actionWrapper, parentId)
		{
			this.settingsPanelButtonViewController = new ButtonViewController(this.BindedObject, this.ElementId + nameof(this.settingsPanelButtonViewController));
			// The handler wraps the base class's settings holder, so edits made through the
			// settings panel write into this action's own settings.
			this.settings = new WebhookActionSettingsHandler(this.settingsHolder);
		}

		/// <summary>
		/// Initializes view controller.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.settingsPanelButtonViewController.Initialize();
		}

		/// <summary>
		/// Populates controls.
		/// </summary>
		protected override void OnPopulate()
		{
			base.OnPopulate();
			this.settingsPanelButtonViewController.Populate();
		}

		/// <summary>
		/// Localizes controls.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			// Guarded because localization may run when the button controller is not set.
			if (this.settingsPanelButtonViewController != null)
				this.settingsPanelButtonViewController.Tooltip = loc._("Setup webhook action", defaultValue: "Click to setup webhook action");
		}

		/// <inheritdoc/>
		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			// Must be paired with the removal in UnsubscribeEvents, or repeated subscribe cycles
			// would open the panel more than once per click.
			this.settingsPanelButtonViewController.Click += this.OnSettingsPanelButtonClick;
		}

		/// <inheritdoc/>
		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			this.settingsPanelButtonViewController.Click -= this.OnSettingsPanelButtonClick;
		}

		/// <summary>
		/// Is invoked when value of control is changed. Can be overrided.
		/// </summary>
		/// <param name="vc">View controller.</param>
		private void Control_ValueChanged(ViewController vc)
		{
			this.OnValueChanged(null);
		}

		/// <summary>
		/// Is invoked when settings button is clicked.
		/// </summary>
		/// <param name="sender">Object which called event OnClick.</param>
		/// <param name="e">Event argument.</param>
		private void OnSettingsPanelButtonClick(object sender, EventArgs e)
		{
			// The element id is passed as the marker, which ties the opened plugin to this action
			// instance when several webhook actions exist.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = nameof(WebhookAction),
				Marker = this.ElementId,
				Parameters = new PluginParameters(
				    nameof(WebhookActionSettingsHandler),
					this.settings)
					.Add(nameof(ApplicationOptions.Settings), nameof(WebhookActionSettingsHandler.Settings)),
			});
		}
	}

	/// <summary>
    /// Handles settings of <see cref="WebhookActionTemplateViewController"/>.
    /// </summary>
    public class WebhookActionSettingsHandler : ICustomizable
	{
		/// <summary>
		/// Hold all custom settings.
		/// </summary>
		private readonly SettingsHolder settings;

		/// <summary>
		/// Creates an instance of handler.
		/// </summary>
		/// <param name="settingsHolder">Container with settings.</param>
		public WebhookActionSettingsHandler(SettingsHolder settingsHolder)
		{
			this.settings = settingsHolder;
		}

		/// <summary>
		/// Gets or sets settings. Empty if no settings.
		/// </summary>
		public IList<SettingItem> Settings
		{
			get
			{
				// Returns a fresh list on every read, so callers adding or removing items do not
				// change the held settings, though the items themselves are shared.
				var result = new List<SettingItem>();
				result.AddRange(this.settings.Values);

				return result;
			}

			set
			{
				// Incoming values are wrapped in a holder so they can be matched by key against
				// this handler's existing entries.
				var input = new SettingsHolder(value);
				foreach (var kvp in input)
				{
					// Only keys already present are overwritten; unknown keys in the input are
					// dropped and keys missing from the input keep their current values, so the
					// key set never changes here.
					if (this.settings.ContainsKey(kvp.Key))
						this.settings[kvp.Key] = kvp.Value;
				}
			}
		}
	}
}
