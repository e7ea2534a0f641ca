using System;
using TradingPlatform.BusinessLayer.Utils;

namespace AccountPerformancePanel
{
    /// <summary>
    /// Type of account performance item.
    /// </summary>
	public enum AccountPerformanceItemType
    {
        /// <summary>
        /// Calculation type of trade amount.
        /// </summary>
        CalculationType,

        /// <summary>
        /// Profit factor of account.
        /// </summary>
        ProfitFactor,

        /// <summary>
        /// Recovery factor of account.
        /// </summary>
        RecoveryFactor,

        /// <summary>
        /// Win-loss ratio of account.
        /// </summary>
        WinLossRatio,

        /// <summary>
        /// Max drawdown of account.
        /// </summary>
        Drawdown,

        /// <summary>
        /// Totatl trades count.
        /// </summary>
        TotalTradesCount,

        /// <summary>
        /// Total generated profit or loss.
        /// </summary>
        TotalProfitLoss,

        /// <summary>
        /// Generated fees in account currency.
        /// </summary>
        Fee,

        /// <summary>
        /// Generated profit trades count.
        /// </summary>
        WinTradesCount,

        /// <summary>
        /// Generated profit in account currency.
        /// </summary>
        Profit,

        /// <summary>
        /// Win trades streak.
        /// </summary>
        WinStreak,

        /// <summary>
        /// Generated loss trades count.
        /// </summary>
        LossTradesCount,

        /// <summary>
        /// Generated loss in account currency.
        /// </summary>
        Loss,

        /// <summary>
        /// Loss trades streak.
        /// </summary>
        LossStreak
    }
}
