/*
 * Holds one cell's style settings as plain strings, with no parsing, defaults or validation
 * applied.
 */
namespace CorrelationMatrixPanel
{
    /// <summary>
    /// Cell style settings.
    /// </summary>
    internal sealed class CellStyleData
    {
        public string FontFamily { get; set; }

        public string FontWeight { get; set; }

        public string FontSize { get; set; }

        public string TextColor { get; set; }

        public string BackColor { get; set; }
    }
}
