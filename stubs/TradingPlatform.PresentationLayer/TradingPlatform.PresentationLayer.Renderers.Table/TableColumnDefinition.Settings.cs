// Stand-in for the trading platform's API: a column definition's header key (the key it was named with, unless set).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        private string headerKey;

        public string HeaderKey { get => this.headerKey ?? this.Name; set => this.headerKey = value; }
    }
}
