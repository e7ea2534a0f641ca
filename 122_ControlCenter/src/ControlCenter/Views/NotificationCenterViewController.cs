/*
 * Drives the notification-centre button and the badge showing the notification count. OnInitialize
 * asks the application to open two plugins at the active window's bounds. The first plugin's
 * callback stores it and hides its window, which gives UpdateNotificationCount a source to read
 * from. Clicking the button sends the open command for that plugin again. The badge is rewritten
 * only when the count read from the plugin changes, and a count of zero shows as empty text.
 */
using System.Globalization;
using a;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
#pragma warning disable 1591

namespace ControlCenter.Views
{
	internal sealed class NotificationCenterViewController : ViewController, ILocalizable
	{
		
		public override string Tooltip
		{
			get
			{
				return base.Tooltip;
			}
			set
			{
				base.Tooltip = value;
				// Setting the tooltip also writes it to the element's title, so Localize updates
				// the markup through this setter.
				base.BindedObject.UpdateHtml(n.쓢쓑(), HtmlAction.SetTitle, value);
			}
		}

		
		public NotificationCenterViewController(IHtmlBindable elementToBindWith) : base(elementToBindWith, n.쓢쓑())
		{
		}

		
		protected override void OnInitialize()
		{
			base.OnInitialize();
			// The callback keeps a reference to the plugin and hides its window, so it runs in the
			// background until the button is clicked.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = n.쓢쒐(),
				Parameters = new PluginParameters(n.쒈(), Application.Instance.SettingsManager.ActiveWindowBound),
				CommandCallback = OnNotificationPluginOpened
			});
			// This plugin is opened without a callback, so no reference to it is kept.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = n.쓢쓷(),
				Parameters = new PluginParameters(n.쒈(), Application.Instance.SettingsManager.ActiveWindowBound)
			});
		}

		
		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			// UnsubscribeEvents removes this handler with an equal delegate built from the same
			// method.
			base.BindedObject.AddEventHandler(n.쓢쓑(), n.쒟(), new JavaScriptHandler(OnNotificationCenterClick), true, n.쒫());
		}

		
		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			base.BindedObject.RemoveEventHandler(n.쓢쓑(), n.쒟(), new JavaScriptHandler(OnNotificationCenterClick));
		}

		
		protected override void OnPopulate()
		{
			base.OnPopulate();
			// The badge starts out empty on each populate.
			base.BindedObject.UpdateHtml(n.쓢쓵(), HtmlAction.SetHtml, string.Empty);
		}

		
		protected override void UpdateVisibility()
		{
			base.BindedObject.UpdateHtml(n.쓢쓑(), base.Visible ? HtmlAction.Show : HtmlAction.Hide, n.쓧());
		}

		
		public void UpdateNotificationCount()
		{
			IPlugin plugin = notificationPlugin;
			// A missing plugin, a missing property or a value that is not an int all give 0. For
			// example, a value of 3 writes "3", and 0 writes an empty string.
			int valueOrDefault = (((plugin != null) ? plugin.GetSharedPropertyValue(n.쓢쓡()) : null) as int?).GetValueOrDefault();
			// Markup is touched only when the count changes, so repeated calls with the same count
			// cost nothing.
			if (valueOrDefault != notificationCount)
			{
				notificationCount = valueOrDefault;
				base.BindedObject.UpdateHtml(n.쓢쓵(), HtmlAction.SetHtml, (valueOrDefault > 0) ? valueOrDefault.ToString(CultureInfo.CurrentCulture) : string.Empty);
			}
		}

		
		public void Localize()
		{
			Tooltip = loc._(n.쓣(), null, n.쓢쒢());
		}

		
		private void OnNotificationCenterClick(string elementId, object args)
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = n.쓢쒐(),
				Parameters = new PluginParameters(n.쒈(), Application.Instance.SettingsManager.ActiveWindowBound)
			});
		}

		
		private void OnNotificationPluginOpened(IPlugin plugin)
		{
			notificationPlugin = plugin;
			plugin.Window.Hide();
		}

		
		/// <summary>
		/// The last count written to the badge. It starts at 0, which matches an empty badge.
		/// </summary>
		private int notificationCount;

		
		private IPlugin notificationPlugin;

		
		private const string NotificationCenterElementId = "notification-center";

		
		private const string NotificationCountElementId = "notification-count";
	}
}
