/*
 * Ties one plugin into the application-wide linking hub: the plugin picks a color and a set of
 * scopes, and plugins that share a color keep the same symbol, account or other per-scope value.
 * Initialize stores the plugin and its optional argument provider and handler, then subscribes to
 * the hub's state, color-update and color-removal events, which Dispose removes again. Choosing a
 * color from the header menu or saved settings, or the plugin reaching Loaded, runs ApplyLinking.
 * ApplyLinking adopts or seeds each scope's hub value, recolors the toolbar and caption, and
 * raises LinkingStateChanged. Incoming hub changes flow back into the plugin through
 * HandleLinking.
 */
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
global using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using System.Drawing;
using System.Runtime;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.ContextMenu;
using TradingPlatform.PresentationLayer.Plugins.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking;

/// <summary>
/// Service to linking link interface <see cref="ILinkable"/> with the <see cref="IPlugin"/>.
/// </summary>
public partial class LinkingPluginService : IPluginService, IDisposable, IHeaderContextMenuBuilder, ICustomizable
{
    /// <summary>
    /// Scopes the plugin may link on; its setter also resets selectedScopes from the new value.
    /// </summary>
    private LinkingScope[] allowedScopes;
    /// <summary>
    /// The active subset of the allowed scopes; only these are published to the hub and accepted
    /// from it.
    /// </summary>
    private readonly HashSet<LinkingScope> selectedScopes;
    private LinkingColor? selectedColor;
    private IPlugin? plugin;
    private ILinkable? linkable;
    private ILinkingArgumentProvider? argumentProvider;
    private ILinkingArgumentHandler? argumentHandler;
    /// <summary>
    /// Set only for the concrete Plugin type in Initialize; when either this or browser is null,
    /// the matching visual update is skipped.
    /// </summary>
    private WindowCaptionRenderer? captionRenderer;
    private IHTMLNativeControl? browser;
    /// <summary>
    /// True only while ApplyLinking runs; exposed as LinkingState.IsApplyingNow and reset in a
    /// finally block even if publishing throws.
    /// </summary>
    private bool isApplying;

    /// <summary>
    /// Gets \ sets linking scope entities <see cref="LinkingScope"/>.
    /// </summary>
    public LinkingScope[] AllowedScopes
    {
        get => allowedScopes;
        set
        {
            allowedScopes = value;

            // Replacing the allowed scopes drops any earlier selection. A single allowed scope is
            // always selected even if it is not enabled by default; with several, only the
            // default-enabled ones start selected, and an empty array leaves nothing selected.
            selectedScopes.Clear();
            if (AllowedScopes.Length == 1)
            {
                selectedScopes.Add(AllowedScopes[0]);
            }
            else
            {
                foreach (var scope in allowedScopes)
                {
                    if (!scope.IsEnabledByDefault)
                    {
                        continue;
                    }

                    selectedScopes.Add(scope);
                }
            }
        }
    }

    /// <summary>
    /// Gets \ sets linking color state.
    /// </summary>
    public LinkingColor? SelectedColor
    {
        get => selectedColor;
        set
        {
            // Reassigning the same color does nothing, so nothing is republished and no event
            // fires.
            if (selectedColor == value)
            {
                return;
            }

            var previous = selectedColor;
            selectedColor = value;

            // This dereferences plugin, so Initialize must run before the color is set. Before the
            // plugin is Loaded the color is only stored, and PluginOnStateChanged applies it
            // later.
            if (plugin.PluginState < PluginState.Loaded)
            {
                return;
            }
                
            ApplyLinking(selectedColor, previous);
        }
    }

    /// <summary>
    /// Gets linking color, linking scopes and applying now state.
    /// </summary>
    public LinkingState LinkingState => new(SelectedColor, [.. selectedScopes], isApplying);

    /// <summary>
    /// Occurs when linking state changed.
    /// </summary>
    public event EventHandler<LinkingEntityEventArgs>? LinkingStateChanged;

