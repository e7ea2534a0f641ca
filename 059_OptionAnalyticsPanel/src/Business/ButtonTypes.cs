namespace OptionAnalyticsPanel.Business
{
    /// <summary>
    /// What a stock row's trading button does.
    /// </summary>
    internal enum StockButtonType { BuyStock, SellStock, CloseStock }

    /// <summary>
    /// What an option row's trading button does.
    /// </summary>
    internal enum OptionButtonType { BuyCall, SellCall, CloseCall, BuyPut, SellPut, ClosePut }
}
