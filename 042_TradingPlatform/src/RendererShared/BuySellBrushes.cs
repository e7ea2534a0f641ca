/*
 * Holds a pair of replaceable solid brushes, one for buy and one for sell, both created with
 * Color.Empty until a caller assigns others.
 */
using System.Drawing;

namespace RendererShared
{
    class BuySellBrushes
    {
        private SolidBrush buyBrush;
        public SolidBrush BuyBrush
        {
            get => buyBrush;
            set => buyBrush = value;
        }

        private SolidBrush sellBrush;
        public SolidBrush SellBrush
        {
            get => sellBrush;
            set => sellBrush = value;
        }
        public BuySellBrushes()
        {
            BuyBrush = new SolidBrush(Color.Empty);
            SellBrush = new SolidBrush(Color.Empty);
        }
    }

}
