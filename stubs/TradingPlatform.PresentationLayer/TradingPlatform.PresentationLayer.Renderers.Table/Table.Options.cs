// Stand-in for the trading platform's API: what the option desk's table (059) takes from the table: the edit handler's
// form, the header menu's item click (its items are the columns, in order: a click shows or hides that column) and the
// localization of the columns' headers for a plug-in's folder, whether the user may group, how group rows' text is
// aligned, and the painting of each row under its cells (PaintRow).
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public delegate void EditItemHandler(object sender, TableItem item, int columnIndex, object value, int action);

        public delegate void PaintRowHandler(Graphics graphics, TableRow row, bool editing);

        public event PaintRowHandler PaintRow;

        public bool AllowGrouping { get; set; } = true;

        public NativeHorizontalAlignment GroupRowTextAlignment { get; set; }

        protected virtual void HeaderContextMenu_ItemClicked(NativeMenuItem item)
        {
            int index = this.HeaderContextMenu.Items.IndexOf(item);
            if (index >= 0 && index < this.columns.Count)
                this.columns[index].Visible = !this.columns[index].Visible;
        }

        public virtual void Localize(string pluginFolderName = null) => this.Localize((object)pluginFolderName);
    }
}
