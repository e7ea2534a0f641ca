namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// ScollingType
    /// </summary>
    public enum ScrollingType
    {
        /// <summary>
        /// скрол вырх
        /// </summary>
        VerticalScrollUp,

        /// <summary>
        /// скрол вниз
        /// </summary>
        VerticalScrollDown,

        /// <summary>
        /// без скрола
        /// </summary>
        None
    }
// None is last, so a default ScrollingType is VerticalScrollUp, not None.
;
}
