/*
 * Builds the copy-trading symbol-mapping panel by wrapping HTML elements in label, button and
 * table view controllers and binding them to a view model. The constructor creates and populates
 * every controller. Populate then gives the table its column and headers for a given symbols
 * mapper. BindContext ties button states, visibility, commands and table rows to view-model
 * properties before handing off to the base binding. Localize sets the static texts, and Dispose
 * releases controllers before the base view.
 */
using System.Collections.ObjectModel;
using LocalCopyTradingPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping.Table;

namespace LocalCopyTradingPanel.Views;

public class LocalCopySymbolsMappingView : BindableView, ILocalizable
{
    /// <summary>
    /// Bound under the name "isNotFoundVisible", so it can be driven from the binding context as
    /// well as from code.
    /// </summary>
    [Bindable("isNotFoundVisible")]
    private bool IsNoFoundBlockVisible
    {
        get => _isNoFoundBlockVisible;
        set
        {
            // SetValue returns false when the value is unchanged, so the HTML is only touched on a
            // real change.
            if (!SetValue(ref _isNoFoundBlockVisible, value, null, BindingProperties.IsNoFoundBlockVisible))
                return;

            // Shows or hides the no-items block directly in the browser, which is why the view
            // keeps its own browser reference.
            _browser.UpdateHtml(Elements.NoFoundBlock, value ? HtmlAction.Show : HtmlAction.Hide);
        }
    }

    /// <summary>
    /// Every controller is built the same way, wrapping one element, then calling Initialize and
    /// then Populate, so each is ready before BindContext attaches bindings to it.
    /// </summary>
    public LocalCopySymbolsMappingView(IHtmlBindable browser)
    {
        _browser = browser;

        TitleLabelViewController = new LabelViewController(browser, Elements.TitleLabel);
        TitleLabelViewController.Initialize();
        TitleLabelViewController.Populate();

        NoFoundMessageLabelViewController = new LabelViewController(browser, Elements.NoFoundMessageLabel);
        NoFoundMessageLabelViewController.Initialize();
        NoFoundMessageLabelViewController.Populate();

        RemoveFoundItemsButtonViewController = new ButtonViewController(browser, Elements.RemoveFoundItemsButton);
        RemoveFoundItemsButtonViewController.Initialize();
        RemoveFoundItemsButtonViewController.Populate();

        ExtendFoundItemsButtonViewController = new ButtonViewController(browser, Elements.ExtendFoundItemsButton);
        ExtendFoundItemsButtonViewController.Initialize();
        ExtendFoundItemsButtonViewController.Populate();

        CollapseFoundItemsButtonViewController = new ButtonViewController(browser, Elements.CollapseFoundItemsButton);
        CollapseFoundItemsButtonViewController.Initialize();
        CollapseFoundItemsButtonViewController.Populate();

        // VisibilityElementId is set to the label's own element, so visibility changes from the
        // binding act on that element.
        PercentSpecifiedLabelViewController = new LabelViewController(_browser, Elements.PercentSpecifiedLabel)
        {
            VisibilityElementId = Elements.PercentSpecifiedLabel
        };
        PercentSpecifiedLabelViewController.Initialize();
        PercentSpecifiedLabelViewController.Populate();

        CopyExactSymbolLabelViewController = new ButtonViewController(_browser, Elements.CopyExactSymbolButton);
        CopyExactSymbolLabelViewController.Initialize();
        CopyExactSymbolLabelViewController.Populate();

        ResetSymbolMappingButtonViewController = new ButtonViewController(browser, Elements.ResetSymbolMappingButton);
        ResetSymbolMappingButtonViewController.Initialize();
        ResetSymbolMappingButtonViewController.Populate();

        SymbolsMappingTableViewController = new TableViewController(browser, Elements.SymbolsMappingTable, new SymbolsMappingTableCellDataProvider());
        SymbolsMappingTableViewController.Initialize();
        SymbolsMappingTableViewController.Populate();

        // The backing field starts false, so assigning true here goes through SetValue and issues
        // an explicit Show for the block.
        IsNoFoundBlockVisible = true;
    }

