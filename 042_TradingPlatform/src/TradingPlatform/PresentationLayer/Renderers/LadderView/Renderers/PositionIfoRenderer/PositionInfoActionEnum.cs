/*
 * Actions that switch the position info to another figure. ChangeToPLByCurrency is 0 and
 * ChangeLongShortQty is 5.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    public enum PositionInfoActionEnum
    {
        ChangeToPLByCurrency,   //Currency
        ChangeToAverageOpenPrice,
        ChangeToBreakEven,
        ChangeToPLByTicks,  //Ticks
        ChangeToNetQTY,
        ChangeLongShortQty
    }
}
