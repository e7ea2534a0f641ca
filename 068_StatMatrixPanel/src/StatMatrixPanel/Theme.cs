/*
 * Pairs a text and a back color, and ties one such pair to a correlation range for a heatmap
 * level. The range is fixed at construction, but the color pair can be replaced.
 */
using System.Drawing;

namespace StatMatrixPanel
{
    internal sealed class ColorPair
    {
        public Color TextColor { get; set; }
        public Color BackColor { get; set; }
        public ColorPair(Color textColor, Color backColor)
        {
            TextColor = textColor;
            BackColor = backColor;
        }
    }

    internal sealed class HeatmapLevel
    {
        public ColorPair CellColor { get; set; }
        public ValueRange<double> Relation { get; }

        public HeatmapLevel(ColorPair cellColor, ValueRange<double> relation)
        {
            CellColor = cellColor;
            Relation = relation;
        }
    }
}
