using System;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using AlertsLog = global::AlertsLogPanel.AlertsLogPanel;

namespace Program.Tests
{
    /// <summary>The alerts log panel (032) opened from its GetInfo() in a stand-in window.</summary>
    public class AlertsLogTests
    {
        [Fact]
        public void ItsRowsFollowTheAlertsLogAndConfirmRunsTheAlertsAction()
        {
            string id = Guid.NewGuid().ToString("N");
            // The log keeps alerts from when the platform registers the panel; one raised before the panel opens is
            // replayed when it opens.
            var info = Application.Instance.FindPlugin(Application.Instance.RegisterPlugin(typeof(AlertsLog)));
            Core.Instance.SendAlert(new Alert { Name = "early", Text = "before " + id });
            var window = NativeWindow.Open(info);
            var table = ((TablePlugin)window.Plugin).Table;
            TableRow Row(string text) { lock (table.RowsArray) return table.RowsArray.FirstOrDefault(r => (r.item?.DataObject as Alert)?.Text == text); }
            Assert.NotNull(Row("before " + id));

            // A live alert with an action gets a row whose Confirm button runs the action and deletes the row.
            int confirmed = 0;
            Core.Instance.SendAlert(new Alert { Name = "live", Text = "live " + id, ActionOnConfirm = () => Interlocked.Increment(ref confirmed) });
            var row = Row("live " + id);
            Assert.NotNull(row);
            Assert.Equal("live " + id, row.Cells[1].ToString());
            Assert.True(table.ClickCellButton(row, 5));
            Assert.Null(Row("live " + id));
            SpinWait.SpinUntil(() => Volatile.Read(ref confirmed) == 1, 2000);
            Assert.Equal(1, confirmed);

            // An alert without an action has no button to press; its Cancel column deletes nothing.
            Assert.False(table.ClickCellButton(Row("before " + id), 6));
            Assert.NotNull(Row("before " + id));
        }
    }
}
