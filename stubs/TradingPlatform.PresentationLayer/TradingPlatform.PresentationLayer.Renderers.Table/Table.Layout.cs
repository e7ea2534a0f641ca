// Stand-in for the trading platform's API: how a panel has its table drawn (grid lines, group rows' border, expansion
// and text) and the plug-in that hosts it.
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public bool DefaultExpandGroupRow { get; set; }

        public bool DefaultGroupRowsVisibility { get; set; }

        public bool DrawGroupRowBorder { get; set; }

        public TableGridType ShowGrid { get; set; }

        /// <summary>Gives a group row's text from its group's value (the stand-in's grid draws no group rows).</summary>
        public event Func<string, string> FormatGroup;

        public IPlugin OwnerPlugin { get; set; }
    }
}
