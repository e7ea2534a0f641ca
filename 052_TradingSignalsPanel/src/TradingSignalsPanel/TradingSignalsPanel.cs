/*
 * Hosts a table panel of trading signals. Initialize creates a SettingView as the binding context
 * and a SignalWidgetView over the plugin's table. Populate then asks that context to update its
 * signals, and Dispose releases the context, the view and the base plugin in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Timers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using static TradingPlatform.PresentationLayer.Plugins.TablePlugin;

namespace TradingSignalsPanel
{
    /// <summary>
    /// Plugin implementation.
    /// </summary>
    public class TradingSignalsPanel : TablePlugin
    {
        private SettingView app;
        private SignalWidgetView tableView;
        /// <summary>
        /// One static instance shared by every panel; it compares lists of signals using
        /// UniqueIdEqualityComparer for the elements.
        /// </summary>
        internal static readonly ListEqualityComparer<TradingSignal> SignalsComparer = new ListEqualityComparer<TradingSignal>(new UniqueIdEqualityComparer());

        /// <summary>
        /// Metadata the platform reads for this panel; the custom property declares support for
        /// custom row backgrounds.
        /// </summary>
        public static PluginInfo GetInfo() => new PluginInfo()
        {
            Name = "TradingSignalsPanel",
            Group = PluginGroup.Other,
            Title = loc.key("title"),
            ShortName = "TSP",
            SortIndex = 100,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                BrowserUsageType = BrowserUsageType.FullContent,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen,
            },
            CustomProperties = new Dictionary<string, object>()
            {
                { "CustomRowBackgroundSupported", true },
            },
        };

        /// <summary>
        /// Three by two platform grid units, so the default size follows UnitSize.
        /// </summary>
        public override Size DefaultSize => new Size(this.UnitSize.Width * 3, this.UnitSize.Height * 2);
        /// <summary>
        /// Yields a new TradingSignalItemRow on each read as the table's row type.
        /// </summary>
        protected override TableItem AssociatedTableItem => new TradingSignalItemRow();

        public override void Initialize()
        {
            base.Initialize();

            // allow alert notifications
            this.AlertsAllowed = true;

            this.app = new SettingView();

            // create and initialize the visual representation of the app
            this.tableView = new SignalWidgetView(this.Table)
            {
                BindingContext = this.app,
            };
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Refreshes the signals on every Populate, after base.Populate has run; app exists
            // because Initialize created it.
            this.app.UpdateTradingSignal();
        }

        public override void Dispose()
        {
            this.app.Dispose();
            this.tableView.Dispose();

            base.Dispose();
        }
    }
}
