// Stand-in for the trading platform's API: a table's look (grid lines, group rows expanded and bordered),
// the text shown for a group's name, and the event raised after the user has edited an item's cell.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate void TableAfterEditItemHandler(object sender, TableItem item, int columnIndex, object value, int rowIndex);

    public partial class Table
    {
        public bool DefaultExpandGroupRow { get; set; }
        public bool DefaultGroupRowsVisibility { get; set; }
        public bool DrawGroupRowBorder { get; set; }
        public TableGridType ShowGrid { get; set; }

        /// <summary>Gives the text shown for a group's name.</summary>
        public event Func<string, string> FormatGroup;

        public event TableAfterEditItemHandler AfterEditItem;

        /// <summary>The text shown for the group of that name.</summary>
        public string GetGroupText(string groupName) => this.FormatGroup?.Invoke(groupName) ?? groupName;
    }
}
