/*
 * Common data for a notification: its text, time and category name, plus the deal ticket it links
 * to, which can be changed later.
 */
namespace NotificationCenter;
using System;
using TradingPlatform.BusinessLayer;

internal abstract class Notification
{
    #region Properties

    public string Title { get; init; }
    public string Message { get; init; }
    public DateTime Time { get; init; }
    public string CategoryName { get; init; }

    public DealTicket DealTicket { get; set; }

    #endregion
}
