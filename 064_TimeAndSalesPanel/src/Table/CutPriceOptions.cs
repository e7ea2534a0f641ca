/*
 * Holds the two price-trimming settings, a flag and a digit count, and raises Changed whenever
 * either one is set to a different value.
 */
using System;

namespace TimeAndSalesPanel;

class CutPriceOptions
{
    private bool cutPrice;
    public bool CutPrice
    {
        get => cutPrice;
        set
        {
            // Assigning the current value again raises nothing, so handlers run only on real
            // changes.
            if (cutPrice != value)
            {
                cutPrice = value;
                changed?.Invoke();
            }
        }
    }

    private int cutDigitsCount;
    public int CutDigitsCount
    {
        get => cutDigitsCount;
        set
        {
            if (cutDigitsCount != value)
            {
                cutDigitsCount = value;
                changed?.Invoke();
            }
        }
    }

    private Action changed;
    public event Action Changed
    {
        add => changed += value;
        remove => changed -= value;
    }

    public void SubscribeOnChanged(Action handler) => Changed += handler;
}
