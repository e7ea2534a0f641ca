namespace LocalCopyTradingPanel.CopyTrading
{
    /// <summary>
    /// A copy participant (lead or follower) as the copy trading entities are declared.
    /// </summary>
    public interface ICopyTradersReversePosition
    {
    }
}
