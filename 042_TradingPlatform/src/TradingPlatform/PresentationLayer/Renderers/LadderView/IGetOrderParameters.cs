/*
 * Lets a renderer build and send orders. It fetches current parameters for an order type, tries to
 * place a request with an optional success callback, and routes chart trading operations with
 * optional values.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public interface IGetOrderParameters
    {
        PlaceOrderRequestParameters CurrentPlaceOrderParameters(OrderType orderType);
        bool TryPlaceOrder(OrderRequestParameters requestParameters, Action onSuccessCallback = null);
        void ChartVisualTrading(IOrder parentOrder, ChartTradingOperation tradingOperation, ChartTradingOperationValues tradingOperationValues = null);
        string SendingSource { get; }
    }
}
