// Stand-in for the trading platform's API: what a trades tape sets on its table: where new rows go, whether the header is
// shown, an info label shown for some ticks, a second line under the no-data message, the columns' visibility changes
// and the mouse wheel, which it may take before the table scrolls.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        private TableColumnChangedHandler columnVisibleChanged;

        public TableRowAddingBehavior RowAddingBehavior { get; set; }

        public bool HeaderVisible { get; set; } = true;

        public string InfoLabel { get; set; }

        /// <summary>For how many more ticks the info label shows.</summary>
        public int InfoLabelTickCounter { get; set; }

        public string NoDataComment { get; set; }

        private TableExternalMouseWheelProcessing processExternalMouseWheel;

        /// <summary>The wheel over the table goes to the panel's handler first, with the control's modifier keys.</summary>
        public event TableExternalMouseWheelProcessing ProcessExternalMouseWheel
        {
            add
            {
                if (this.processExternalMouseWheel == null)
                    this.NativeControl.MouseWheelNative += this.OnMouseWheel;
                this.processExternalMouseWheel += value;
            }
            remove => this.processExternalMouseWheel -= value;
        }

        /// <summary>Raised with a column's index when it is shown or hidden.</summary>
        public event TableColumnChangedHandler ColumnVisibleChanged
        {
            add
            {
                this.columnVisibleChanged += value;
                foreach (var column in this.tableColumns)
                    column.VisibleChanged = c => this.columnVisibleChanged?.Invoke(this, c.Index);
            }
            remove => this.columnVisibleChanged -= value;
        }

        public void BGIsDirty() => this.Redraw();

        private void OnMouseWheel(NativeMouseEventArgs e)
        {
            if (this.NativeControl is IModifierKeys keys && this.processExternalMouseWheel?.Invoke(e, keys) == true)
                e.Handled = true;
        }
    }
}
