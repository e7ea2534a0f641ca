// Stand-in for the trading platform's API: the business objects behind a table's rows (all, or the selected ones), the
// mouse presses on the table, its column colours and its alerts' actions run again over the rows.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>Raised when the user presses a mouse button on the table (after the table handled it).</summary>
        public event EventHandler<NativeMouseEventArgs> MouseDown;

        public List<T> GetSelectedItems<T>(Func<T, bool> predicate = null) =>
            this.SelectedItems.Select(i => i.DataObject).OfType<T>().Where(o => predicate == null || predicate(o)).ToList();

        public List<T> GetItems<T>()
        {
            lock (this.rows)
                return this.rows.Where(r => r.item != null).Select(r => r.item.DataObject).OfType<T>().ToList();
        }

        /// <summary>Draws the table again with its columns' colours (the columns keep their colours; the rows take them when drawn).</summary>
        public void ColorColumns() => this.Redraw();

        /// <summary>Runs the table alerts' actions over the rows again (e.g. after their colours changed) and redraws.</summary>
        public void ApplyAlertTrigger(bool redraw)
        {
            List<TableRow> rows;
            lock (this.rows)
                rows = this.rows.ToList();
            foreach (var alert in this.alerts.alerts.OfType<TableAlert>())
                foreach (var row in rows)
                    alert.Run(row);
            if (redraw)
                this.Redraw();
        }

        private void RaiseMouseDown(NativeMouseEventArgs e) => this.MouseDown?.Invoke(this, e);
    }
}
