namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// тип дерева
    /// </summary>
    public enum TreeHitTestInfoType
    {
        /// <summary>
        /// по умолчанию
        /// </summary>
        None,

        /// <summary>
        /// в области схлопывания
        /// </summary>
        Collapser,

        /// <summary>
        /// в тексте
        /// </summary>
        Text,

        /// <summary>
        /// чек бокс
        /// </summary>
        CheckBox,

        /// <summary>
        /// кнопка прокрутки вверх
        /// </summary>
        TopScrollButton,

        /// <summary>
        /// кнопка скрола вниз
        /// </summary>
        BottomScrollButton,

        /// <summary>
        /// активная зона скрола
        /// </summary>
        VerticalScrollActiveZone,

        /// <summary>
        /// скрол
        /// </summary>
        VerticalScroll,

        /// <summary>
        /// изменение размера колонки
        /// </summary>
        ColumnResize,

        /// <summary>
        /// перетаскивание колонки
        /// </summary>
        ColumnMoving
    }
// None is the zero value, so a default hit result means nothing was hit. VerticalScroll,
// ColumnResize and ColumnMoving share names with TreeMovingType members, but the two enums differ
// in order and underlying values. Map them by name, never by casting.
;
}
