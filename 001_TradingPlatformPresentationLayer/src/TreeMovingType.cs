namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// перемещение
    /// </summary>
    public enum TreeMovingType
    {
        /// <summary>
        /// без перемещения
        /// </summary>
        None,

        /// <summary>
        /// скрол
        /// </summary>
        VerticalScroll,

        /// <summary>
        /// перемещение строки
        /// </summary>
        NodeDrag,

        /// <summary>
        /// изменение размера колонки
        /// </summary>
        ColumnResize,

        /// <summary>
        /// перетаскивание колонки
        /// </summary>
        ColumnMoving
    }
// None is zero, so a default value means no drag is in progress. Only VerticalScroll, ColumnResize
// and ColumnMoving have matching hit-test members; NodeDrag has none.
;
}
