/*
 * Registers the backup plugin with the platform and hosts its window. GetInfo describes the plugin
 * and its screen window, and Initialize prepares the browser markup before handing it to a
 * BackupManagerController. Before the controller is created, Initialize marks the wrapper with the
 * large-interface class. It also hides the six screens, the back button, the title, the
 * description and the sub-description, so only what is later revealed becomes visible. The
 * controller's CloseRequested event is routed to the plugin's OnWindowClose, and Localize forwards
 * to the controller after the base class has localized.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using BackupWizard;

namespace BackupManagerPlugin
{
	using System.Collections.Generic;
	using TradingPlatform.PresentationLayer.Plugins;

	public class BackupManagerPlugin : Plugin
	{
		private BackupManagerController windowsController;

		/// <summary>
		/// The custom property puts the new-backup-window flag, set to true, into the plugin info,
		/// next to the screen window parameters with caching turned off and the header shown.
		/// </summary>
		public static PluginInfo GetInfo() => new PluginInfo
		{
			Name = Constants.PLUGIN_NAME,
			Title = loc.key(Constants.TITLE),
			ShortName = Constants.SHORT_NAME,
			SortIndex = 50,
			Group = PluginGroup.Integrations,
			HelpURL = Constants.HELP_URL,
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				CachingBehavior = CachingBehavior.NoCaching,
				HeaderVisible = true,
			},
			CustomProperties = new Dictionary<String, Object>{{Constants.NEW_BACKUP_WINDOW_PROPERTY, true}}
		};

		public override Size DefaultSize => new Size(490, 440);

		private void WindowsController_OnClosing(Object sender, EventArgs e)
		{
			OnWindowClose();
		}
		public override void Initialize()
		{
			base.Initialize();
			
			this.Window.Browser.UpdateHtml(Constants.BACKUP_MANAGER_CONTENT_WRAPPER, HtmlAction.AddClass, Constants.LARGE_INTERFACE_CLASS);
			// Each AddClass call hides one element by adding the hidden class; the controller
			// built below works with the same browser.
			this.Window.Browser.UpdateHtml(Constants.SCREEN_1_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SCREEN_2_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SCREEN_3_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SCREEN_4_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SCREEN_5_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SCREEN_6_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.BACK_BUTTON_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.DESCRIPTION_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.SUB_DESCRIPTION_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.Window.Browser.UpdateHtml(Constants.TITLE_ID,HtmlAction.AddClass,Constants.HIDDEN_CLASS);
			this.windowsController = new BackupManagerController(this.Window.Browser);
			this.windowsController.Initialize();
			// Subscribed after Initialize, so closing the controller triggers the plugin's own close
			// handling.
			this.windowsController.CloseRequested += this.WindowsController_OnClosing;
		}
		
		/// <summary>
		/// Relies on Initialize having run first, since windowsController is only assigned there.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			
			this.windowsController.Localize();
		}
	}
}
