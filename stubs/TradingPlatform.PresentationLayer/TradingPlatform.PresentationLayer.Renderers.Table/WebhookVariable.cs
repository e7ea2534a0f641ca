// Stand-in for the trading platform's API: the symbol values a webhook message can name as {variable}.
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum WebhookVariable
    {
        [Description("ask")] Ask,
        [Description("bid")] Bid,
        [Description("asksize")] AskSize,
        [Description("bidsize")] BidSize,
        [Description("name")] Name,
        [Description("description")] Description,
        [Description("symboltype")] SymbolType,
        [Description("expirationdate")] ExpirationDate,
        [Description("strikeprice")] StrikePrice,
        [Description("exchange")] Exchange,
        [Description("last")] Last,
        [Description("lastsize")] LastSize,
        [Description("lastdatetime")] LastDateTime,
        [Description("open")] Open,
        [Description("high")] High,
        [Description("low")] Low,
        [Description("volume")] Volume,
        [Description("prevclose")] PrevClose,
        [Description("prevsettlement")] PrevSettlement,
        [Description("openinterest")] OpenInterest,
        [Description("mark")] Mark,
        [Description("marksize")] MarkSize,
        [Description("averagetradedprice")] AverageTradedPrice,
        [Description("change")] Change,
        [Description("changepercentage")] ChangePercentage,
        [Description("connection")] Connection,
        [Description("fundingrate")] FundingRate,
        [Description("underlier")] Underlier,
        [Description("quoteassetvolume")] QuoteAssetVolume,
    }
}
