/*
 * Base for indicator-driven table columns: it stores the indicator, value cache and trading
 * system, and keeps the header text in step with the subclass's Title by re-running UpdateTitle
 * whenever the indicator's parameters change.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using WatchlistPanel;

namespace WatchlistPanel.Indicators
{
    internal abstract class IndicatorColumnBase : TableColumnCustom
    {
        public IndicatorData Indicator;
        protected readonly IndicatorValueCache cache;
        private readonly IndicatorTradingSystem tradingSystem;
        private int offset;
        public int Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }
        public virtual bool RoundValue
        {
            get
            {
                return roundValue;
            }
            set
            {
                roundValue = value;
            }
        }
        /// <summary>
        /// Rounding is on unless a caller turns it off.
        /// </summary>
        private bool roundValue = true;
        protected abstract string Title { get; }
        public IndicatorColumnBase(string columnName, Table table, IndicatorData comparersContainer, IndicatorValueCache cache, IndicatorTradingSystem tradingSystem)
            : base(table)
        {
            this.HeaderKey = columnName;
            this.Indicator = comparersContainer;
            // The subscription only registers the handler; IndicatorColumn calls UpdateTitle
            // itself once its own fields are set.
            this.Indicator.AddParametersChangedHandler(new Action(this.UpdateTitle));
            this.cache = cache;
            this.tradingSystem = tradingSystem;
        }
        protected void UpdateTitle()
        {
            string title = this.Title;
            // The header and its context menu are touched only when the text actually changes, so
            // repeated parameter-change events with the same title cost nothing.
            if (base.HeaderText != title)
            {
                base.HeaderText = title;
                base.QuickTable.UpdateHeaderContextMenu();
            }
        }
    }
}
