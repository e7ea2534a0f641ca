namespace SyteNo
{
    // The server's enums, sent as their numbers.
    internal enum IxtaRoOrderStatus { None = 0, Open = 1, Filled = 2, Cancelled = 3, Expired = 4, Rejected = 5, Pending = 6 }

    internal enum IxtaRoOrderType { Unknown = 0, Limit = 1, Market = 2, StopLimit = 3, Stop = 4, TrailingStop = 5 }

    internal enum IxtaRoSide { Buy = 0, Sell = 1 }

    internal enum IxtaRoPositionType { Undefined = 0, Long = 1, Short = 2 }

    internal enum IxtaRoSubscribeType { Quote, Last, Level2 }

    internal enum IxtaRoUserRTDResponseAction { Added = 0, Updated = 1, Deleted = 2 }

    internal enum GatewayDepthType { Unknown = 0, Ask = 1, Bid = 2, BestAsk = 3, BestBid = 4, Reset = 5 }

    /// <summary>The aggressor side of a trade print.</summary>
    internal enum IxtaRoGatewayTradeType { Buy = 0, Sell = 1 }

    /// <summary>The bar units of History/retrieveBars.</summary>
    internal enum PeriodType { SECOND = 1, MINUTE = 2, HOUR = 3, DAY = 4, WEEK = 5, MONTH = 6 }
}
