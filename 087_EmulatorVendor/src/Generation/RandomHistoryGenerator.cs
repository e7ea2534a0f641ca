/*
 * Builds a random price path between two fixed points and turns it into last-trade, tick or bar
 * history items. GenerateXValues spaces the time values from StartPoint.X to EndPoint.X.
 * GeneratePoints then walks the price by random changes: freely over the first half, and in the
 * second half with a periodic correction that pulls it toward EndPoint.Y, reflecting it back
 * inside the configured bounds at each step. The Create methods read the shared Points list, so
 * GeneratePoints must run first, and they draw fresh random spreads, volumes or bar extremes for
 * each point. Every loop checks the cancellation token and stops early, keeping what was already
 * built.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using EmulatorVendor;

using TradingPlatform.BusinessLayer;

namespace EmulatorVendor.Generation;

internal class RandomHistoryGenerator
{
    #region Constants

    /// <summary>
    /// Sets how many second-half steps bank correction before it is applied. With half = 350 the
    /// period is 3, so three steps accumulate and the fourth applies the total.
    /// </summary>
    private const int CorrectionPeriodDivisor = 100;

    #endregion

    #region Fields

    private Random randomGenerator;
    private List<PricePoint> points;
    /// <summary>
    /// StartPoint and EndPoint must be set before GeneratePoints. The path begins at StartPoint.Y,
    /// and its last X is EndPoint.X.
    /// </summary>
    private PricePoint startPoint;
    private PricePoint endPoint;
    private readonly RandomGenerationSettings settings;
    /// <summary>
    /// These are the bounds of the random gap between consecutive X values. Both start as NaN,
    /// which makes GenerateXValues return no values, and equal bounds give a fixed step.
    /// </summary>
    private double minXStep;
    private double maxXStep;

    #endregion

    #region Properties

    private Random RandomGenerator
    {
        get => randomGenerator;
        set => randomGenerator = value;
    }

    internal List<PricePoint> Points
    {
        get => points;
        private set => points = value;
    }

    internal PricePoint StartPoint
    {
        get => startPoint;
        set => startPoint = value;
    }

    internal PricePoint EndPoint
    {
        get => endPoint;
        set => endPoint = value;
    }

    internal double MinXStep
    {
        get => minXStep;
        set => minXStep = value;
    }

    internal double MaxXStep
    {
        get => maxXStep;
        set => maxXStep = value;
    }

    #endregion

    #region Constructors

    public RandomHistoryGenerator(RandomGenerationSettings generationSettings)
    {
        MinXStep = double.NaN;
        MaxXStep = double.NaN;
        settings = generationSettings;
        RandomGenerator = new Random();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Steps from StartPoint.X toward EndPoint.X in either direction and appends EndPoint.X last,
    /// unless both steps are NaN or the token is cancelled. For example, with start 0, end 10 and
    /// both steps 3, stepsCount is 3.33, which allows four passes giving 0, 3, 6 and 9. x then
    /// reaches 12, passes 10 and stops, and 10 is appended.
    /// </summary>
    private List<double> GenerateXValues(CancellationToken token)
    {
        var values = new List<double>();

        if (double.IsNaN(MaxXStep)
            && double.IsNaN(MinXStep))
        {
            return values;
        }

        // The pass count comes from MaxXStep, so with smaller random steps the loop can end before
        // x reaches EndPoint.X.
        double stepsCount = (EndPoint.X - StartPoint.X) / MaxXStep;
        // direction is -1 when EndPoint.X lies before StartPoint.X. Multiplying by it makes
        // stepsCount positive for the loop bound.
        int direction = Math.Sign(stepsCount);
        stepsCount *= direction;
        double x = StartPoint.X;
        double endX = EndPoint.X;
        double step = MinXStep;
        bool randomStep = !(MinXStep == MaxXStep);

        for (int index = 0; index < stepsCount; index++)
        {
            if (token.IsCancellationRequested)
            {
                return values;
            }

            values.Add(x);

            if (randomStep)
            {
                step = RandomExtensions.NextInRange(RandomGenerator, MinXStep, MaxXStep);
            }

            x += direction * step;

            // Leaves the loop once x passes EndPoint.X, so no generated value lies beyond it.
            if ((direction > 0
                    && x > endX)
                || (direction < 0
                    && x < endX))

            {
                break;
            }
        }

        values.Add(EndPoint.X);

        return values;
    }

    /// <summary>
    /// Replaces Points with a fresh path over the generated X values, starting from StartPoint.Y.
    /// Each step adds a uniform change in [-MaxPriceChange, MaxPriceChange) and reflects the result
    /// into the price bounds.
    /// </summary>
    public void GeneratePoints(CancellationToken token)
    {
        Points = new List<PricePoint>();
        var xValues = GenerateXValues(token);

        if (token.IsCancellationRequested)
        {
            return;
        }

        double price = StartPoint.Y;

        // The first half walks freely. The remaining values, one more than half when the count is
        // odd, are corrected toward EndPoint.Y; a count of 5 gives 2 free steps and 3 corrected
        // ones.
        int half = xValues.Count / 2;

        for (int index = 0; index < half; index++)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            double x = xValues[index];

            price += RandomExtensions.NextInRange(RandomGenerator, -settings.MaxPriceChange, settings.MaxPriceChange);
            price = ReflectIntoRange(price);
            Points.Add(new PricePoint(x, price));
        }

        // Spreads the remaining gap evenly: price 100 at the midpoint, EndPoint.Y 104 and half 4
        // give 1 per step. When half is 0 the division gives infinity, or NaN if the gap is also
        // 0.
        double correctionPerStep = (EndPoint.Y - price) / half;
        double accumulatedCorrection = 0;
        int correctionCounter = 0;

        // Below 100 second-half steps this is raised to 1, so the accumulated correction is
        // applied and reset on every other step.
        int correctionPeriod = Math.Max(1, half / CorrectionPeriodDivisor);

        for (int index = half; index < xValues.Count; index++)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            double x = xValues[index];

            double change = RandomExtensions.NextInRange(RandomGenerator, -settings.MaxPriceChange, settings.MaxPriceChange);
            price += change;

            // Correction is skipped when correctionPerStep is NaN, which only happens when half
            // and the remaining gap are both zero.
            if (!double.IsNaN(correctionPerStep))
            {
                if (correctionCounter < correctionPeriod)
                {
                    // Banking the drift minus the change just made means applying the bank on the
                    // next step undoes those random changes and adds the drift in their place.
                    // With period 1, drift 1 and changes +0.4 then -0.2, the bank is 0.6, and the
                    // two steps move the price by 0.8: the drift plus the second change.
                    accumulatedCorrection += correctionPerStep - change;
                    correctionCounter++;
                }
                else
                {
                    price += accumulatedCorrection;
                    accumulatedCorrection = 0;
                    correctionCounter = 0;
                }
            }

            price = ReflectIntoRange(price);
            Points.Add(new PricePoint(x, price));
        }
    }

    /// <summary>
    /// Mirrors a price that crosses a bound back inside by the same distance, and ignores a NaN
    /// bound. With an infimum of 100, 97 becomes 103; with a supremum of 110, 112 becomes 108.
    /// </summary>
    private double ReflectIntoRange(double price)
    {
        if (!Double.IsNaN(settings.PriceInfinum)
            && price < settings.PriceInfinum)
        {
            price = settings.PriceInfinum - price + settings.PriceInfinum;
        }

        if (!Double.IsNaN(settings.PriceSupremum)
            && price > settings.PriceSupremum)
        {
            price = settings.PriceSupremum - (price - settings.PriceSupremum);
        }

        return price;
    }

    /// <summary>
    /// Turns each point into a last-trade item. X is truncated to whole ticks, the price is snapped
    /// to MinPriceChange, and a random volume between MinVolume and MaxVolume is snapped to
    /// MinVolume. Points must already hold a path from GeneratePoints.
    /// </summary>
    internal IList<IHistoryItem> CreateLastItems(CancellationToken token)
    {
        var items = new List<IHistoryItem>();

        for (int index = 0; index < Points.Count; index++)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var point = Points[index];
            double volume = RandomExtensions.NextInRange(RandomGenerator, settings.MinVolume, settings.MaxVolume);

            items.Add(new HistoryItemLast
            {
                TicksLeft = (long)point.X,
                Price = RandomExtensions.RoundToStep(point.Y, settings.MinPriceChange),
                Volume = RandomExtensions.RoundToStep(volume, settings.MinVolume)
            });
        }

        return items;
    }

    /// <summary>
    /// Builds a quote around each point. The ask sits above Y and the bid below it by independent
    /// random offsets between MinPriceChange and MaxPriceChange, so before rounding the spread is
    /// at least twice MinPriceChange.
    /// </summary>
    internal IList<IHistoryItem> CreateTickItems(CancellationToken token)
    {
        var items = new List<IHistoryItem>();

        for (int index = 0; index < Points.Count; index++)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var point = Points[index];

            double ask = point.Y + RandomExtensions.NextInRange(RandomGenerator, settings.MinPriceChange, settings.MaxPriceChange);
            double bid = point.Y - RandomExtensions.NextInRange(RandomGenerator, settings.MinPriceChange, settings.MaxPriceChange);

            double askSize = RandomExtensions.NextInRange(RandomGenerator, settings.MinVolume, settings.MaxVolume);
            double bidSize = RandomExtensions.NextInRange(RandomGenerator, settings.MinVolume, settings.MaxVolume);

            items.Add(new HistoryItemTick
            {
                TicksLeft = (long)point.X,
                Ask = RandomExtensions.RoundToStep(ask, settings.MinPriceChange),
                Bid = RandomExtensions.RoundToStep(bid, settings.MinPriceChange),
                AskSize = RandomExtensions.RoundToStep(askSize, settings.MinVolume),
                BidSize = RandomExtensions.RoundToStep(bidSize, settings.MinVolume)
            });
        }

        return items;
    }

    /// <summary>
    /// Each point is a bar's close. Its open is the previous point's close, or a random offset from
    /// Y for the first bar, so consecutive bars join without gaps.
    /// </summary>
    internal IList<IHistoryItem> CreateBarItems(CancellationToken token)
    {
        var items = new List<IHistoryItem>();

        for (int index = 0; index < Points.Count; index++)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var point = Points[index];
            double close = point.Y;
            double open;

            if (index == 0)
            {
                open = point.Y + RandomExtensions.NextInRange(RandomGenerator, -settings.MaxPriceChange, settings.MaxPriceChange);
            }
            else
            {
                open = Points[index - 1].Y;
            }

            double high = point.Y + RandomExtensions.NextInRange(RandomGenerator, -settings.MaxPriceChange, settings.MaxPriceChange);
            // Raising high and lowering low to the open and close keeps low <= open, close <=
            // high, even when the random offsets land inside the body.
            high = Math.Max(high, Math.Max(open, close));

            double low = point.Y + RandomExtensions.NextInRange(RandomGenerator, -settings.MaxPriceChange, settings.MaxPriceChange);
            low = Math.Min(low, Math.Min(open, close));

            // Ticks is drawn as a double and truncated to int.
            double ticks = RandomExtensions.NextInRange(RandomGenerator, settings.MinTicks, settings.MaxTicks);
            double volume = RandomExtensions.NextInRange(RandomGenerator, settings.MinVolume, settings.MaxVolume);

            items.Add(new HistoryItemBar
            {
                TicksLeft = (long)point.X,
                Open = RandomExtensions.RoundToStep(open, settings.MinPriceChange),
                Close = RandomExtensions.RoundToStep(close, settings.MinPriceChange),
                High = RandomExtensions.RoundToStep(high, settings.MinPriceChange),
                Low = RandomExtensions.RoundToStep(low, settings.MinPriceChange),
                Ticks = (int)ticks,
                Volume = RandomExtensions.RoundToStep(volume, settings.MinVolume)
            });
        }

        return items;
    }
    #endregion
}
