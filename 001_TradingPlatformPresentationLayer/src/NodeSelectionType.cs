namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// тип выбора колонки
    /// </summary>
    public enum NodeSelectionType
    {
        /// <summary>
        /// выбрать только колонку с тектом
        /// </summary>
        Text,

        /// <summary>
        /// выбрать все колонки
        /// </summary>  
        All
    }
// Text comes first, so a default NodeSelectionType value selects only the text column.
;
}
