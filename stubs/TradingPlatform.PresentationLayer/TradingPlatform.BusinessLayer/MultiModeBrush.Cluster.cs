// Stand-in for the trading platform's API: the brush of a multi-mode brush (for either drawing mode), also by a cast.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class MultiModeBrush
    {
        public SolidBrush Get(bool mode) => this.Brush;

        public static explicit operator Brush(MultiModeBrush brush) => brush?.Brush;
    }
}
