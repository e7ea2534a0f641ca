/*
 * Binds the backtest/optimize panel's date pickers, quote-generation checkbox, symbol rows and
 * buttons to one BacktestingEnvironment. OnInitialize creates each child controller on the shared
 * BindedObject and wires its event. OnPopulate then copies the environment's values into those
 * controllers, converting stored UTC times to the user's selected time zone, and rebuilds the
 * symbol rows. The handlers write edits back, converting dates to UTC again. The Run button and a
 * row's settings request both open the optimize plugin with the environment as its view; they
 * differ only in the file name they pass.
 */
using System;
using System.Collections.Generic;
using SimulationEnvironmentControls.Models;
using SimulationEnvironmentControls.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a View Controller that manages the BacktestOptimizePanel's HTML panel.
/// This class is responsible for handling UI interactions and managing the state 
/// of the BacktestOptimizePanel settings for the plugin.
/// </summary>
internal sealed class BacktestOptimizePanelViewController : CollapsableViewController
{
    #region Fields

    /// <summary>
    /// Model that every handler reads from and writes to; the panel holds no copy of its values.
    /// </summary>
    private readonly BacktestingEnvironment _view;

    /// <summary>
    /// Live symbol-row controllers, kept so they can be unsubscribed and disposed before the rows
    /// are rebuilt.
    /// </summary>
    private readonly IList<SymbolItemViewController> _symbolItems;

    private DateTimeViewController m_fromViewController;

    private DateTimeViewController m_toViewController;

    private CheckBoxViewController m_separareteStartDateTimeQuotesCheckBox;

    private DateTimeViewController m_separareteStartDateTimeQuotesViewController;

    private ButtonViewController m_runButton;

    private ButtonViewController m_addSymbolButton;

    #endregion

    public BacktestOptimizePanelViewController(IHtmlBindable target, BacktestingEnvironment view)
        : base(target, LocalHtml.BacktestOptimizePanel)
    {
        _view = view;
        // The collection expression creates an empty list for the IList field.
        _symbolItems = [];
    }

    public void UpdateHtmlMessageContent()
    {
        // Relies on OnInitialize having run first, because the checkbox controller is only created
        // there.
        m_separareteStartDateTimeQuotesCheckBox.Label = loc._(Strings.DateFromFilterDateTimeFrom, null, Strings.LocalizationGroup);
    }

    #region inharitance

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // Each child controller is bound to the same BindedObject and located by its element id;
        // Initialize must come before the event subscription and the later Populate.
        m_fromViewController = new(BindedObject, Strings.DateFromFilterDateTimeFromElementId);
        m_fromViewController.Initialize();
        m_fromViewController.ValueChanged += OnFromDateViewControllerValueChanged;

        m_toViewController = new(BindedObject, Strings.DateFromFilterDateTimeToElementId);
        m_toViewController.Initialize();
        m_toViewController.ValueChanged += OnToDateViewControllerValueChanged;

        m_separareteStartDateTimeQuotesCheckBox = new(BindedObject, Strings.UseSeparateQuoteGenerationCheckBoxElementId);
        m_separareteStartDateTimeQuotesCheckBox.Initialize();
        m_separareteStartDateTimeQuotesCheckBox.ValueChanged += OnUseSeparateQuoteGenerationCheckBoxValueChanged;

        m_separareteStartDateTimeQuotesViewController = new(BindedObject, Strings.UseQuoteGenerationStartDateTime);
        m_separareteStartDateTimeQuotesViewController.Initialize();
        m_separareteStartDateTimeQuotesViewController.ValueChanged += OnSeparateQuotesViewControllerValueChanged;

        m_runButton = new(BindedObject, Strings.RunButtonElementId);
        m_runButton.Initialize();
        m_runButton.Click += OnRunButtonClick;