    /// <summary>
    /// Each call adds a column and two headers to the table; both headers share the same mapper and
    /// differ only in IsParent.
    /// </summary>
    public void Populate(ICopyTradingSymbolsMapper symbolsMapper)
    {

        SymbolsMappingTableViewController.AddColumn();

        // The parent header (IsParent true) goes in first, ahead of the non-parent header built
        // below.
        var headerData = new SymbolsMappingHeaderDataObject
        {
            IsParent = true,
            CopyTradingSymbolsMapper = symbolsMapper
        };

        SymbolsMappingTableViewController.AddHeader(headerData);

        var collapsedHeaderData = new SymbolsMappingHeaderDataObject
        {
            IsParent = false,
            CopyTradingSymbolsMapper = symbolsMapper
        };

        SymbolsMappingTableViewController.AddHeader(collapsedHeaderData);
    }

    protected override void BindContext()
    {
        // Remove Found is enabled only while the view model reports HasData.
        Bind(RemoveFoundItemsButtonViewController, ButtonProperties.IsEnabled, SymbolMapViewModelBindProperties.HasData).ApplyValue();

        // The negating converter hides Extend Found while IsLoading is true and shows it when
        // loading ends; Collapse Found below uses the same rule.
        Bind(ExtendFoundItemsButtonViewController, BindProperties.IsVisible, BindProperties.IsLoading).WithConvertor(new ValueConverter<bool>(x => !x)).ApplyValue();
        Bind(ExtendFoundItemsButtonViewController, ButtonProperties.IsEnabled, SymbolMapViewModelBindProperties.HasData).ApplyValue();

        Bind(CollapseFoundItemsButtonViewController, BindProperties.IsVisible, BindProperties.IsLoading).WithConvertor(new ValueConverter<bool>(x => !x)).ApplyValue();
        // Collapse Found is enabled by HasExtendedItems, not HasData, so it stays disabled until
        // something has been extended.
        Bind(CollapseFoundItemsButtonViewController, ButtonProperties.IsEnabled, SymbolMapViewModelBindProperties.HasExtendedItems).ApplyValue();

        // The mismatch text drives both visibility and content: a non-empty string shows the label
        // with that text. For example, an empty string hides the label.
        Bind(PercentSpecifiedLabelViewController, BindProperties.IsVisible, SymbolMapViewModelBindProperties.SymbolMapperMismatch).WithConvertor(new ValueConverter<string>(x => !string.IsNullOrEmpty(x))).ApplyValue();
        Bind(PercentSpecifiedLabelViewController, LabelProperties.Text, SymbolMapViewModelBindProperties.SymbolMapperMismatch).ApplyValue();

        // Uses the opposite test to the label above, so with a non-empty mismatch the copy button
        // is hidden, and with an empty one the button shows and the label hides.
        Bind(CopyExactSymbolLabelViewController, BindProperties.IsVisible, SymbolMapViewModelBindProperties.SymbolMapperMismatch).WithConvertor(new ValueConverter<string>(x => string.IsNullOrEmpty(x))).ApplyValue();
        Bind(CopyExactSymbolLabelViewController, ButtonProperties.IsEnabled, SymbolMapViewModelBindProperties.CanCopyExactSymbol).ApplyValue();

        Bind(ResetSymbolMappingButtonViewController, ButtonProperties.IsEnabled, SymbolMapViewModelBindProperties.HasCustomizations).ApplyValue();

        // The buttons run the view model's commands: copy exact symbol adds a map of the lead's next symbol to the same
        // symbol, remove found clears the maps, extend found saves them to the bot, reset drops the changes.
        Bind(CopyExactSymbolLabelViewController, nameof(ButtonViewController.Command), "addCommand").ApplyValue();
        Bind(RemoveFoundItemsButtonViewController, nameof(ButtonViewController.Command), "clearAllCommand").ApplyValue();
        Bind(ExtendFoundItemsButtonViewController, nameof(ButtonViewController.Command), "saveCommand").ApplyValue();
        Bind(ResetSymbolMappingButtonViewController, nameof(ButtonViewController.Command), "cancelCommand").ApplyValue();

        // Binds the view's own IsLoading, which the two visibility bindings above read.
        Bind(BindProperties.IsLoading).ApplyValue();

        // Rows arrive as SymbolMapModel items and are rewrapped as table data objects. A null
        // collection stays null, and WithItemsFactory casts items one at a time as they are
        // supplied to the table.
        Bind(SymbolsMappingTableViewController, TableProperties.Items, TableProperties.Rows).WithConvertor(new ValueConverter<ObservableCollection<SymbolMapModel>>(x => x == null ? null : new ObservableCollection<ITableDataObject>(x))).WithItemsFactory(x => x as ITableDataObject).ApplyValue();
        // Collapsed rows of SymbolMapChildModel feed the table's child items in the same way as
        // the main rows.
        Bind(SymbolsMappingTableViewController, TableProperties.ChildItems, TableProperties.CollapsedRows).WithConvertor(new ValueConverter<ObservableCollection<SymbolMapChildModel>>(x => x == null ? null : new ObservableCollection<ITableDataObject>(x))).WithItemsFactory(x => x as ITableDataObject).ApplyValue();

        // The base binding runs only after all of this view's bindings have been registered.
        base.BindContext();
    }

