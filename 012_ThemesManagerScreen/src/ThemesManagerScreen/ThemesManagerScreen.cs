/*
 * Hosts the theme manager as a platform plugin: GetInfo describes its window, and Initialize
 * creates a view model plus a browser-backed view bound to it. Populate reloads the view model
 * each time the screen is filled, and Localize passes through to the view. Hiding the native
 * window is intercepted: with unsaved changes the hide is cancelled and a confirmation is shown,
 * and only a Yes answer deactivates the view model and hides the window. Initialize must run
 * before Populate, Localize or any hide, because those use the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;

namespace ThemesManagerScreen;

public class ThemesManagerScreen : Plugin
{
	private ThemesManagerViewModel viewModel;

	private ThemesManagerView view;

	public static PluginInfo GetInfo()
	{
		return new PluginInfo
		{
			Name = LazyTextTable.쒵(),
			Title = loc.key(LazyTextTable.쓢()),
			Group = (PluginGroup)5,
			ShortName = LazyTextTable.쓀(),
			TemplateName = LazyTextTable.쓴(),
			FolderName = LazyTextTable.쒵(),
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				CachingBehavior = (CachingBehavior)1,
				PluginType = (PluginType)1,
				HeaderVisible = true,
				WindowDefaultPositionType = (NativeWindowDefaultPositionType)5
			},
			CustomProperties = new Dictionary<string, object> { 
			{
				LazyTextTable.쒇(),
				(object)true
			} }
		};
	}

	public override Size DefaultSize
	{
		get
		{
			Size defaultSize = new Size(490, 486);
			return defaultSize;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		// The view model gets OnCloseRequested as a callback so it can ask the plugin to close its
		// window.
		viewModel = new ThemesManagerViewModel(OnCloseRequested);
		view = new ThemesManagerView(base.Window.Browser)
		{
			BindingContext = (IBindableEntity)viewModel
		};
		// Subscribing here lets every hide attempt be checked for pending changes before the
		// window goes away.
		base.Window.HidingNative += OnHidingNative;
	}

	public override void Populate(PluginParameters? args = null)
	{
		base.Populate(args);
		viewModel.Reload();
	}

	public override void Localize()
	{
		base.Localize();
		view.Localize();
	}

	private void OnCloseRequested(object parameter)
	{
		base.Window.Close((PluginClosingContext)1);
	}

	private void OnHidingNative(NativeCancelEventArgs args)
	{
		// With no pending changes the view model's Deactivate runs and the hide proceeds immediately;
		// otherwise the close waits for the confirmation result.
		if (!viewModel.IsAnyChanges)
		{
			viewModel.Deactivate();
		}
		else
		{
			// Cancelling keeps the window shown; after this point the window is hidden only from
			// OnConfirmationResult.
			args.Cancel = true;
			Application.Instance.Notifications.ShowConfirmation(loc._(LazyTextTable.쑻(), (string)null, LazyTextTable.쒁()), OnConfirmationResult, null);
		}
	}

	private void OnConfirmationResult(MessageBoxResult result)
	{
		// Any answer other than Yes leaves the window open and the pending changes untouched.
		if (result == MessageBoxResult.Yes)
		{
			viewModel.Deactivate();
			((INativeDispatcher)base.Window).Invoke((Action)delegate
			{
				base.Window.Hide();
			});
		}
	}
}
