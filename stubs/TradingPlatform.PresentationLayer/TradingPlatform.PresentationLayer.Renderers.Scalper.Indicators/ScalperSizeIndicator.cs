// Stand-in for the trading platform's API: the ladder's bid size and ask size columns: each row shows the book's size
// at its price on the column's side, scaled by the largest size in the rows shown. Drawing (fill, histogram, orders one
// by one, hover) and placing an order of the column's side by a click on a row are 042's ScalperQuantityRendererBase's.
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Internal;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    internal sealed class ScalperSizeIndicator : ScalperQuantityRendererBase
    {
        private readonly bool bids;

        public ScalperSizeIndicator(bool bids, ScalperGeneralSettings settings, Level2ModelBase model, IModifierKeys modifierKeys,
            IGetOrderParameters orderParameters, IOrderTypeProvider orderTypeSource, IClosableAtPrice positionCloser, INativeWindow window)
            : base(settings, model, modifierKeys, orderParameters, orderTypeSource, positionCloser, window)
        {
            this.bids = bids;
            this.DataType = bids ? QuantityDataType.쒀쓠 : QuantityDataType.쒀쒤;
            // The book's orders can be shown one by one (its display setting's third value).
            this.EnabledMBO = true;
        }

        public override string ColumnId => this.bids ? Column_Id.Scalper_BidSize : Column_Id.Scalper_AskSize;

        /// <summary>The book's size at the row's price on the column's side (0: none), as the control's row holds it.</summary>
        protected override double GetItemValue(ScalperDataItemBase dataItem)
        {
            var row = this.DomModel.Control.Rows.FirstOrDefault(r => r.Price == dataItem.Price);
            return row == null ? 0 : this.bids ? row.BidSize : row.AskSize;
        }

        protected override (double max, double min) GetMaxMinValues()
        {
            var values = this.DomModel.Items.Select(this.GetItemValue).ToList();
            return values.Count == 0 ? (0, 0) : (values.Max(), values.Min());
        }
    }
}
