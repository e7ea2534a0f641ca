// Stand-in for the trading platform's API: a column shown or hidden (its table hears of it) and its total (how it is
// counted and the text around it).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        internal Action<TableColumn> VisibleChanged;

        public bool Visible
        {
            get => this.visible;
            set
            {
                if (this.visible == value)
                    return;
                this.visible = value;
                this.VisibleChanged?.Invoke(this);
            }
        }

        public bool ShowTotal
        {
            get => this.Definition.ShowTotal;
            set => this.Definition.ShowTotal = value;
        }

        public AdvancedDataGridViewTextBoxColumnTotalType TotalType { get; set; }

        /// <summary>The total's text, "{#}" standing for the total.</summary>
        public string TotalText { get; set; }
    }
}