    /// <summary>
    /// A service to linking link interface <see cref="ILinkable"/> with the <see cref="IPlugin"/>.
    /// </summary>
    public LinkingPluginService()
    {
        // The set must exist before the AllowedScopes setter runs, because that setter clears it;
        // the default single Symbol scope then ends up selected.
        selectedScopes = [];
        AllowedScopes = [LinkingScope.Symbol];
    }

    /// <inheritdoc/>
    public void Initialize(IPlugin plugin)
    {
        // Only ILinkable is required. The provider and handler are optional as-casts, so
        // TryGetState and HandleLinking fall back to ICurrentSymbol and ICurrentAccount when they
        // are absent.
        if (plugin as ILinkable is not { } linkable)
        {
            throw new InvalidOperationException($"{plugin.Name} does not implement the {nameof(ILinkable)} interface!");
        }

        this.linkable = linkable;
        this.argumentProvider = plugin as ILinkingArgumentProvider;
        this.argumentHandler = plugin as ILinkingArgumentHandler;

        this.plugin = plugin;
        this.plugin.StateChanged += PluginOnStateChanged;
            
        if (this.plugin is Plugin internalPlugin)
        {
            captionRenderer = internalPlugin.CaptionRenderer;
            browser = internalPlugin.Window?.Browser;
        }

        // These subscriptions are on the shared Application.Instance hub and must be removed in
        // Dispose.
        Application.Instance.Linking.StateChanged += LinkingOnStateChanged;
        Application.Instance.Linking.ColorUpdated += LinkingColorUpdated;
        Application.Instance.Linking.ColorRemoved += LinkingColorRemoved;
    }

    /// <summary>
    /// Bind <see cref="PluginStateChanged"/> to <see cref="ITablePlugin.Table"/> <see cref="IHTMLNativeControl.SelectionChanged"/>.
    /// </summary>
    public void UseTableAsSource()
    {
        if (plugin as ITablePlugin is not { } tablePlugin)
        {
            throw new InvalidOperationException("The plugin must implement ITablePlugin.");
        }

        if (tablePlugin.Table is null)
        {
            throw new InvalidOperationException("The plugin.Table must implement IHTMLNativeControl.");
        }

        // Each table selection change pushes the plugin's current per-scope values to its linkable
        // through PluginStateChanged.
        tablePlugin.Table.SelectionChanged += PluginStateChanged;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Application.Instance.Linking.StateChanged -= LinkingOnStateChanged;
        Application.Instance.Linking.ColorUpdated -= LinkingColorUpdated;
        Application.Instance.Linking.ColorRemoved -= LinkingColorRemoved;
        if (plugin is not null)
        {
            plugin.StateChanged -= PluginOnStateChanged;
            plugin = null;
        }

        captionRenderer = null;
        browser = null;
    }

    void IHeaderContextMenuBuilder.BuildContextMenu(List<NativeMenuItem> items)
    {
        var menuItems = new List<NativeMenuItem>();

        //if a service have more than one scopes
        if (AllowedScopes.Length > 1)
        {
            // Scope toggles appear only when more than one scope is allowed, since a single scope
            // is always selected.
            menuItems.AddRange(AllowedScopes.Select(FillInDropDownMenuItemCaptionAddScopeClickHandler));
            menuItems.Add(new NativeMenuSeparator());
        }

        menuItems.Add(new()
        {
            Text = loc._(LocalizationKeys.Plugins_OpenLinkingWindow, null, LocalizationKeys.Plugins_LocalizationGroup),
            Action = CloseLinkWindowClickHandler
        });

        menuItems.Add(new NativeMenuSeparator());
        // This entry has no Tag, so LinkingColorClickHandler's as-cast yields null and the plugin
        // becomes unlinked.
        menuItems.Add(new NativeMenuItem
        {
            Text = loc._(LocalizationKeys.Plugins_NotLinked, null, LocalizationKeys.Plugins_LocalizationGroup),
            IsCheckable = true,
            Checked = SelectedColor is null,
            Action = LinkingColorClickHandler
        });
        menuItems.AddRange(Application.Instance.Linking.AllColors.Select(FillInDropDownMenuItemCaptionColorClickHandler));
            
        //The drop-down menu of the "Link" item.
        items.Insert(0, new()
        {
            Text = loc._(LocalizationKeys.Plugins_Linking, null, LocalizationKeys.Plugins_LocalizationGroup),
            Items = menuItems
        });
    }

