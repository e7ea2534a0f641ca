/*
 * Edits the replay's settings: the From and To range, an optional separate quote-generation start
 * enabled by a checkbox, and a list of symbol rows. User edits go from each control's ValueChanged
 * handler into the model, with times converted from the selected time zone to UTC. Model events
 * come back the other way: SymbolItemsChanged rebuilds the symbol rows, and SettingsChanged
 * redraws the date controls unless this controller is itself writing a date. Initialize must run
 * before Populate or Localize, and Dispose drops the model subscriptions.
 */
namespace MarketReplayPanel {

    using System;
    using System.Collections.Generic;
    using SimulationEnvironmentControls.Models;
    using SimulationEnvironmentControls.ViewControllers;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;
    using Localization;

    internal sealed class ReplaySettingsViewController(IHtmlBindable htmlBindable, MarketReplayGroupState replayModel) : ViewController(htmlBindable, StringTable.쒲()),
                                                                ILocalizable {
        #region Constants

        private const string SymbolsWrapperId = "symbols_wrapper";
        #endregion

        #region Fields
        private DateTimeViewController fromDateTime;
        private DateTimeViewController toDateTime;
        private CheckBoxViewController separateQuoteStartCheckBox;
        private DateTimeViewController quoteGenerationStartDateTime;
        private ButtonViewController settingsButton;
        private readonly IList<SymbolItemViewController> symbolItemControllers = [];
        private ButtonViewController actionButton;

        private readonly MarketReplayGroupState model = replayModel;
        /// <summary>
        /// True only while a date handler is writing to the model, so that a SettingsChanged raised
        /// by that write does not rewrite the pickers in the middle of the user's own edit.
        /// </summary>
        private bool isUpdatingModel;
        #endregion

        #region Life Cycle

        public void Localize() {
            // Relies on the checkbox created in OnInitialize.
            separateQuoteStartCheckBox.Label = loc._(StringTable.쒟(), null, StringTable.쒫());
        }

        protected override void OnInitialize() {
            base.OnInitialize();

            // Both model callbacks are subscribed here and released in Dispose.
            model.SymbolItemsChanged += OnSymbolItemsChanged;
            model.SettingsChanged += OnModelChanged;

            // Each control is created, initialized and wired here but filled only later in
            // PopulateDates.
            fromDateTime = new DateTimeViewController(BindedObject, StringTable.쓳());
            fromDateTime.Initialize();
            fromDateTime.ValueChanged += OnFromChanged;

            toDateTime = new DateTimeViewController(BindedObject, StringTable.쒑());
            toDateTime.Initialize();
            toDateTime.ValueChanged += OnToChanged;

            separateQuoteStartCheckBox = new CheckBoxViewController(BindedObject, StringTable.쓌());
            separateQuoteStartCheckBox.Initialize();
            separateQuoteStartCheckBox.ValueChanged += OnSeparateQuoteStartChanged;

            quoteGenerationStartDateTime = new DateTimeViewController(BindedObject, StringTable.쓑());
            quoteGenerationStartDateTime.Initialize();
            quoteGenerationStartDateTime.ValueChanged += OnQuoteGenerationStartChanged;

            settingsButton = new ButtonViewController(BindedObject, StringTable.쒐());
            settingsButton.Initialize();
            settingsButton.Click += OnSettingsButtonClick;

            actionButton = new ButtonViewController(BindedObject, StringTable.쓷());
            actionButton.Initialize();
            actionButton.Click += OnActionButtonClick;
        }

        protected override void OnPopulate() {
            base.OnPopulate();

            PopulateDates();
            PopulateSymbolItems();

            ((ViewController)actionButton).Populate();
        }

        /// <summary>
        /// Unsubscribing stops the model from calling back into this controller after disposal.
        /// </summary>
        public override void Dispose() {
            model.SymbolItemsChanged -= OnSymbolItemsChanged;
            model.SettingsChanged -= OnModelChanged;

            base.Dispose();
        }

        private void PopulateDates() {
            ((ViewController)fromDateTime).Populate();
            fromDateTime.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(model.From);

            ((ViewController)toDateTime).Populate();
            toDateTime.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(model.To);

            ((ViewController)separateQuoteStartCheckBox).Populate();
            separateQuoteStartCheckBox.Checked = model.UseSepareteQuoteGenerationStartDateTime;

            ((ViewController)quoteGenerationStartDateTime).Populate();
            ((ViewController)quoteGenerationStartDateTime).Enabled = model.UseSepareteQuoteGenerationStartDateTime;
            // The model's value is shown even while the picker is disabled.
            quoteGenerationStartDateTime.SelectedDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(model.QuoteGenerationStartDateTime);
        }

        private void PopulateSymbolItems() {
            // Old rows are detached and disposed first, so a rebuild leaves neither duplicate rows
            // nor stale handlers.
            ClearSymbolItems();

            BindedObject.UpdateHtml(StringTable.쓵(), HtmlAction.Add, StringTable.쒢());

            foreach (SymbolItem symbolItem in model.SymbolItems) {
                // Each row renders into the container that was written to just before the loop.
                SymbolItemViewController symbolItemVc = new(BindedObject, StringTable.쓵(), symbolItem as SymboltemMarketReplay);
                symbolItemVc.Initialize();
                symbolItemVc.RemoveSymbolItem += OnRemoveSymbolItem;
                symbolItemVc.RequestSettingsForSymbolItem += OnRequestSettingsForSymbolItem;
                ((ViewController)symbolItemVc).Populate();

                symbolItemControllers.Add(symbolItemVc);
            }
        }

        private void ClearSymbolItems() {
            foreach (SymbolItemViewController vc in symbolItemControllers) {
                // Handlers are removed before disposal so that a disposed row no longer points
                // back to this controller.
                vc.RemoveSymbolItem -= OnRemoveSymbolItem;
                vc.RequestSettingsForSymbolItem -= OnRequestSettingsForSymbolItem;
                vc.Dispose();
            }

            symbolItemControllers.Clear();
        }

        private void OnSymbolItemsChanged() {
            PopulateSymbolItems();
        }

        private void OnModelChanged() {
            // Skips the redraw when the change came from this controller's own date handler.
            if (!isUpdatingModel) {
                PopulateDates();
            }
        }
        #endregion

        #region Event Handling

        private void OnFromChanged(ViewController vc) {
            try {
                isUpdatingModel = true;
                // Assumes the picker holds a date, because a null SelectedDate makes Value throw.
                // The finally block clears the flag even if the conversion or the setter throws.
                model.From = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(fromDateTime.SelectedDate!.Value);
            }
            finally {
                isUpdatingModel = false;
            }
        }

        private void OnToChanged(ViewController vc) {
            try {
                isUpdatingModel = true;
                model.To = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(toDateTime.SelectedDate!.Value);
            }
            finally {
                isUpdatingModel = false;
            }
        }

        private void OnSeparateQuoteStartChanged(ViewController vc) {
            // Not guarded by isUpdatingModel, so if the model raises SettingsChanged here, every
            // date control is repopulated.
            model.UseSepareteQuoteGenerationStartDateTime = separateQuoteStartCheckBox.Checked;
            ((ViewController)quoteGenerationStartDateTime).Enabled = model.UseSepareteQuoteGenerationStartDateTime;
        }

        private void OnQuoteGenerationStartChanged(ViewController vc) {
            try {
                isUpdatingModel = true;
                model.QuoteGenerationStartDateTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(quoteGenerationStartDateTime.SelectedDate!.Value);
            }
            finally {
                isUpdatingModel = false;
            }
        }

        private void OnSettingsButtonClick(object sender, EventArgs e) {
            OpenSettings();
        }

        /// <summary>
        /// Asks the application to open a plugin, passing this element's id as the marker and the
        /// model plus an optional payload. The settings button passes no payload, while a symbol
        /// row passes one that names its symbol.
        /// </summary>
        private void OpenSettings(string payload = null) {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                Name = StringTable.쓡(),
                Marker = base.ElementId,
                Parameters = new PluginParameters(StringTable.쓒(), model)
                .Add(StringTable.쓹(), StringTable.쓪())
                .Add(StringTable.쓘(), payload)
            });
        }

        private void OnRemoveSymbolItem(SymbolItem symbol) {
            // Rows are rebuilt only if the model raises SymbolItemsChanged, not here.
            model.RemoveSymbol(symbol);
        }

        private void OnRequestSettingsForSymbolItem(SymbolItem symbol) {
            // Joins the symbol name and its connection's name with string-table separators, for
            // example symbol ABC on connection Conn1 gives ABC, separator, Conn1, suffix. If the
            // lookup yields null, the connection part becomes empty.
            string payload = symbol.Symbol.Name + StringTable.쓜() + Core.Instance.Connections[symbol.Symbol.ConnectionId]?.Name + StringTable.쒻();
            OpenSettings(payload);
        }

        private void OnActionButtonClick(object sender, EventArgs e) {
            // The row for the new symbol appears through SymbolItemsChanged, not by direct
            // rebuilding here.
            model.AddSymbol();
        }
        #endregion
    }
}
