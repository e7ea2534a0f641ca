/*
 * Extends the search field so that typing opens or refreshes a search plugin. Search waits 500 ms
 * on the given token, and a token cancelled during that wait drops the request. After the wait it
 * either starts opening the plugin on a pool thread or repopulates the open plugin with fresh
 * parameters. Once the plugin arrives, its closed and cleared events and its window closing are
 * wired so the reference is dropped or the field is emptied. Key presses are passed on to whoever
 * subscribes to KeyPress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using a;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
#pragma warning disable 1591

namespace ControlCenter.Views
{
	
	internal sealed class SearchViewController : SearchFieldViewController
	{
		
		/// <summary>
		/// Raised after the base class has handled the key press.
		/// </summary>
		public event JavaScriptHandler KeyPress;

		
		/// <summary>
		/// Null until the open callback delivers a plugin, and set back to null by
		/// DetachSearchPlugin, so the next search opens the plugin again.
		/// </summary>
		public IPlugin SearchPlugin
		{
			get;
			private set;
		}

		
		public SearchViewController(IHtmlBindable elementToBindWith, string controlId, Action closePopupListCallback) : base(elementToBindWith, controlId)
		{
			this.closePopupListCallback = closePopupListCallback;
		}

		
		protected override void OnPopulate()
		{
			base.OnPopulate();
			this.UpdatePlaceholder();
		}

		
		/// <summary>
		/// Lets other code reapply the localized placeholder without a full populate.
		/// </summary>
		internal void RefreshPlaceholder()
		{
			this.UpdatePlaceholder();
		}

		
		private void UpdatePlaceholder()
		{
			base.BindedObject.UpdateHtml(this.MainElementId, HtmlAction.SetPlaceholder, loc._(n.쓢쓒(), null, n.쓢쓹()));
		}

		
		protected override void OnMuseDown(string elementId, object args)
		{
			base.OnMuseDown(elementId, args);
			// Clicking a field that already holds text runs the search again; an empty field only
			// gets the base behaviour.
			if (!string.IsNullOrEmpty(base.Text))
			{
				base.RequestSearch();
			}
		}

		
		protected override void OnKeyPress(string elementId, object args)
		{
			base.OnKeyPress(elementId, args);
			// The handler is copied to a local first, so it cannot become null between the check
			// and the call.
			JavaScriptHandler javaScriptHandler = this.KeyPress;
			if (javaScriptHandler == null)
			{
				return;
			}
			javaScriptHandler(elementId, args);
		}

		
		/// <summary>
		/// The 500 ms delay is cancellable. If the token is cancelled during it, the
		/// TaskCanceledException is swallowed and nothing is searched. No other exception is caught
		/// here.
		/// </summary>
		protected override async void Search(CancellationToken token)
		{
			try
			{
				await Task.Delay(500, token);
				if (this.SearchPlugin == null)
				{
					this.StartOpenSearchPlugin();
				}
				else
				{
					this.SearchPlugin.Populate(this.CreateSearchParameters());
				}
			}
			catch (TaskCanceledException)
			{
			}
		}

		
		protected override void UpdateVisibility()
		{
			base.BindedObject.UpdateHtml(base.ElementId, base.Visible ? HtmlAction.Show : HtmlAction.Hide, n.쓧());
		}

		
		private void StartOpenSearchPlugin()
		{
			// StartNew sends the open command from a pool thread instead of the caller's thread.
			Task.Factory.StartNew(this.OpenSearchPlugin);
		}

		
		private PluginParameters CreateSearchParameters()
		{
			// Point is a struct, so changing Y does not move the window. A window at (100, 200)
			// gives a plugin location of (100, 252).
			Point location = Application.Instance.SettingsManager.ActiveWindowBound.Location;
			location.Y += 52;
			// The parameters carry the current text, a copied list of plugins and templates, the
			// offset location and the close-popup callback passed to the constructor.
			return new PluginParameters(n.쒈(), base.Text).Add(n.쒛(), new List<IPluginInfoBase>(Application.Instance.PluginsAndTemplates)).Add(n.쒼(), location).Add(n.쓬(), this.closePopupListCallback);
		}

		
		private void OnSearchPluginOpened(IPlugin plugin)
		{
			// A null plugin is ignored, so SearchPlugin stays null and the next search tries to
			// open the plugin again.
			if (plugin != null)
			{
				this.SearchPlugin = plugin;
				this.SearchPlugin.SubscribeEvent(n.쓢쓪(), new PluginEventHandler(this.OnSearchPluginClosed));
				this.SearchPlugin.SubscribeEvent(n.쓢쓘(), new PluginEventHandler(this.OnSearchCleared));
				// Both the plugin's closed event and its window closing lead to
				// DetachSearchPlugin. Whichever comes second finds SearchPlugin already null and
				// does nothing.
				this.SearchPlugin.Window.ClosedNative += this.OnSearchPluginWindowClosed;
			}
		}

		
		private void OnSearchPluginClosed(IPlugin plugin, object[] args)
		{
			this.DetachSearchPlugin();
		}

		
		private void OnSearchPluginWindowClosed()
		{
			this.DetachSearchPlugin();
		}

		
		private void DetachSearchPlugin()
		{
			if (this.SearchPlugin != null)
			{
				this.SearchPlugin.UnSubscribeEvent(n.쓢쓪(), new PluginEventHandler(this.OnSearchPluginClosed));
				this.SearchPlugin.UnSubscribeEvent(n.쓢쓘(), new PluginEventHandler(this.OnSearchCleared));
				this.SearchPlugin = null;
			}
		}

		
		private void OnSearchCleared(IPlugin plugin, object[] args)
		{
			// A clear coming from the plugin empties the field's text.
			base.Text = string.Empty;
		}

		
		private void OpenSearchPlugin()
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = n.쓢쓴(),
				Parameters = this.CreateSearchParameters(),
				CommandCallback = new Action<IPlugin>(this.OnSearchPluginOpened)
			});
		}

		
		private readonly Action closePopupListCallback;
	}
}