    /// <summary>
    /// Color entries carry their LinkingColor in Tag; any other tag yields null, which unlinks the
    /// plugin.
    /// </summary>
    private void LinkingColorClickHandler(NativeMenuItem menuItem) => SelectedColor = menuItem.Tag as LinkingColor;

    private void LinkingColorRemoved(object? sender, LinkingEventArgs e)
    {
        // Colors are matched by reference, so another instance with the same name does not count;
        // removing the selected color unlinks this plugin.
        if (e.LinkingColor is null || !ReferenceEquals(e.LinkingColor, SelectedColor))
        {
            return;
        }

        SelectedColor = null;
    }

    private void CloseLinkWindowClickHandler(NativeMenuItem menuItem)
    {
        // Sends an open-plugin command naming the linking window plugin.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = LocalizationKeys.Plugins_LinkingPluginName });
    }

    private void ScopeClickHandler(NativeMenuItem menuItem)
    {
        if (menuItem.Tag is not LinkingScope myScope)
        {
            return;
        }

        // The snapshot is taken before the set changes so the event can report the previous
        // scopes.
        var prevScopes = selectedScopes.ToArray();

        // Checked reflects the item's state after the click. Enabling a scope at once adopts or
        // seeds the hub value for the current color; disabling only drops the scope and publishes
        // nothing.
        if (menuItem.Checked)
        {
            selectedScopes.Add(myScope);
            PublishLinking(SelectedColor, myScope);
        }
        else
        {
            selectedScopes.Remove(myScope);
        }

        OnLinkingStateChanged(prevScopes);
    }

    private NativeMenuItem FillInDropDownMenuItemCaptionAddScopeClickHandler(LinkingScope scope)
    {
        return new()
        {
            Text = loc._(scope.Name, null, LocalizationKeys.Plugins_LocalizationGroup),
            Tag = scope,
            IsCheckable = true,
            ClickType = NativeMenuClickType.Classic,
            Checked = selectedScopes.Contains(scope),
            Action = ScopeClickHandler
        };
    }

    private NativeMenuItem FillInDropDownMenuItemCaptionColorClickHandler(LinkingColor linkingColor)
    {
        return new()
        {
            Text = linkingColor.Name,
            Tag = linkingColor,
            IsCheckable = true,
            Checked = ReferenceEquals(SelectedColor, linkingColor),
            Action = LinkingColorClickHandler
        };
    }

    /// <summary>
    /// Gets or sets the settings for this object.
    /// </summary>
    /// <value>The settings.</value>
    public IList<SettingItem> Settings
    {
        get
        {
            // Saved as the color name plus, when several scopes are allowed, a group of scope name
            // to id pairs.
            var settingItems = new List<SettingItem>
            {
                new SettingItemString(LocalizationKeys.Plugins_SelectedColor, SelectedColor?.Name)
            };

            if (AllowedScopes.Length > 1)
            {
                settingItems.Add(new SettingItemGroup(LocalizationKeys.Plugins_SelectedScopes, selectedScopes.Select(scope => new SettingItemString(scope.Name, scope.Id)).ToList<SettingItem>()));
            }

            return settingItems;
        }
        set
        {
            // Older settings store a menu index in which 0 was Not Linked. With five colors, 3
            // becomes 2 and picks the third color, 0 becomes -1 and unlinks, and 99 is clamped to
            // 4, the last color.
            if (value.TryGetValue(LocalizationKeys.Plugins_SelectedIndex, out int selectedIndex)) //if it's a serialized version of color
            {
                selectedIndex--; //skip "Not Linked"
                selectedIndex = Math.Min(selectedIndex, Application.Instance.Linking.AllColors.Length - 1);
                SelectedColor = selectedIndex >= 0 ? Application.Instance.Linking.AllColors[selectedIndex] : null;
            }
            else if (value.TryGetValue(LocalizationKeys.Plugins_SelectedColor, out string colorName)) //if it's a name of color
            {
                // An unknown name matches nothing and leaves SelectedColor null.
                SelectedColor = Application.Instance.Linking.AllColors.FirstOrDefault(x => x.Name == colorName);
            }

            // Scopes are restored only when several are allowed and the group is present;
            // otherwise the defaults from AllowedScopes remain. Entries are matched by id against
            // all hub scopes, and empty values or unknown ids are skipped.
            if (AllowedScopes.Length > 1 && value.TryGetValue(LocalizationKeys.Plugins_SelectedScopes, out IList<SettingItem> settingItems))
            {
                selectedScopes.Clear();
                foreach (var item in settingItems)
                {
                    var settingItem = item.Value.ToString();
                    if (string.IsNullOrEmpty(settingItem))
                    {
                        continue;
                    }

                    var myScope = Application.Instance.Linking.AllScopes.FirstOrDefault(scope => scope.Id == settingItem);
                    if (myScope is not null)
                    {
                        selectedScopes.Add(myScope);
                    }
                }
            }
        }
    }

