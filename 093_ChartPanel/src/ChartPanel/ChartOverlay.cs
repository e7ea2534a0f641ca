/*
 * Defines two linking scopes that the platform's linking service can offer: one for history
 * aggregation and one for history range. Each scope takes its Id and display Name from string
 * accessors, and each reports that it is not enabled by default.
 */
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel
{
    /// <summary>
    /// IsEnabledByDefault is false, so this scope starts switched off like the range scope below.
    /// </summary>
    public class HistoryAggregationLinkingScope : LinkingScope
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string Id => a.bj.쒇쒄();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string Name => a.bj.쒇쒓();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool IsEnabledByDefault => false;
    }

    /// <summary>
    /// Built the same way as the aggregation scope, with its own Id and Name accessors.
    /// </summary>
    public class HistoryRangeLinkingScope : LinkingScope
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string Id => a.bj.쒇쒦();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string Name => a.bj.쒇쓧();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool IsEnabledByDefault => false;
    }
}
