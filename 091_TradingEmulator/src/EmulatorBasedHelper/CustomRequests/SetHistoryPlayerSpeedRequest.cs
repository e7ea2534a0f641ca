using System;
using TradingPlatform.BusinessLayer;

namespace EmulatorBasedHelper.CustomRequests
{
    /// <summary>
    /// Asks a replaying emulator connection to play at another speed.
    /// </summary>
    public sealed class SetHistoryPlayerSpeedRequest : RequestParameters
    {
        public HistoryPlayerSpeed HistoryPlayerSpeed { get; set; }

        /// <summary>
        /// The pause of the Mean speed.
        /// </summary>
        public TimeSpan Delay { get; set; }

        /// <summary>
        /// At the Mean speed, the pause is made on every DelayFrequency-th quote (1: on each).
        /// </summary>
        public int DelayFrequency { get; set; } = 1;
    }
}
