namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// An item of a tool button's or a context menu's list: its text and the value it selects.
    /// </summary>
    internal class MenuListItem
    {
        public MenuListItem(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; }

        public object Value { get; }
    }
}
