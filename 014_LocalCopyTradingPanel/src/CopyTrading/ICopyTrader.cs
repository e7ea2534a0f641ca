namespace LocalCopyTradingPanel.CopyTrading
{
    /// <summary>
    /// A party of a copy link: the bot (lead account) and each follower.
    /// </summary>
    internal interface ICopyTrader
    {
    }
}
