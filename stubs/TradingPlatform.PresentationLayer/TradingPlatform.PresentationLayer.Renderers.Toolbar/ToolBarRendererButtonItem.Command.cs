// Stand-in for the trading platform's API: the command that a toolbar button runs when it is clicked; it is given the
// point under the button (where a picker that the command opens shows).
using System.Drawing;
using System.Windows.Input;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public ICommand Command { get; set; }

        public override void Click()
        {
            base.Click();
            var point = new Point(this.ClientRectangle.Left, this.ClientRectangle.Bottom);
            if (this.Visible && this.Enabled && this.Command?.CanExecute(point) == true)
                this.Command.Execute(point);
        }
    }
}
