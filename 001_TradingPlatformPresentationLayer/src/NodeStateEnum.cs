namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// состояния объекта
    /// </summary>
    public enum NodeStateEnum
    {
        /// <summary>
        /// все
        /// </summary>
        All,

        /// <summary>
        /// свернут
        /// </summary>
        Collapsed,

        /// <summary>
        /// развернут
        /// </summary>
        Expanded,

        /// <summary>
        /// не определенно
        /// </summary>
        None
    }
// All is the zero value and default; None is distinct from it and means unset.
;
}
