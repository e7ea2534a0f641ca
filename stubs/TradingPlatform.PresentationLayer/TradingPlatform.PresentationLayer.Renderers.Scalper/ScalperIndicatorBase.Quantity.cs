// Stand-in for the trading platform's API: what a ladder column offers its quantity columns: the alignment of its cell
// text, the options that its settings offer, whether it is hidden, and its resources given back.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperIndicatorBase
    {
        /// <summary>Where the cells' text sits: the alignment of the column's text format.</summary>
        public NativeAlignment ContentAligment
        {
            get => this.strFormatPrice.Alignment switch
            {
                System.Drawing.StringAlignment.Near => NativeAlignment.Left,
                System.Drawing.StringAlignment.Far => NativeAlignment.Right,
                _ => NativeAlignment.Center,
            };
            set => this.strFormatPrice.Alignment = value switch
            {
                NativeAlignment.Left => System.Drawing.StringAlignment.Near,
                NativeAlignment.Right => System.Drawing.StringAlignment.Far,
                _ => System.Drawing.StringAlignment.Center,
            };
        }

        /// <summary>Whether its settings let the user pick the text colour.</summary>
        public bool AllowCustomizeForeColor { get; set; }

        /// <summary>Whether its total may be filtered.</summary>
        public bool AllowTotalFiltration { get; set; }

        /// <summary>Whether it may highlight the spread.</summary>
        public bool IsSupportedHighlightingSpread { get; set; }

        /// <summary>A column the user hid (not shown in the ladder).</summary>
        public bool Hidden => !this.Visible;

        public virtual void Dispose() => this.strFormatPrice.Dispose();
    }
}
