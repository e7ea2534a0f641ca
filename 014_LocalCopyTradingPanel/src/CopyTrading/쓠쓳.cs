using System;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// A bot's copy algorithm: started once, refreshed whenever the bot's activity changes, and stopping on its own (with an
/// event) when the lead account's connection goes away while it runs.
/// </summary>
internal interface 쓠쓳 : IDisposable
{
    Connection ParenorviFenion { get; set; }

    /// <summary>Starts copying (when the bot is active).</summary>
    void 쒵();

    /// <summary>Follows the bot's activity: runs while it is active, stops otherwise.</summary>
    void 쓢();

    /// <summary>Adds a handler of the algorithm stopping on its own.</summary>
    void 쒵(EventHandler stopped);

    /// <summary>Removes a handler of the algorithm stopping on its own.</summary>
    void 쓢(EventHandler stopped);
}
