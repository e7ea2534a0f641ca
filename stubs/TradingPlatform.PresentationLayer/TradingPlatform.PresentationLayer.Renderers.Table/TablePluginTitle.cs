// Stand-in for the trading platform's API: the title part of a table panel: the number of rows it shows.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TablePluginTitle : ICustomPluginTitle
    {
        private readonly Table table;

        public TablePluginTitle(Table table)
        {
            this.table = table;
        }

        public string Text => this.table == null ? string.Empty : $" ({this.table.RowsArray.Count})";

        public ICustomPluginTitleUpdateType UpdateType => ICustomPluginTitleUpdateType.Enabled;

        public ICustomPluginTitleType Type => ICustomPluginTitleType.TITLE_PROPERTY;
    }
}
