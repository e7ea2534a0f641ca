/*
 * Base for the order-entry panel buttons. It exposes text, tooltip, enabled, visible, hidden and
 * command as bindable properties, and wraps the constructor's action in a BindingCommand.
 * Subclasses set their labels in their own constructors and override Enability. Callers refresh
 * Enabled through CheckEnability, and the hidden state round-trips through a single boolean
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;

namespace OrderEntryPanel.Business.ButtonActions;

public class ButtonAction : BindableEntity, ICustomizable, ICommandBindableEntity
{
    private string _text;
    private string _tooltip;
    private bool _enabled;
    private bool _visible;
    private bool _hidden;
    private ICommand _command;

    [Bindable("text")]
    public string Text
    {
        get => _text;
        set => SetValue(ref _text, value);
    }

    [Bindable("tooltip")]
    public string Tooltip
    {
        get => _tooltip;
        set => SetValue(ref _tooltip, value);
    }

    [Bindable("enabled")]
    public bool Enabled
    {
        get => _enabled;
        set => SetValue(ref _enabled, value);
    }

    [Bindable("visible")]
    public bool Visible
    {
        get => _visible;
        set => SetValue(ref _visible, value);
    }

    [Bindable("hidden")]
    public bool Hidden
    {
        get => _hidden;
        set => SetValue(ref _hidden, value);
    }

    [Bindable("command")]
    public ICommand Command
    {
        get => _command;
        set => SetValue(ref _command, value);
    }

    /// <summary>
    /// Write-only switch that copies SlimText or FullText into Text. The base constructor sets it
    /// before derived constructors fill those fields, so Text stays null until this is assigned
    /// again later.
    /// </summary>
    public bool IsSlimModeEnabled
    {
        set => Text = value ? SlimText : FullText;
    }

    public string Id { get; }

    public string ContextMenuName { get; protected set; }
    protected string SettingsText;
    /// <summary>
    /// Setting name for the show toggle, for example "BuyAskButtonActionShow". RelatedButtonAction
    /// builds the same pattern from a parent id to link two toggles.
    /// </summary>
    private protected string SettingsShowName => Id + "Show";
    protected string FullText;
    protected string SlimText;

    /// <summary>
    /// The getter builds a new one-item list on every call, holding "show" as the inverse of
    /// Hidden. The setter reads that item back; if it is absent, the current visibility is the
    /// default, so Hidden is left unchanged.
    /// </summary>
    public virtual IList<SettingItem> Settings
    {
        get => new List<SettingItem> { new SettingItemBoolean(SettingsShowName, !Hidden)
        { 
            Text = loc._(SettingsText, null, "OrderEntry"),
            SortIndex = 100
        }};
        
        set => Hidden = !value.GetValueOrDefault(!Hidden, SettingsShowName);
    }

    protected ButtonAction(string id, Action<object> action)
    { 
        Id = id;

        Visible = true;
        Hidden = false;
        IsSlimModeEnabled = false;

        Command = new BindingCommand(action);
    }

    /// <summary>
    /// Call again whenever the view model's state changes; Enabled does not update by itself.
    /// </summary>
    public void CheckEnability(EmbeddedOrderEntryViewModel viewModel)
    {
        Enabled = Enability(viewModel);
    }

    /// <summary>
    /// A null AllowedOperations yields false. Overrides put this call first in an &amp;&amp; chain,
    /// so their later AllowedOperations accesses only run when it is non-null.
    /// </summary>
    private protected virtual bool Enability(EmbeddedOrderEntryViewModel e)
    {
        return e.AllowedOperations?.IsTradingAllowed == true;
    }
}
