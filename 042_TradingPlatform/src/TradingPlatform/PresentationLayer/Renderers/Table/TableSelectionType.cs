namespace TradingPlatform.PresentationLayer.Renderers.Table
{

    /// <summary>
    /// Describes the type of selection for the row in the table
    /// </summary>
    public enum TableSelectionType
    {
        /// <summary>
        /// Means that there is not selection at all
        /// </summary>
        None,

        /// <summary>
        /// Means that the row is becoming the selectedn after the click event is fired
        /// </summary>
        Click,

        /// <summary>
        /// Means that the row is becoming the selectedn after the hover event is fired
        /// </summary>
        Hover,

        /// <summary>
        /// Tmeans that the row is becoming the selected after the click event is fired, 
        /// and the row is NOT unselected after losing the mouse focus
        /// </summary>
        AlwaysSelect,

        /// <summary>
        /// Means that only one row from the list could be selected. 
        /// When selecting another row, the already selected one becomes anselected
        /// </summary>
        OnlyOneSelectedLine,

        /// <summary>
        /// Means that a single cell, not the whole row, is selected by the click
        /// </summary>
        Cell,
        SingleRow = OnlyOneSelectedLine,
    }
}
