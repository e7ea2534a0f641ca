/*
 * A panel that pairs an order entry form with a table of saved orders. Initialize creates one
 * MultipleOrderEntryModel and hands it to both the view and the view model as their saved orders
 * and groups manager, so both work on the same list. Changing ShowOe on the view model toggles an
 * HTML class and reruns the layout, which sets the table's left margin to make room for the form.
 * The settings list merges base settings, table settings and a saved orders group, and the setter
 * sends each part back to its owner. Connection dependencies come from the saved orders, and the
 * linking argument comes from the selected table row.
 */
namespace OrderEntryPanel;

using global::OrderEntryPanel.Views;

using OrderEntryPanel.ViewModels;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Table;
using static OrderEntryPanel.Values;
using SettingExtensions = TradingPlatform.BusinessLayer.SettingItemExtensions;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

/// <summary>
/// Multiple order entry panel
/// </summary>
public class MultipleOrderEntryPanel : RegularOrderEntryPanel<MultipleOrderEntryViewModel, MultipleOrderEntryView>, ITablePlugin
{
    private const string NoOrderEntryHtmlClass = "nooe";
    private const string OrderEntryBodyHtmlClass = "panelBody";
    /// <summary>
    /// Width kept clear next to the table for the form while ShowOe is true.
    /// </summary>
    private const int OrderEntryWidth = 324;
    /// <summary>
    /// Assigned only in Initialize; the Settings getter uses it without a null check, so settings
    /// must not be read before Initialize.
    /// </summary>
    private MultipleOrderEntryModel multipleOrderEntryModel = null!;

