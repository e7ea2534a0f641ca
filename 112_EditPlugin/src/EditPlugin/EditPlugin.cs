/*
 * Edits a single setting item supplied through plugin parameters and reports the result through a
 * callback supplied the same way. Populate reads the item and callback, shows the item in a view
 * container and sets the success flag; Enter closes with the flag set, Escape clears it. When the
 * window hides, the visibility handler passes the item's value to the callback only if the flag is
 * still set. Selector items close on any change, and an optional parameter forwards every change
 * of an int number editor at once. Initialize must run before Populate, which uses the container
 * Initialize creates.
 */
namespace EditPlugin;

using System;
using System.Drawing;
using System.Collections.Generic;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

public sealed class EditPlugin : Plugin
{
    /// <summary>
    /// Describes a headerless, non-resizable dialog that fits its content, centres on its parent,
    /// stays out of the taskbar and uses hidden-window caching.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = StringTable.EditPluginName(),
            Title = loc.key(StringTable.EditPluginTitle()),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.HiddenWindowCache,
                PluginType = PluginType.Utility,
                WindowBehavior = NativeWindowBehavior.DialogWindow,
                AllowsTransparency = true,
                ResizeMode = NativeResizeMode.NoResize,
                HeaderVisible = false,
                WindowDefaultSizeType = NativeWindowDefaultSizeType.FitContent,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.ParentCentered,
                ShowInTaskbar = false
            }
        };
    }

    public override Size DefaultSize => new(95, 100);

    private SettingItem item;
    private Action<object> valueChanged;
    private bool success;
    private SettingItemContainerViewController viewControllers;

    public override void Initialize()
    {
        base.Initialize();
        // Subscribed once here; this handler is what delivers the edited value, on hide.
        this.Window.VisibleChangedNative += this.OnVisibleChangedNative;

        this.viewControllers = new SettingItemContainerViewController(this.Window.Browser, StringTable.EditPluginChildId());		
        this.viewControllers.Initialize();
		this.viewControllers.ValueChanged += this.OnValueChanged;
    }

    /// <summary>
    /// For selector items one choice completes the edit, so any change closes the window; the flag
    /// set by Populate is still on, so the hide handler then applies the choice.
    /// </summary>
    private void OnValueChanged(ViewController viewController)
    {
        if(this.item is SettingItemSelectorLocalized or SettingItemSelector)
            this.Window.Close();
    }

    private void OnVisibleChangedNative(INativeWindow nativeWindow)
    {
        // Applies only on hide and only while success is set; Escape clears it, so closing with
        // Escape drops the edit.
        if (!nativeWindow.IsVisibleNative && this.success)
            this.valueChanged?.Invoke(this.item.Value);
    }

    public override void OnKeyDown(NativeKeyEventArgs ev)
    {
		if(!ev.Handled)
		{
			if (ev.Key == NativeKey.Enter)
			{
				// Set before Close so the hide handler, which may run during Close, already
				// sees it on.
				this.success = true;
				ev.Handled = true;
				this.Window.Close();
			}
			
			// Escape clears success, so it closes without applying the edit.
			if (ev.Key == NativeKey.Escape)
			{
				this.success = false;
				ev.Handled = true;
				this.Window.Close();
			}
		}
		
        // Base handling runs for every key, including an Enter or Escape already marked handled
        // here.
        base.OnKeyDown(ev);
    }

    public override void Populate(PluginParameters pluginParams = null)
    {
        base.Populate(pluginParams);
        // Emptied first so that, when no item is supplied and the method returns early, nothing
        // from an earlier population stays shown.
        this.viewControllers.Settings = new List<SettingItem>();

        this.item = pluginParams?.GetParam(StringTable.EditPluginItemValueParam()) as SettingItem;
        this.valueChanged = pluginParams?.GetParam(StringTable.EditPluginItemValueChangeActionParam()) as Action<object>;

        var closeWIndowBySecondClickParam = pluginParams?.GetParam(StringTable.EditPluginCloseOnDoubleClick());
        if (closeWIndowBySecondClickParam is bool closeWindowBySecondClick)
            if (this.Window != null)
                this.Window.CloseWindowBySecondClick = closeWindowBySecondClick;
            else 
                this.Window.CloseWindowBySecondClick = true;
		else
			this.Window.CloseWindowBySecondClick = true;

        if (this.item == null)
            return;

        if (this.item is SettingItemDateTime dt)
            dt.ApplyOnEachInput = true;

        if (this.item is SettingItemString str)
            str.ApplyOnEachInput = true;

        // Set only once a real item is present; Escape may clear it again later.
        this.success = true;
        this.viewControllers.Settings = new List<SettingItem> { this.item };

        var applyOnEachInput = pluginParams?.GetParam(StringTable.EditPluginApplyOnEachInput());
        if (applyOnEachInput is bool b && b)
        {
			// Only an int number editor gets per-change forwarding; for any other item kind the
			// lookup fails and the value reaches the callback only on hide.
			if(this.viewControllers.TryGetViewController(this.item.Name, out SettingItemNumberViewController<int> vc))
				vc.ValueChanged += this.OnValueChangedShort;
        }
		
        this.viewControllers.Focus();
    }

    /// <summary>
    /// Sends the current value on every change, in addition to the final call made on hide.
    /// </summary>
    private void OnValueChangedShort(ViewController vc)
    {	
        this.valueChanged?.Invoke(this.item.Value);
    }
	
    public override void Dispose()
    {
        // Null-conditional because Dispose may run before Initialize has created the container.
        this.viewControllers?.Dispose();
        base.Dispose();
    }
}
