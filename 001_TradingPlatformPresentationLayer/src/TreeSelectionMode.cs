namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// TreeSelectionMode
    /// </summary>
    public enum TreeSelectionMode
    {
        /// <summary>
        /// выбор одного елемента
        /// </summary>
        One,

        /// <summary>
        /// выбор нескольких елементов
        /// </summary>
        Multi
    }
// One is the zero value, so single selection is the default mode.
;
}
