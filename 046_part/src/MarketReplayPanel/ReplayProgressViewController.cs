/*
 * Displays a running market replay and how far it has progressed. Populating writes the replay's
 * start and end times into the bound HTML, converted from UTC to the selected time zone and
 * formatted, then builds one child controller per symbol item that has a symbol. Callers invoke
 * UpdateProgress to read the model's latest progress message, show its last quote time, and set
 * the progress bar. OnInitialize creates the progress bar, so it must run before OnPopulate or
 * UpdateProgress.
 */
namespace MarketReplayPanel {

    using System;
    using System.Collections.Generic;
    using EmulatorBasedHelper.CustomMessages;
    using SimulationEnvironmentControls.Models;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using Localization;

    internal sealed class ReplayProgressViewController(IHtmlBindable htmlBindable, MarketReplayGroupState replayModel) : ViewController(htmlBindable, StringTable.쒗()) {

        #region Fields
        private ProgressBarViewController progressBar;
        private readonly MarketReplayGroupState model = replayModel;
        private readonly IList<ViewController> symbolControllers = [];
        #endregion

        #region Life Cycle

        protected override void OnInitialize() {
            base.OnInitialize();

            progressBar = new ProgressBarViewController(BindedObject, StringTable.쒳());
            progressBar.Initialize();
        }

        protected override void OnPopulate() {
            base.OnPopulate();

            ((ViewController)progressBar).Populate();

            DateTime time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(model.From);
            BindedObject.UpdateHtml(StringTable.쒴(), HtmlAction.Add, Core.Instance.TimeUtils.GetFormatedDateTime(time));

            time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(model.To);
            BindedObject.UpdateHtml(StringTable.쒸(), HtmlAction.Add, Core.Instance.TimeUtils.GetFormatedDateTime(time));

            PopulateSymbolItems();
        }
        #endregion

        #region Event Handling

        public void UpdateProgress() {
            CustomMessageEmulatorProgress progress = model.CurrentProgressValue;

            // With no progress message yet, the displayed time and bar keep their previous state.
            if (progress is null) {
                return;
            }

            DateTime time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(progress.LastQuoteTime);
            BindedObject.UpdateHtml(StringTable.쒋(), HtmlAction.Add, Core.Instance.TimeUtils.GetFormatedDateTime(time));

            // Elapsed ticks divided by total ticks gives the fraction of the range already
            // replayed; for example, From 10:00, To 12:00 and a last quote at 10:30 give 30/120 =
            // 0.25.
            float progressPercent = (progress.LastQuoteTime - model.From).Ticks * 1f / (model.To - model.From).Ticks;
            progressBar.ProgressPrecent = progressPercent;
        }

        private void PopulateSymbolItems() {
            // Earlier rows are disposed and the list emptied first, so repopulating does not leave
            // duplicate controllers.
            ClearSymbolItems();

            BindedObject.UpdateHtml(StringTable.쒆(), HtmlAction.Add, StringTable.쒢());

            foreach (SymbolItem symbol in model.SymbolItems) {

                // Items whose symbol is still unset get no row.
                if (symbol.Symbol is null) {
                    continue;
                }

                ReplaySymbolItemViewController vc = new(BindedObject, symbol as SymboltemMarketReplay, model);
                vc.Initialize();
                ((ViewController)vc).Populate();

                // Kept so that ClearSymbolItems can dispose the row on the next rebuild.
                symbolControllers.Add(vc);
            }
        }

        private void ClearSymbolItems() {
            foreach (ViewController vc in symbolControllers) {
                vc.Dispose();
            }

            symbolControllers.Clear();
        }
        #endregion
    }
}
