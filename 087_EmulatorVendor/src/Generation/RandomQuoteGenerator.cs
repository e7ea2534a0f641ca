/*
 * Produces a stream of random order books and trades around a drifting mid price. Each
 * GenerateQuotes call jitters BasePrice and shifts it so the whole ladder fits the price bounds.
 * It then builds ask levels upward and bid levels downward, and reports as trades the previous
 * book's levels that the new best prices have crossed. The new book is kept as previousDom and its
 * mid price becomes the next BasePrice, so successive calls depend on each other through those two
 * fields.
 */
using System;
using System.Collections.Generic;
using EmulatorBasedHelper;
using EmulatorVendor;
using TradingEmulator;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using System.Linq;

namespace EmulatorVendor.Generation;

internal sealed class RandomQuoteGenerator : QuoteGeneratorBase
{
    #region Fields

    /// <summary>
    /// When false, only the first level on each side gets a random offset, and deeper levels sit
    /// one MinPriceChange apart.
    /// </summary>
    public bool RandomizeAllLevels;
    private double basePrice;
    private int level2LevelsCount;

    private DomWrapper previousDom;
    private readonly RandomGenerationSettings settings;
    private readonly Random random;

    #endregion

    #region Properties

    public double BasePrice
    {
        get => basePrice;
        set => basePrice = value;
    }

    public int Level2LevelsCount
    {
        get => level2LevelsCount;
        set => level2LevelsCount = value;
    }

    #endregion

    #region Constructors

    public RandomQuoteGenerator(MessageSymbol symbol, RandomGenerationSettings generationSettings)
        : base(symbol)
    {
        settings = generationSettings;
        random = new Random();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Level2LevelsCount must be at least 1, since bestAsk and bestBid are dereferenced to compute
    /// the new mid price. The returned list holds the trades first and the book last.
    /// </summary>
    public IEnumerable<QuotesHolder> GenerateQuotes()
    {
        double price = BasePrice + RandomExtensions.NextInRange(random, -settings.MaxPriceChange, settings.MaxPriceChange);
        price = KeepInRange(price, Level2LevelsCount);

        var asks = GenerateLevels(price, 1, Level2LevelsCount);
        var bids = GenerateLevels(price, -1, Level2LevelsCount);
        var bestAsk = asks.FirstOrDefault();
        var bestBid = bids.FirstOrDefault();
        // Passes previousDom before it is replaced, so trades come from the book built by the
        // previous call, and the first call yields none.
        var trades = GenerateTrades(bestBid?.Price, bestAsk?.Price, previousDom);

        var dom = new DomWrapper
        {
            SymbolId = MessageSymbol.Id,
            QuoteTime = Core.Instance.TimeUtils.DateTimeUtcNow,
            Asks = asks,
            Bids = bids
        };

        BasePrice = (bestAsk.Price + bestBid.Price) / 2;
        previousDom = dom;

        var quotes = trades
            .Select(trade => new QuotesHolder
            {
                Last = trade
            })
            .ToList();

        quotes.Add(new QuotesHolder
        {
            Dom = dom
        });

        return quotes;
    }

    /// <summary>
    /// Shifts the price so that price plus or minus span, the level count times MaxPriceChange,
    /// fits within the bounds, reflecting any overshoot. With supremum 110, 5 levels and
    /// MaxPriceChange 1, price 107 gives top 112 and becomes 110 - 2 - 5 = 103, so top is 108.
    /// </summary>
    private double KeepInRange(double price, int levelsCount)
    {
        double span = levelsCount * settings.MaxPriceChange;
        double top = price + span;

        if (!double.IsNaN(settings.PriceSupremum)
            && top > settings.PriceSupremum)
        {
            price = settings.PriceSupremum - (top - settings.PriceSupremum) - span;
        }

        double bottom = price - span;

        if (!double.IsNaN(settings.PriceInfinum)
            && bottom < settings.PriceInfinum)
        {
            price = settings.PriceInfinum - bottom + settings.PriceInfinum + span;
        }

        return price;
    }

    /// <summary>
    /// direction +1 builds asks and -1 builds bids. From start 100 with MinPriceChange 0.01, a
    /// first offset of 0.2 and RandomizeAllLevels off, three ask levels land at 100.2, 100.21 and
    /// 100.22 before rounding, with Ids 0, 1 and 2.
    /// </summary>
    private List<PriceLevelItem> GenerateLevels(double startPrice, int direction, int levelsCount)
    {
        var levels = new List<PriceLevelItem>();
        double price = startPrice;

        for (int index = 0; index < levelsCount; index++)
        {
            if (RandomizeAllLevels
                || index == 0)
            {
                price += direction * RandomExtensions.NextInRange(random, settings.MinPriceChange, settings.MaxPriceChange);
            }
            else
            {
                price += direction * settings.MinPriceChange;
            }

            double size = RandomExtensions.NextInRange(random, settings.MinVolume, settings.MaxVolume);

            var level = new PriceLevelItem
            {
                Id = index.ToString(),
                Price = RandomExtensions.RoundToStep(price, settings.MinPriceChange),
                Size = RandomExtensions.RoundToStep(size, settings.MinVolume)
            };

            levels.Add(level);
        }
        
        return levels;
    }

    /// <summary>
    /// A previous ask below the new best bid becomes a buy trade, and a previous bid above the new
    /// best ask becomes a sell trade. Each trade takes the old level's price and size, snapped to
    /// the steps.
    /// </summary>
    private List<Last> GenerateTrades(double? bestBidPrice, double? bestAskPrice, DomWrapper dom)
    {
        var trades = new List<Last>();

        if (previousDom == null)
        {
            return trades;
        }

        if (!bestAskPrice.HasValue
            || !bestBidPrice.HasValue)
        {
            return trades;
        }

        var time = Core.Instance.TimeUtils.DateTimeUtcNow;

        foreach (var ask in dom.Asks)
        {
            if (ask.Price >= bestBidPrice)
            {
                continue;
            }

            double askPrice = RandomExtensions.RoundToStep(ask.Price, settings.MinPriceChange);
            double askSize = RandomExtensions.RoundToStep(ask.Size, settings.MinVolume);
            // Each trade is one tick later than the one before, so timestamps stay distinct and in
            // order.
            time = time.AddTicks(1);

            var askTrade = new Last(MessageSymbol.Id, askPrice, askSize, time)
            {
                AggressorFlag = AggressorFlag.Buy
            };

            trades.Add(askTrade);
        }

        foreach (var bid in dom.Bids)
        {
            if (bid.Price <= bestAskPrice)
            {
                continue;
            }

            double bidPrice = RandomExtensions.RoundToStep(bid.Price, settings.MinPriceChange);
            double bidSize = RandomExtensions.RoundToStep(bid.Size, settings.MinVolume);
            time = time.AddTicks(1);

            var bidTrade = new Last(MessageSymbol.Id, bidPrice, bidSize, time)
            {
                AggressorFlag = AggressorFlag.Sell
            };

            trades.Add(bidTrade);
        }

        return trades;
    }

    #endregion
}
