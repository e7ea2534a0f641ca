// Stand-in for the broker's R|API: order requests, order lines and the reports about them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.omnesys.rapi
{
    public class OrderParams
    {
        public object Context { get; set; }
        public AccountInfo Account { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string BuySellType { get; set; }
        public string OrderType { get; set; }
        public string Duration { get; set; }
        public string EntryType { get; set; }
        public string TradeRoute { get; set; }
        public string UserMsg { get; set; }
        public int Qty { get; set; }
        public double Price { get; set; } = double.NaN;
        public double TriggerPrice { get; set; } = double.NaN;
        public string TriggerExchange { get; set; }
        public string TriggerSymbol { get; set; }
        public int TriggerPriceId { get; set; }
        public CmpOperator TriggerCmpOperator { get; set; }
        public bool TrailingStop { get; set; }
        public int TrailByPriceId { get; set; }
        public int TrailByTicks { get; set; }
        public int CancelAfter { get; set; }
        public bool CancelAfterFlag { get; set; }
        public int CancelSsboe { get; set; }
        public bool CancelSsboeFlag { get; set; }
        public int CancelUsecs { get; set; }
        public bool CancelUsecsFlag { get; set; }
        public string ToMarketOnReject { get; set; }

        public string toString() =>
            $"{this.BuySellType} {this.Qty} {this.Exchange}:{this.Symbol} {this.OrderType} {this.Duration} price {this.Price} trigger {this.TriggerPrice} account {this.Account?.AccountId} context {this.Context}";
    }

    public class ModifyOrderParams
    {
        public object Context { get; set; }
        public AccountInfo Account { get; set; }
        public string OrderNum { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string OrderType { get; set; }
        public string Duration { get; set; }
        public string EntryType { get; set; }
        public string UserMsg { get; set; }
        public int Qty { get; set; }
        public bool QtyFlag { get; set; }
        public double Price { get; set; } = double.NaN;
        public double TriggerPrice { get; set; } = double.NaN;
        public string TriggerExchange { get; set; }
        public string TriggerSymbol { get; set; }
        public int TrailByTicks { get; set; }
        public bool TrailByTicksFlag { get; set; }
    }

    public class BracketTier
    {
        public int Qty { get; set; }
        public int Ticks { get; set; }
    }

    public class BracketParams
    {
        public string BracketType { get; set; }
        public string OrderOperationType { get; set; }
        public bool TrailingStop { get; set; }
        public int TrailByPriceId { get; set; }
        public List<BracketTier> Stops { get; set; } = new List<BracketTier>();
        public List<BracketTier> Targets { get; set; } = new List<BracketTier>();
    }

    public class BracketInfo
    {
        public AccountInfo Account { get; set; }
        public string OrderNum { get; set; }
        public bool TrailingStop { get; set; }
        public List<BracketTier> Stops { get; set; } = new List<BracketTier>();
        public List<BracketTier> Targets { get; set; } = new List<BracketTier>();
    }

    public class BracketReplayInfo : ReplyInfo
    {
        public AccountInfo Account { get; set; }
        public Collection<BracketInfo> Brackets { get; set; } = new Collection<BracketInfo>();
    }

    // An order as the server keeps it, sent on each change.
    public class LineInfo
    {
        public object Context { get; set; }
        public AccountInfo Account { get; set; }
        public string OrderNum { get; set; }
        public string OriginalOrderNum { get; set; }
        public string ExchOrdId { get; set; }
        public string LinkedOrderNums { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string BuySellType { get; set; }
        public string OrderType { get; set; }
        public string OrderDuration { get; set; }
        public string Status { get; set; }
        public string CompletionReason { get; set; }
        public string Remarks { get; set; }
        public string UserMsg { get; set; }
        public string ToMarketOnReject { get; set; }
        public int QuantityToFill { get; set; }
        public int Filled { get; set; }
        public int Unfilled { get; set; }
        public double PriceToFill { get; set; } = double.NaN;
        public double TriggerPrice { get; set; } = double.NaN;
        public double AvgFillPrice { get; set; }
        public int TriggerPriceId { get; set; }
        public CmpOperator TriggerCmpOperator { get; set; }
        public int TrailByPriceId { get; set; }
        public int TrailByTicks { get; set; }
        public int CancelAfter { get; set; }
        public int CancelSsboe { get; set; }
        public int CancelUsecs { get; set; }
        public int Ssboe { get; set; }
        public int Usecs { get; set; }
        public string major_order_id { get; set; }
        public string major_resp_order_id { get; set; }
        public string minor_order_id { get; set; }
        public string minor_resp_order_id { get; set; }

        // The same line as the order history report names its fields.
        public string symbol => this.Symbol;
        public string account_id => this.Account?.AccountId;
        public string resp_order_id => this.OrderNum;
        public string price_type => this.OrderType;
        public string side => this.BuySellType;
        public string duration => this.OrderDuration;
        public double stop_price => this.TriggerPrice;
        public double price => this.PriceToFill;
        public string status => this.Status;
        public string user_string => this.UserMsg;
        public string comment => this.Remarks;
        public string ssboe => DateTimeOffset.FromUnixTimeSeconds(this.Ssboe).UtcDateTime.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        public string usecs => this.Usecs.ToString("D6", System.Globalization.CultureInfo.InvariantCulture);
        public int disclosed_size { get; set; }
        public int know_status_secs { get; set; }
        public string instruction_text { get; set; }
        public string report_type { get; set; }
        public double is_algo { get; set; }
        public int version { get; set; }
        public int completion_event_version { get; set; }
    }

    public class OrderReplayInfo : ReplyInfo
    {
        public AccountInfo Account { get; set; }
        public List<LineInfo> Orders { get; set; } = new List<LineInfo>();
    }

    public class OrderReport
    {
        public object Context { get; set; }
        public AccountInfo Account { get; set; }
        public string OrderNum { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string BuySellType { get; set; }
        public string OrderType { get; set; }
        public string UserMsg { get; set; }
        public string ReportType { get; set; }
        public int Ssboe { get; set; }
        public int Usecs { get; set; }
    }

    public class OrderFillReport : OrderReport
    {
        public double FillPrice { get; set; }
        public int FillSize { get; set; }
        public int TotalFilled { get; set; }
        public string PositionDisposition { get; set; }
    }

    public class OrderFailureReport : OrderReport
    {
        public int CancelledSize { get; set; }
        public int FillSize { get; set; }
        public string Text { get; set; }
    }

    public class OrderRejectReport : OrderReport
    {
        public int RejectedSize { get; set; }
        public string Text { get; set; }
    }

    public class OrderBustReport : OrderReport { }

    public class OrderCancelReport : OrderReport { }

    public class OrderModifyReport : OrderReport { }

    public class OrderNotCancelledReport : OrderReport { }

    public class OrderNotModifiedReport : OrderReport { }

    public class OrderStatusReport : OrderReport { }

    public class OrderTradeCorrectReport : OrderReport { }

    public class OrderTriggerPulledReport : OrderReport { }

    public class OrderTriggerReport : OrderReport { }

    public class SodReport : OrderReport { }

    public class ExecutionInfo
    {
        public AccountInfo Account { get; set; }
        public string OrderNum { get; set; }
        public string ReportId { get; set; }
        public string ReportType { get; set; }
        public string Symbol { get; set; }
        public string BuySellType { get; set; }
        public string OrderType { get; set; }
        public string UserMsg { get; set; }
        public double FillPrice { get; set; }
        public int FillSize { get; set; }
        public string PositionDisposition { get; set; }
        public string LiquidityIndicator { get; set; }
        public int Ssboe { get; set; }
        public int Usecs { get; set; }
    }

    public class ExecutionReplayInfo : ReplyInfo
    {
        public AccountInfo Account { get; set; }
        public List<ExecutionInfo> Executions { get; set; } = new List<ExecutionInfo>();
    }
}
