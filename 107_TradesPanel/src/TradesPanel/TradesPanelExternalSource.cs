/*
 * Shows a fixed list of trades that the caller passes in the plugin parameters, reusing the
 * TradesPanel table with its toolbar hidden. Populate picks the list out of the arguments and
 * fills the table at once. PopulateTable takes the list and clears the field, so a later call
 * without a new list only empties the table.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradesPanel
{
    public sealed class TradesPanelExternalSource : TradesPanel
    {
        /// <summary>
        /// Holds a list passed to Populate until PopulateTable takes it.
        /// </summary>
        private IList<Trade> trades;

        protected override ToolBarRenderer TopToolBar => null;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = SourceCode.Constants.Names.PluginName,
                Title = loc.key(SourceCode.Constants.Keys.Name),
                HelpURL = SourceCode.Constants.Other.PluginHelpLink,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.DesktopWithDotNetInteractions
                }
            };
        }

        public override void Initialize()
        {
            base.Initialize();

            // Both the renderer and the ShowToolBar flag are turned off, matching the null
            // TopToolBar above.
            this.toolBarRenderer.Visible = false;
            ShowToolBar = false;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            if (args is not null)
            {
                // Only a value of type IList<Trade> under this parameter name is accepted;
                // anything else leaves the table as the base Populate left it.
                if (args.GetParam(SourceCode.Constants.Names.TradesParamName) is IList<Trade> trades)
                {
                    this.trades = trades;
                    PopulateTable(false);
                }
            }
        }

        protected override void PopulateTable(bool forceReload)
        {
            try
            {
                if (this.trades is null)
                {
                    table.ClearAll();
                    return;
                }

                // Group state is saved before clearing so that Regroup can restore it after the
                // rows are rebuilt. Drawing stays suspended while rows are added one by one.
                table.SaveGroupsState();
                table.SuspendDrawing = true;
                table.ClearAll();

                var trades = this.trades;
                // The field is cleared before the rows are added, so each list is shown only once.
                this.trades = null;

                trades = CheckTradesAmount(trades);

                foreach (var trade in trades)
                {
                    // Each trade goes through the same handler the panel uses for a newly added
                    // trade.
                    Instance_TradeAdded(trade);
                }
                table.Regroup();
                table.SuspendDrawing = false;
                table.Resort();
            }
            catch (Exception ex)
            {
                // Any error is logged rather than rethrown, so a failing list leaves the panel
                // open.
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
