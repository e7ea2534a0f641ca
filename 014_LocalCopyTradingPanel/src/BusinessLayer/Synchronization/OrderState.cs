/*
 * Records which order statuses have been seen as flags that stay set once raised; only IsOpened is
 * cleared again, by a fill, a cancel or a refusal.
 */
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.Synchronization;

public class OrderState
{
    public bool IsOpened
    {
        get;
        private set;
    }

    public bool IsPartialFilled
    {
        get;
        private set;
    }

    public bool IsFilled
    {
        get;
        private set;
    }

    public bool IsCancelled
    {
        get;
        private set;
    }

    public void Update(OrderStatus status)
    {
        // Statuses not listed here leave every flag as it was. IsPartialFilled is never cleared,
        // so a partially filled then filled order shows both IsPartialFilled and IsFilled.
        switch (status)
        {
            case OrderStatus.Opened:
                IsOpened = true;
                break;

            case OrderStatus.PartiallyFilled:
                IsPartialFilled = true;
                break;

            case OrderStatus.Filled:
                IsFilled = true;
                IsOpened = false;
                break;

            case OrderStatus.Cancelled:
                IsCancelled = true;
                IsOpened = false;
                break;

            case OrderStatus.Refused:
                IsOpened = false;
                break;
        }
    }
}
