/*
 * Marks a notification that belongs to a deal ticket and adds its state, accent colour and
 * category id.
 */
namespace NotificationCenter;
using System.Drawing;
using TradingPlatform.BusinessLayer;

internal sealed class DealTicketNotification : Notification
{
    #region Properties

    public DealTicketState State { get; set; }
    public Color AccentColour { get; set; }
    public string CategoryId { get; init; }

    #endregion
}
