namespace CurrencyExposurePanel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ExposureTracking;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
/// <summary>
/// Represents a custom panel for displaying exposure to various currencies within a trading environment, allowing users to monitor currency risk.
/// </summary>
public sealed class CurrencyExposurePanel : TablePlugin, ICustomizable, ILocalizable
{
    private CurrencyExposureManager exposureManager;
    private ToolBarRenderer toolBar;
    private ToolBarRendererAccountItem accountItem;
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = StringResources.PluginName(),
            Title = loc.key(StringResources.PluginTitle()),
            Group = PluginGroup.Trading,
            ShortName = StringResources.PluginShortName(),
            SortIndex = 30,
            HelpURL = StringResources.HelpUrl(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                BrowserUsageType = BrowserUsageType.Minor
            },
            CustomProperties = new Dictionary<string, object>
            {
                { StringResources.CustomPropertyKey(), true }
            }
        };
    }
    /// <summary>
    /// Gets or sets the currently active trading account for the CurrencyExposurePanel plugin. Setting a new account updates the toolbar's selected account if the new account is different from the current one.
    /// </summary>
    public override Account CurrentAccount
    {
        // Returns null until Initialize has created the account selector.
        get => accountItem?.SelectedAccount;
        set
        {
            // Skipping an unchanged value avoids setting the selector and triggering another
            // reload.
            if (CurrentAccount == value)
            {
                return;
            }
            if (accountItem != null)
            {
                accountItem.SelectedAccount = value;
            }
        }
    }
    /// <summary>
    /// Gives the base table a column template; this item has no exposure data.
    /// </summary>
    protected override TableItem AssociatedTableItem => new CurrencyExposureItem();
    protected override ToolBarRenderer TopToolBar => toolBar;
    public override Size DefaultSize => new Size(UnitSize.Width, UnitSize.Height);
    /// <summary>
    /// Initializes the CurrencyExposurePanel plugin by setting up the toolbar, account item, and table components, and subscribing to position events. This method prepares the plugin for user interaction, linking trading positions to the displayed exposures and enabling data export functionality.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        accountItem = new ToolBarRendererAccountItem();
        accountItem.ValueChanged += OnAccountChanged;
        toolBar = new ToolBarRenderer(Window.CreateRenderingControl(StringResources.ToolBarControlName()));
        toolBar.Initialize();
        toolBar.Padding = new NativeThickness(3, 5, 0, 0);
        toolBar.AddItem(accountItem);
        // The manager needs the base table, so it is created after base.Initialize.
        exposureManager = new CurrencyExposureManager(table);
        // These handlers come from Core and can run on other threads, which is why the exposure
        // classes lock.
        Core.Instance.PositionAdded += OnPositionAdded;
        Core.Instance.PositionRemoved += OnPositionRemoved;
        CustomPluginTitle = new TablePluginTitle(table);
        AllowDataExport = true;
        this.Localize();
    }
    /// <summary>
    /// Handles layout updates for the CurrencyExposurePanel plugin, adjusting margins for both the table and toolbar based on the available space and settings.
    /// </summary>
    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();
        if (table != null)
        {
            // 30 matches the toolbar height set below, so the table starts just under a visible
            // toolbar.
            table.Layout.Margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);
        }
        if (toolBar != null)
        {
            toolBar.Layout.Margin = NonClientMargin;
            toolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Center;
            toolBar.Layout.Height = 30;
        }
    }
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);
        accountItem.Populate();
        // Keeps an account chosen earlier; otherwise the first account is used, or null, which
        // loads every account.
        accountItem.SelectedAccount = CurrentAccount ?? Core.Instance.Accounts.FirstOrDefault();
        exposureManager.Reload(accountItem.SelectedAccount);
    }
    public override void Dispose()
    {
        // Handlers are removed after the manager is disposed, so an event arriving in between
        // still reaches the manager.
        exposureManager.Dispose();
        Core.Instance.PositionAdded -= OnPositionAdded;
        Core.Instance.PositionRemoved -= OnPositionRemoved;
        base.Dispose();
    }
    public override void OnAsyncTimer()
    {
        if (table != null)
        {
            base.OnAsyncTimer();
            if (exposureManager.Items != null)
            {
                // Copying the values lets rows be added or removed during the recalculation pass
                // without affecting the loop.
                CurrencyExposureItem[] items = new CurrencyExposureItem[exposureManager.Items.Count];
                exposureManager.Items.Values.CopyTo(items, 0);
                for (int i = 0; i < items.Length; i++)
                {
                    ((CurrencyExposure)items[i].DataObject).Recalculate();
                    items[i].OnUpdate();
                }
            }
        }
    }
    /// <summary>
    /// Handles the addition of a new position for the CurrencyExposurePanel plugin, updating the display if the position belongs to the current account.
    /// </summary>
    private void OnPositionAdded(Position position)
    {
        // Positions are compared by reference against the selected account. With no account
        // selected, live events are ignored even though Reload showed all accounts.
        if (CurrentAccount == position.Account)
        {
            exposureManager.AddPosition(position);
        }
    }
    /// <summary>
    /// Handles the removal of a trading position for the CurrencyExposurePanel plugin, updating the exposure tracking when the removed position belongs to the current account.
    /// </summary>
    private void OnPositionRemoved(Position position)
    {
        if (CurrentAccount == position.Account)
        {
            exposureManager.RemovePosition(position);
        }
    }
    /// <summary>
    /// Handles the event triggered when the selected account value changes in the CurrencyExposurePanel plugin. Reloads the currency exposure display for the newly selected account and updates the title.
    /// </summary>
    private void OnAccountChanged()
    {
        // The reload discards all current rows before listing the new account's positions.
        exposureManager.Reload(accountItem.SelectedAccount);
        UpdateTitle();
    }
}