    private void PluginOnStateChanged(object? sender, PluginEventArgs e)
    {
        // Relies on the ordering of PluginState: any state at or after Loaded applies the stored
        // color, and no previous color is reported.
        if (e.CurrentState < PluginState.Loaded)
        {
            return;
        }

        ApplyLinking(SelectedColor);
    }

    private void LinkingOnStateChanged(object? sender, LinkingParametersEventArgs e)
    {
        if (e.LinkingColor is null)
        {
            return;
        }

        // An incoming hub value is applied only for this plugin's exact color instance and a scope
        // it has selected.
        if (ReferenceEquals(e.LinkingColor, SelectedColor) && selectedScopes.Contains(e.LinkingScope))
        {
            HandleLinking(e.LinkingScope, e.Argument);
        }
    }

    private void LinkingColorUpdated(object? sender, LinkingEventArgs e)
    {
        if (e.LinkingColor is null || !ReferenceEquals(e.LinkingColor, SelectedColor))
        {
            return;
        }

        // A recolored group only needs the toolbar and caption refreshed; linked values are
        // untouched.
        UpdateBrowserOnStateChanged(SelectedColor);
    }

    private void ApplyLinking(LinkingColor? linkingColor, LinkingColor? prevColor = null)
    {
        try
        {
            isApplying = true;

            // Hub values are settled first, so the plugin holds its linked values before the
            // visuals change and listeners are notified.
            PublishLinking(linkingColor);
            UpdateBrowserOnStateChanged(linkingColor);
            OnLinkingStateChanged(prevColor);
        }
        finally
        {
            isApplying = false;
        }
    }

    /// <summary>
    /// A null color means unlinked, so nothing is published, though ApplyLinking still clears the
    /// visuals.
    /// </summary>
    private void PublishLinking(LinkingColor? linkingColor)
    {
        if (linkingColor is null)
        {
            return;
        }

        foreach (var linkingScope in selectedScopes)
        {
            PublishLinking(linkingColor, linkingScope);
        }
    }

    private void PublishLinking(LinkingColor linkingColor, LinkingScope linkingScope)
    {
        // If the hub already holds a value for this color and scope, the plugin adopts it, so
        // joining a color follows that group. Otherwise the plugin's own value, if it has one,
        // seeds the hub.
        if (!Application.Instance.Linking.TryGetLinkingState(linkingColor, linkingScope, out var state))
        {
            if (TryGetState(linkingScope, out var argument))
            {
                Application.Instance.Linking.UpdateLinkingState(linkingColor, linkingScope, argument!);
            }

            return;
        }

        HandleLinking(linkingScope, state);
    }

