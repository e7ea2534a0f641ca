// Stand-in for the trading platform's API: one item of a drop-down: the text shown and the value it stands for.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class ComboItem
    {
        public ComboItem(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; }

        public object Value { get; }

        public override string ToString() => this.Text;
    }
}
