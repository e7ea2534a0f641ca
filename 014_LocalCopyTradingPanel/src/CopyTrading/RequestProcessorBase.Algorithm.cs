using System;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// The processors as the bot drives its algorithm: Start starts, FollowActivity follows the bot's activity, and losing the lead
/// account's connection while active stops the algorithm, which the bot hears through the stopped event. The bot's own
/// activity notice compares the changed property's name with a hidden string, so the processor also looks at the bot's
/// activity itself, once a second, and refreshes when it changed.
/// </summary>
abstract partial class RequestProcessorBase : ICopyAlgorithm
{
    event EventHandler stopped;
    Timer activityWatch;
    bool running;

    void ICopyAlgorithm.Start()
    {
        this.running = this.bot.IsActive;
        this.Start();
        this.activityWatch ??= new Timer(_ => this.FollowActivity(), null, TimerPeriod, TimerPeriod);
    }

    void ICopyAlgorithm.FollowActivity() => this.FollowActivity(true);

    void ICopyAlgorithm.AddStoppedHandler(EventHandler e) => this.stopped += e;

    void ICopyAlgorithm.RemoveStoppedHandler(EventHandler e) => this.stopped -= e;

    Connection ICopyAlgorithm.ParentConnection
    {
        get => this.ParentConnection;
        set
        {
            bool lost = value == null && this.ParentConnection != null && this.bot.IsActive;
            this.ParentConnection = value;
            if (lost)
                this.stopped?.Invoke(this, EventArgs.Empty);
        }
    }

    void FollowActivity(bool always = false)
    {
        lock (this.usedPositionIds)
        {
            if (!always && this.running == this.bot.IsActive)
                return;
            this.running = this.bot.IsActive;
            this.Refresh();
        }
    }

    /// <summary>Stops looking at the bot's activity (on Dispose).</summary>
    protected void StopFollowingActivity() => this.activityWatch?.Dispose();
}
