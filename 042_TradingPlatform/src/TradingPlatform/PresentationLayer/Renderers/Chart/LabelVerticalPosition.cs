namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Where a price level's label stands against its line.
    /// </summary>
    public enum LabelVerticalPosition
    {
        Above,
        Middle,
        Below
    }
}
