// Stand-in for the trading platform's API: a trading tool that can be stacked with its neighbours in price when they overlap on screen.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface ITradingToolVisualGroupingSupport
    {
        double OriginalPrice { get; }

        int OriginalYCoord { get; }

        int? ShiftedYCoord { get; set; }

        int MaxX { get; }

        bool InGroup { get; set; }

        bool CollapsedByGroup { get; set; }

        bool DrawPointer { get; set; }

        bool TradeWasModified { get; }

        Pen PriceLinePen { get; }

        void ResetGroupState(TradingToolsAlignment alignment);

        void InitiateGroupState();
    }
}
