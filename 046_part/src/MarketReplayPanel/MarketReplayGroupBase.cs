namespace MarketReplayPanel
{
    /// <summary>
    /// A market replay session's group: what the panel and its views show of it.
    /// </summary>
    internal abstract class MarketReplayGroupBase
    {
    }
}
