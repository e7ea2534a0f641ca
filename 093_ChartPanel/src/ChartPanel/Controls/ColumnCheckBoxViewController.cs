using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.Controls
{
    /// <summary>
    /// The checkbox of one exported column in its collector's group: the column is exported while it is ticked, by the
    /// user or by the group's header (defined nowhere in the repo; written from its caller,
    /// ExportColumnsGroupViewController).
    /// </summary>
    internal class ColumnCheckBoxViewController : GroupCheckBoxViewController
    {
        public ColumnCheckBoxViewController(IHtmlBindable bindedObject, ChartExporterColumn column, string elementId)
            : base(bindedObject, elementId)
        {
            this.checkBox.ValueChanged += _ => column.Visible = this.checkBox.Checked;
        }
    }
}
