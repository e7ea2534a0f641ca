using System;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// The processors as the bot drives its algorithm: 쒵 starts, 쓢 follows the bot's activity, and losing the lead
/// account's connection while active stops the algorithm, which the bot hears through the stopped event. The bot's own
/// activity notice compares the changed property's name with a hidden string, so the processor also looks at the bot's
/// activity itself, once a second, and refreshes when it changed.
/// </summary>
abstract partial class RequestProcessorBase : 쓠쓳
{
    event EventHandler stopped;
    Timer activityWatch;
    bool running;

    void 쓠쓳.쒵()
    {
        this.running = this.bot.IsActive;
        this.Start();
        this.activityWatch ??= new Timer(_ => this.FollowActivity(), null, TimerPeriod, TimerPeriod);
    }

    void 쓠쓳.쓢() => this.FollowActivity(true);

    void 쓠쓳.쒵(EventHandler e) => this.stopped += e;

    void 쓠쓳.쓢(EventHandler e) => this.stopped -= e;

    Connection 쓠쓳.ParenorviFenion
    {
        get => this.ParenorviFenion;
        set
        {
            bool lost = value == null && this.ParenorviFenion != null && this.bot.IsActive;
            this.ParenorviFenion = value;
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