    /// <summary>
    /// All texts use the same localization context. The percent label has no entry because its text
    /// comes from the mismatch binding.
    /// </summary>
    public void Localize()
    {
        TitleLabelViewController.Text = loc._("Add Symbol Details", null, "Views.LocalCopySymbolsMappingView");
        NoFoundMessageLabelViewController.Text = loc._("There are no items found", null, "Views.LocalCopySymbolsMappingView");
        RemoveFoundItemsButtonViewController.Text = loc._("Remove Found", null, "Views.LocalCopySymbolsMappingView");
        ExtendFoundItemsButtonViewController.Text = loc._("Extend Found", null, "Views.LocalCopySymbolsMappingView");
        CollapseFoundItemsButtonViewController.Text = loc._("Collapse Found", null, "Views.LocalCopySymbolsMappingView");
        CopyExactSymbolLabelViewController.Text = loc._("Copy Exact Name", null, "Views.LocalCopySymbolsMappingView");
        ResetSymbolMappingButtonViewController.Text = loc._("Reset Customizations", null, "Views.LocalCopySymbolsMappingView");
    }

    /// <summary>
    /// Releases the controllers listed here, then the base view.
    /// </summary>
    public override void Dispose()
    {
        ExtendFoundItemsButtonViewController.Dispose();
        CollapseFoundItemsButtonViewController.Dispose();
        PercentSpecifiedLabelViewController.Dispose();
        CopyExactSymbolLabelViewController.Dispose();
        ResetSymbolMappingButtonViewController.Dispose();
        SymbolsMappingTableViewController.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Backing field for IsNoFoundBlockVisible; it changes only through the property setter.
    /// </summary>
    private bool _isNoFoundBlockVisible;
    private readonly LabelViewController TitleLabelViewController;
    private readonly LabelViewController NoFoundMessageLabelViewController;
    private readonly ButtonViewController RemoveFoundItemsButtonViewController;
    private readonly ButtonViewController ExtendFoundItemsButtonViewController;
    private readonly ButtonViewController CollapseFoundItemsButtonViewController;
    private readonly LabelViewController PercentSpecifiedLabelViewController;
    private readonly ButtonViewController CopyExactSymbolLabelViewController;
    private readonly ButtonViewController ResetSymbolMappingButtonViewController;
    private readonly TableViewController SymbolsMappingTableViewController;
    /// <summary>
    /// Kept so the property setter can update the no-items block outside the controllers.
    /// </summary>
    private readonly IHtmlBindable _browser;
}
