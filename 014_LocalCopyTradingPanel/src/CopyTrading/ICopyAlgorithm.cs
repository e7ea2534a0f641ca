using System;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// A bot's copy algorithm: started once, refreshed whenever the bot's activity changes, and stopping on its own (with an
/// event) when the lead account's connection goes away while it runs.
/// </summary>
internal interface ICopyAlgorithm : IDisposable
{
    Connection ParentConnection { get; set; }

    /// <summary>Starts copying (when the bot is active).</summary>
    void Start();

    /// <summary>Follows the bot's activity: runs while it is active, stops otherwise.</summary>
    void FollowActivity();

    /// <summary>Adds a handler of the algorithm stopping on its own.</summary>
    void AddStoppedHandler(EventHandler stopped);

    /// <summary>Removes a handler of the algorithm stopping on its own.</summary>
    void RemoveStoppedHandler(EventHandler stopped);
}
