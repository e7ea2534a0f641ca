/*
 * A do-nothing series: GetValue returns zero for any index and level, Count and Length report
 * zero, and Dispose releases nothing, so subclasses override only what they need.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Scale;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Base implementation of chart series data.
    /// </summary>
    public class ChartBaseSeries : ISeries, IDisposable
    {
        #region Override methods
        /// <inheritdoc />
        public virtual double GetValue(int index, int level)
        {
            // Index and level are not checked, so out-of-range arguments also yield zero.
            return 0;
        }

        /// <inheritdoc />
        public virtual int Count { get { return 0; } }

        /// <inheritdoc />
        public virtual int Length { get { return 0; } }
        /// <inheritdoc />
        public virtual void Dispose()
        {
        }
        #endregion Override methods
    }
}
