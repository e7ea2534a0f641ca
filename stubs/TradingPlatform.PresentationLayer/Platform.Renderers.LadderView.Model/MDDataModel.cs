// Stand-in for the trading platform's API: the data of the market depth control: the book's levels (from its base), the
// colours of its first five levels, and the colours of the other rows and of the separator.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;

namespace Platform.Renderers.LadderView.Model
{
    public class MDDataModel : Level2ModelBase
    {
        public List<MDLevelParameters> Parameters { get; } = Enumerable.Range(0, 5).Select(_ => new MDLevelParameters()).ToList();

        public Color MostSaturatedAskForeColorRelativeToVolume { get; set; }
        public Color MostSaturatedAskBackColorRelativeToVolume { get; set; }
        public Color MostSaturatedBidForeColorRelativeToVolume { get; set; }
        public Color MostSaturatedBidBackColorRelativeToVolume { get; set; }
        public Color MostSaturatedAskForeColorStepToMax { get; set; }
        public Color MostSaturatedAskBackColorStepToMax { get; set; }
        public Color MostSaturatedBidForeColorStepToMax { get; set; }
        public Color MostSaturatedBidBackColorStepToMax { get; set; }
        public Color RowDefaultColor { get; set; }
        public Color RowFontDefaultColor { get; set; }
        public Pen SeparatorDefaultPen { get; set; } = Pens.Gray;

        /// <summary>The back and text colours of the row at that index (the first five levels have their own).</summary>
        public (Color Back, Color Fore) RowColors(int index) =>
            index < this.Parameters.Count ? (this.Parameters[index].Color, this.Parameters[index].ColorFont) : (this.RowDefaultColor, this.RowFontDefaultColor);
    }
}