    private bool TryGetState(LinkingScope scope, out object? argument)
    {
        argument = null;

        // A provider that answers true wins even if it leaves argument null. Otherwise Symbol and
        // Account scopes fall back to the plugin's current symbol or account, and any other scope
        // type yields false.
        if (argumentProvider?.TryGetLinkingArgument(scope, out argument) ?? false)
        {
            return true;
        }

        switch (scope)
        {
            case SymbolLinkingScope:
                if (linkable is ICurrentSymbol currentSymbol)
                {
                    argument = currentSymbol.CurrentSymbol;
                }
                break;
            case AccountLinkingScope:
                if (linkable is ICurrentAccount currentAccount)
                {
                    argument = currentAccount.CurrentAccount;
                }
                break;
        }

        return argument is not null;
    }

    private void HandleLinking(LinkingScope scope, object? argument)
    {
        // A handler that returns true has fully handled the value; otherwise the built-in handling
        // below applies.
        if (argumentHandler?.HandleLinkingArgument(scope, argument) ?? false)
        {
            return;
        }

        switch (scope)
        {
            case SymbolLinkingScope:
                // The symbol is assigned only when it differs from the current one; an argument of
                // another type is ignored.
                if (linkable is ICurrentSymbol currentSymbol && argument is Symbol symbol && !Equals(currentSymbol.CurrentSymbol, symbol))
                {
                    currentSymbol.CurrentSymbol = symbol;
                }
                break;
            case AccountLinkingScope:
                // An account is applied only when it differs from the current one and fits the
                // current symbol's connection.
                if (linkable is ICurrentAccount currentAccount && argument is Account account && !Equals(currentAccount.CurrentAccount, account) && IsConnectionValidFor(account))
                {
                    currentAccount.CurrentAccount = account;
                }
                break;
        }
    }

    private void UpdateBrowserOnStateChanged(LinkingColor? linkingColor)
    {
        // Sets the toolbar link element's style to the background prefix followed by the color's
        // HTML form; an empty string clears the style when the plugin is unlinked.
        browser?.UpdateHtml(LocalizationKeys.Plugins_ToolbarLink, HtmlAction.SetAttributeStyle,
            linkingColor is not null ? $"{LocalizationKeys.Plugins_ToolbarLink_BackgroundToString}{ColorTranslator.ToHtml(linkingColor.Color)}" : string.Empty);

        if (captionRenderer is null)
        {
            return;
        }

        captionRenderer.LinkingColor = linkingColor;
    }

    /// <summary>
    /// Notification for a color change: the previous scopes are left unset, and the sender is the
    /// linkable plugin.
    /// </summary>
    private void OnLinkingStateChanged(LinkingColor? prevColor)
    {
        LinkingStateChanged.InvokeSafely(linkable, new LinkingEntityEventArgs
        {
            PreviousLinkingColor = prevColor,
            LinkingColor = SelectedColor,
            SelectedScopes = selectedScopes.ToArray()
        });
    }

    /// <summary>
    /// Notification for a scope change: the previous color is left unset.
    /// </summary>
    private void OnLinkingStateChanged(LinkingScope[] prevScopes)
    {
        LinkingStateChanged.InvokeSafely(linkable, new LinkingEntityEventArgs
        {
            LinkingColor = SelectedColor,
            PreviousSelectedScopes = prevScopes,
            SelectedScopes = selectedScopes.ToArray()
        });
    }

    private void PluginStateChanged(object? sender, System.EventArgs e)
    {
        foreach (var linkingScope in selectedScopes)
        {
            if (!TryGetState(linkingScope, out var argument))
            {
                continue;
            }

            // Goes to the linkable directly rather than to the hub; scopes with no current value
            // are skipped.
            linkable.PublishLinking(linkingScope, argument!);
        }
    }

    /// <summary>
    /// True when the plugin has no current symbol to compare with; otherwise the account must share
    /// the symbol's connection id.
    /// </summary>
    private bool IsConnectionValidFor(Account account) =>
        linkable is not ICurrentSymbol { CurrentSymbol: not null } currentSymbol
        || currentSymbol.CurrentSymbol.ConnectionId == account.ConnectionId;
}
