// Stand-in for the trading platform's API: the Delete key in a table panel goes to its table.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            base.OnKeyDown(ev);
            if (!ev.Handled && ev.Key == NativeKey.Delete)
                this.table?.PressDelete();
        }
    }
}
