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
        Multi,

        /// <summary>
        /// The name the lookup panels use for One.
        /// </summary>
        Single = One,

        /// <summary>
        /// The name the lookup panels use for Multi.
        /// </summary>
        Multiselect = Multi,
    }
// One is the zero value, so single selection is the default mode.
;
}
