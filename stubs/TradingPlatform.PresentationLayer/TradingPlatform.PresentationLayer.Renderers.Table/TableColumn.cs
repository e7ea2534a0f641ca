// Stand-in for the trading platform's API: a column of a table, made from a column definition.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn : IDisposable
    {
        public bool visible;

        public TableColumn(int index, TableColumnDefinition definition)
        {
            this.Index = index;
            this.Definition = definition;
            this.HeaderText = definition.Name;
            this.Width = definition.Width;
            this.visible = definition.Visible;
            this.Hidden = definition.Hidden;
            this.DisplayIndex = index;
        }

        public int Index { get; internal set; }
        public int DisplayIndex { get; set; }
        public TableColumnDefinition Definition { get; protected set; }
        public string HeaderText { get; set; }
        public double Width { get; set; }
        public bool Hidden { get; set; }

        public void Dispose()
        {
        }
    }
}