        m_addSymbolButton = new(BindedObject, Strings.AddSymbolButtonElementId);
        m_addSymbolButton.Initialize();
        m_addSymbolButton.Click += OnAddSymbolButtonClick;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        m_fromViewController.Populate();
        // The environment stores UTC, so each picker is shown in the selected time zone; the
        // ValueChanged handlers convert back to UTC.
        m_fromViewController.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_view.From);

        m_toViewController.Populate();
        m_toViewController.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_view.To);

        m_separareteStartDateTimeQuotesCheckBox.Populate();
        m_separareteStartDateTimeQuotesCheckBox.Checked = _view.UseSepareteQuoteGenerationStartDateTime;

        m_separareteStartDateTimeQuotesViewController.Populate();
        // The separate start-time picker is enabled only while the checkbox is on; the checkbox
        // handler keeps the two in step afterwards.
        m_separareteStartDateTimeQuotesViewController.Enabled = _view.UseSepareteQuoteGenerationStartDateTime;
        m_separareteStartDateTimeQuotesViewController.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_view.QuoteGenerationStartDateTime);

        // Symbol rows are rebuilt from the model on every populate, so rows never accumulate
        // across repeated populates.
        PopulateSymbolIViewControllers();
        m_addSymbolButton.Populate();
    }

    #endregion

    #region private methods

    private void PopulateSymbolIViewControllers()
    {
        // Old rows are disposed and their handlers removed first, so stale controllers can no
        // longer call back into this panel.
        DisposeSymbolIViewControllers();

        // Empties the HTML container before new rows are rendered into it.
        BindedObject.UpdateHtml(LocalHtml.MarketReplaySymbolItem, HtmlAction.Empty, Strings.SymbolItemsEmptyContent);
        foreach (var args in _view.SymbolItems)
        {
            // The as cast yields null for any item that is not a SymboltemMarketReplay.
            OnSymbolItemsCollectionViewAddItem(args as SymboltemMarketReplay);
        }
    }

    private void DisposeSymbolIViewControllers()
    {
        foreach (var item in _symbolItems)
        {
            item.RemoveSymbolItem -= OnRemoveSymbolItem;
            item.RequestSettingsForSymbolItem -= OnSettingsSymbolItem;
            item.Dispose();
        }
        _symbolItems.Clear();
    }

    /// <summary>
    /// Creates one row controller, then initializes it, subscribes to it and populates it in that
    /// order. It tracks the row in _symbolItems and returns it.
    /// </summary>
    private SymbolItemViewController OnSymbolItemsCollectionViewAddItem(SymboltemMarketReplay arg)
    {
        SymbolItemViewController result = new(BindedObject, LocalHtml.MarketReplaySymbolItem, arg);
        result.Initialize();
        result.RemoveSymbolItem += OnRemoveSymbolItem;
        result.RequestSettingsForSymbolItem += OnSettingsSymbolItem;
        result.Populate();

        _symbolItems.Add(result);
        return result;
    }

    /// <summary>
    /// SelectedDate!.Value requires a date to be set; reading Value on an empty nullable throws
    /// InvalidOperationException.
    /// </summary>
    private void OnFromDateViewControllerValueChanged(ViewController sender) => _view.From = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(m_fromViewController.SelectedDate!.Value);

    private void OnToDateViewControllerValueChanged(ViewController sender) => _view.To = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(m_toViewController.SelectedDate!.Value);

    private void OnUseSeparateQuoteGenerationCheckBoxValueChanged(ViewController sender)
    {
        _view.UseSepareteQuoteGenerationStartDateTime = m_separareteStartDateTimeQuotesCheckBox.Checked;
        m_separareteStartDateTimeQuotesViewController.Enabled = _view.UseSepareteQuoteGenerationStartDateTime;
    }

    private void OnSeparateQuotesViewControllerValueChanged(ViewController sender) => _view.QuoteGenerationStartDateTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(m_separareteStartDateTimeQuotesViewController.SelectedDate!.Value);

    private void OnRunButtonClick(object? sender, EventArgs e) => OpenReport(filename: null);

    /// <summary>
    /// The command carries the environment as the view, forces optimize mode and passes the file
    /// name. Marker is this panel's ElementId.
    /// </summary>
    private void OpenReport(string filename = null)
    {
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
        {
            Name = Strings.BacktestOptimizeTitle,
            Marker = ElementId,
            Parameters = new PluginParameters(Strings.BackTestOptimizeView, _view)
                .Add(Strings.BackTestOptimizeMode, Strings.BackTestOptimizeModeOptimize)
                .Add(Strings.BackTestOptimizeFilename, filename)
        });
    }

    private void OnRemoveSymbolItem(SymbolItem item)
    {
        _view.RemoveSymbol(item);
        // After a removal the whole list is rebuilt from the model rather than only the one row
        // being dropped.
        PopulateSymbolIViewControllers();
    }

    /// <summary>
    /// The file name is built from the symbol name and the connection name. If the connection
    /// lookup gives null, that part is empty, e.g. "ABC :  .html".
    /// </summary>
    private void OnSettingsSymbolItem(SymbolItem item) => OpenReport($"{item.Symbol.Name} : {Core.Instance.Connections[item.Symbol.ConnectionId]?.Name} .html");

    private void OnAddSymbolButtonClick(object? sender, EventArgs e)
    {
        // The model creates and stores the new symbol; only one row is appended, with no full
        // rebuild.
        SymbolItem symboldItem = _view.AddSymbol();
        OnSymbolItemsCollectionViewAddItem(symboldItem as SymboltemMarketReplay);
    }

    #endregion
}