    /// <summary>
    /// Returns plugin info
    /// </summary>
    /// <returns><see cref="PluginInfo"/></returns>
    public static new PluginInfo GetInfo() =>
        new()
        {
            Name = Values.MultipleOrderEntryPanelName,
            Title = loc.key(PanelTitle),
            ShortName = Values.MultipleOrderEntryPanelShortName,
            FolderName = Values.OrderEntryFolder,
            TemplateName = Template,
            Group = PluginGroup.Orders,
            SortIndex = 10,
            AllowSettings = true,
            HelpURL = HelpLink,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                AllowDrop = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.ScreenCenter,
                AllowFullScreenButton = false,
            },
            CustomProperties = new Dictionary<string, object>()
            {
                { NoWindowInJSonParameter, true },
                { NotifyAboutPossibleAutocloseParameter, true },
            },
        };

    /// <summary>
    /// Returns default plugin size
    /// </summary>
    /// <returns><see cref="Size"/></returns>
    public override Size DefaultSize => new(this.UnitSize.Width * 3, this.UnitSize.Height * 2);

    /// <summary>
    /// Indicates whether to show "Save" template button.
    /// </summary>
    /// <returns>True if you want to hide default "Save" templates button</returns>
    public override bool AllowSaveTemplates => false;

    /// <summary>
    /// Returns plugin settings
    /// </summary>
    /// <returns>List of plugin <see cref="SettingItem"/></returns>
    public override IList<SettingItem> Settings
    {
        get
        {
            IList<SettingItem> settings = base.Settings;

            // Table settings are appended only once the view exists.
            if (this.orderEntry is not null)
                settings.AddRange(this.orderEntry.OrdersTable.Settings);

            // The saved order settings are nested as one expandable group under
            // SavedOrdersSettings; the setter finds them again by that name.
            settings.Add(new SettingItemGroup(SavedOrdersSettings, this.multipleOrderEntryModel.Settings, 0)
            {
                VisibilityMode = VisibilityMode.Expandable,
            });

            return settings;
        }
        set
        {
            base.Settings = value;
            // If the group is missing or its value is not a setting list, the model keeps its
            // current settings.
            var orderEntrySettings = SettingExtensions.GetItemByName(value, SavedOrdersSettings)?.Value as IList<SettingItem>;

            if (orderEntrySettings is not null)
                this.multipleOrderEntryModel.Settings = orderEntrySettings;

            if (this.orderEntry?.OrdersTable is not null)
                this.orderEntry.OrdersTable.Settings = value;
        }
    }

    /// <summary>
    /// Table shown in panel
    /// </summary>
    public Table Table => this.orderEntry?.OrdersTable;

    /// <summary>
    /// Indicates whether we can restrict parts of OrderParameters with arrows
    /// </summary>
    private protected override bool IsOrderParametersLinkingAllowed => false;

    /// <summary>
    /// Plugin initialization
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        this.multipleOrderEntryModel = new MultipleOrderEntryModel();
        // The same model is also given to the view model below, so the table and the form share
        // saved orders.
        this.orderEntry.SetSavedOrdersManager(this.multipleOrderEntryModel);
        this.orderEntry.NoDataGlyph = @"""Saved Orders"" are shown in this panel.\nTo see the list of created saved orders - click a ""Trading - OE"" arrow at the top right side of this orders favorites panel or click the button below to ""Open saved orders"" menu and select the ""Saved Orders"" option like at the image.\n\nYou can still click a ""Trading - OE"" arrow and get the same result.";
        this.orderEntry.OrdersTable.ContextMenuReady += this.OrdersTable_ContextMenuReady;

        this.orderEntryModel.SetSavedGroupsManager(this.multipleOrderEntryModel);
        this.orderEntryModel.Window = this.Window;
        this.orderEntryModel.ShowContextMenu = this.ShowContextMenu;
        this.orderEntryModel.PanelId = this.ID;
        // Set before the handler is subscribed on the next line, so this first assignment does not
        // trigger the class toggle here.
        this.orderEntryModel.ShowOe = true;
        this.orderEntryModel.PropertyChanged += this.OrderEntryView_PropertyChanged;
    }

    private protected override void InitInternal()
    {
        // The panel links symbol, account and order parameters, and uses the table as the linking
        // source.
        this.RegisterService<LinkingPluginService>(static s => s.AllowedScopes =
        [
            LinkingScope.Symbol,
            LinkingScope.Account,
            LinkingScope.OrderParameters,
        ]).UseTableAsSource();
    }

    private protected override void PopulateOrderEntry(PluginParameters? parameters = null)
    {
        base.PopulateOrderEntry(parameters);

        // The table is filled after the base has populated the form.
        this.orderEntry.PopulateTable();
    }

    /// <summary>
    /// Returns the connections the panel depends on
    /// </summary>
    /// <returns><see cref="ConnectionDependency"/></returns>
    public override ConnectionDependency GetConnectionStateDependency() =>
        new()
        {
            Behavior = ConnectionDependencyBehavior.AtLeastOne,
            DependentConnectionsIds = this.multipleOrderEntryModel?.SavedOrders
                                          ?.Select(x => x.Symbol?.ConnectionId)
                                          .Distinct()
                                          .ToArray() ?? [],
        };

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    public override void Dispose()
    {
        // Unsubscribed before the base call, since the base disposes the view model.
        this.orderEntryModel.PropertyChanged -= this.OrderEntryView_PropertyChanged;

        base.Dispose();

        // The shared saved orders model is disposed last, after the view and view model that hold
        // it.
        this.multipleOrderEntryModel?.Dispose();
    }

    /// <summary>
    /// Raised when panel is resized/moved etc.
    /// </summary>
    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();

        if (this.orderEntry?.OrdersTable is not null)
        {
            // With the form shown, 324 is added to the non-client margin together with 50; with it
            // hidden, only 50 is added.
            int oeWidth = this.orderEntryModel.ShowOe ? OrderEntryWidth : 0;
            this.orderEntry.OrdersTable.Layout.Margin = this.NonClientMargin.Add(oeWidth, 0, 0, 50);
        }
    }

    /// <summary>
    /// This method is called when the main plugin is active in the layout or any of its child plugins and a key is pressed on the keyboard
    /// </summary>
    /// <param name="ev">Native key event args</param>
    public override void OnKeyDown(NativeKeyEventArgs ev)
    {
        // The table handles the key before the base panel does.
        this.orderEntry.OrdersTable.ProcessKeyDown(ev);
        base.OnKeyDown(ev);
    }

    private void OrderEntryView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MultipleOrderEntryViewModel.ShowOe))
        {
            this.Window?.Invoke(() =>
            {
                // The class is added when the form is hidden and removed when it is shown, then
                // the layout is rerun so the table margin follows.
                this.Window?.Browser?.UpdateHtml(NoOrderEntryHtmlClass, this.orderEntryModel.ShowOe ? HtmlAction.RemoveClass : HtmlAction.AddClass, OrderEntryBodyHtmlClass);
                this.OnLayoutUpdated();
            });
        }
    }

    private void OrdersTable_ContextMenuReady(NativeContextMenu e)
    {
        this.ShowContextMenu(e);
    }

    /// <summary>
    /// Only the first selected row counts; null when nothing is selected or the row has no saved
    /// order.
    /// </summary>
    private protected override OrderEntryLinkingArgument? GetLinkingArgument() =>
        this.orderEntry?.OrdersTable?.SelectedItems?.FirstOrDefault() is SavedOrderItem { SavedOrder: not null } item
            ? new OrderEntryLinkingArgument()
            {
                OrderType = item.SavedOrder.OrderType,
                OrderParameters = item.SavedOrder.AdditionalParameters,
            }
            : null;
}
