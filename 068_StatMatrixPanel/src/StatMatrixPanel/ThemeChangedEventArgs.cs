/*
 * Flags which part of the theme changed; each raising ThemeManager setter sets exactly one flag.
 */
using System;

namespace StatMatrixPanel
{
    internal class ThemeChangedEventArgs : EventArgs
    {
        public bool IsHeatmapChanged { get; set; }
        public bool IsHeaderChanged { get; set; }
        public bool IsActiveCellColor { get; set; }
        public bool IsDeleteCellColor { get; set; }
    }
}
