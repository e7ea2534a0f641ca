using System;
using TradingPlatform.BusinessLayer;

namespace PnLAlerts;

/// <summary>
/// Holds the P&L state of a single alert instance.
/// </summary>
internal class PnLAlertInstance
{
    public double PrevPnl { get; set; }

    public double CurrentPnl { get; set; }

    public Position Position { get; set; }

    /// <summary>
    /// This is set only inside this assembly.
    /// </summary>
    public string UniquieId { get; internal set; }

    /// <summary>
    /// Latest update time for this item.
    /// </summary>
    public DateTime LastUpdatedTime { get; internal set; }

    /// <summary>
    /// Both P&amp;L values start as NaN to mean that no value has been recorded yet. Any comparison
    /// with NaN is false until real values arrive.
    /// </summary>
    public PnLAlertInstance()
    {
        PrevPnl = double.NaN;
        CurrentPnl = double.NaN;
    }
}
