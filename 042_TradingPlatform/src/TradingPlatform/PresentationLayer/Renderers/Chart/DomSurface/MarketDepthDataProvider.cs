/*
 * Keeps a list of display containers that mirrors the current symbol's order book, bids first and
 * then asks. While IsActive is true the provider listens to the symbol's Level2 updates. Each
 * update recalculates at most once per interval; otherwise it marks a pending calculation that
 * OnAsyncTimer performs later. A calculation takes asks and bids from OnExternalSource when it has
 * a subscriber, else from the symbol's aggregated depth of market. It then records the largest
 * size, refills the containers, raises OnLevel2CountChanged when they were rebuilt and raises
 * OnCalculate every time.
 */
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

public class MarketDepthDataProvider
{
    public event Action OnLevel2CountChanged;
    public event Action OnCalculate;
    public event Func<(Level2Item[], Level2Item[])> OnExternalSource;
    
    private readonly List<MarketDepthDataContainer> _dataContainers;
    /// <summary>
    /// Throttle interval of 500 ms stored as DateTime ticks (5,000,000) and compared with tick
    /// differences in IsTimeToCalculate; it stays 0 until Initialize runs.
    /// </summary>
    private long _timerInMs;
    /// <summary>
    /// UTC ticks of the last throttled calculation; only Calculate sets it.
    /// </summary>
    private long _lastCalculatedTime;
    private bool _needsCalculation;
    private int _level2Count;
    private double _maxAskBidSize;
    private double _customTickSize;
    private bool _aggregateByPrice;
    private bool _isActive;
    private Symbol _currentSymbol;
    private Level2Item[] _asks;
    private Level2Item[] _bids;

    public List<MarketDepthDataContainer> DataContainers { get => _dataContainers; }
    
    public int Level2Count
    {
        get => _level2Count;
        set => _level2Count = value;
    }

    public double MaxAskBidSize
    {
        get => _maxAskBidSize;
        private set => _maxAskBidSize = value;
    }
    
    public double CustomTickSize
    {
        get => _customTickSize;
        set => _customTickSize = value;
    }
    
    public bool AggregateByPrice
    {
        get => _aggregateByPrice;
        set => _aggregateByPrice = value;
    }

    public Symbol CurrentSymbol
    {
        get => _currentSymbol;
        set
        {
            // While active, the handler moves from the old symbol's event to the new one. While
            // inactive, the symbol is only stored and subscription waits for IsActive.
            if (IsActive)
            {
                UnsubscribeToLevel2NewEvent(_currentSymbol);
                SubscribeToLevel2NewEvent(value);
            }
            
            _currentSymbol = value;
        }
    }
    
    public bool IsActive
    {
        get => _isActive;
        set
        {
            // Assigning the current value again is ignored, which avoids a second subscription.
            if (_isActive == value)
            {
                return;
            }
            
            _isActive = value;
            
            if (value)
            {
                SubscribeToLevel2NewEvent(CurrentSymbol);
            }
            else
            {
                UnsubscribeToLevel2NewEvent(CurrentSymbol);
            }
        }
    }
    
    public MarketDepthDataProvider()
    {
        CustomTickSize = double.NaN;
        _dataContainers = new List<MarketDepthDataContainer>();
        _asks = Array.Empty<Level2Item>();
        _bids = Array.Empty<Level2Item>();
    }

    public void Initialize()
    {
        Level2Count = 0;
        MaxAskBidSize = 0;
        _timerInMs = TimeSpan.FromMilliseconds(500).Ticks;
    }
    
    public void Populate(int level2LevelsCount)
    {
        Level2Count = level2LevelsCount;
        // Passes needsCleaning true, so the container list is cleared and rebuilt and
        // OnLevel2CountChanged fires; nothing happens while inactive or without a usable symbol.
        CalculateForce(true);
    }

    public void OnAsyncTimer()
    {
        if (!IsActive)
        {
            return;
        }

        // Picks up a calculation that Calculate deferred, once the interval has passed.
        if (_needsCalculation && IsTimeToCalculate(out var ts))
        {
            CalculateForce();
        }
    }
    
    private void PopulateDataContainers(Level2Item[] askItems, Level2Item[] bidItems, bool needsCleaning)
    {
        if (needsCleaning)
        {
            DataContainers.Clear();
        }

        // Both sides are cut to the shorter length so that bids and asks fill equal halves of the
        // list.
        int minimalCount = Math.Min(bidItems.Length, askItems.Length);

        int i = 0;

        // Bids go first in reverse index order, then asks in order. Example: 3 bids and 5 asks
        // give a minimum of 3, so containers 0 to 2 get bids 2, 1, 0 and containers 3 to 5 get
        // asks 0, 1, 2.
        for (var index = minimalCount - 1; index >= 0; index--)
        {
            // Without cleaning, existing containers are reused and overwritten, and new ones are
            // added only when the list is too short.
            if (DataContainers.Count <= i)
            {
                DataContainers.Add(new MarketDepthDataContainer());
            }

            DataContainers[i]?.PopulateLevel2(bidItems[index], PriceType.Bid);
            
            i++;
        }

        i = minimalCount;
        
        for (int index = 0; index < minimalCount; index++)
        {
            if (DataContainers.Count <= i)
            {
                DataContainers.Add(new MarketDepthDataContainer());
            }
            
            DataContainers[i]?.PopulateLevel2(askItems[index], PriceType.Ask);
            
            i++;
        }
    }
    
    public void Dispose()
    {
        // Unsubscribes from the current symbol whether or not the provider is active.
        UnsubscribeToLevel2NewEvent(_currentSymbol);
    }
    
    private void SubscribeToLevel2NewEvent(Symbol symbol)
    {
        if (symbol is not null)
        {
            symbol.NewLevel2 += OnNewLevel2Handler;
        }
    }

    private void UnsubscribeToLevel2NewEvent(Symbol symbol)
    {
        if (symbol is not null)
        {
            symbol.NewLevel2 -= OnNewLevel2Handler;
        }
    }
    
    private void OnNewLevel2Handler(Symbol symbol, Level2Quote level2Quote, DOMQuote depthOfMarketQuote)
    {
        Calculate();
    }

    private void Calculate()
    {
        if (IsTimeToCalculate(out var ts))
        {
            CalculateForce();
            _lastCalculatedTime = ts;
        }
        else
        {
            _needsCalculation = true;
        }
    }

    private void CalculateForce(bool needsCleaning = false)
    {
        // A null symbol, a symbol in the Fake state or an inactive provider leaves the containers,
        // the maximum size and the events untouched.
        if (CurrentSymbol is null || CurrentSymbol.State == BusinessObjectState.Fake)
        {
            return;
        }

        if (!IsActive)
        {
            return;
        }
        
        Level2Item[] asks;
        Level2Item[] bids;

        // A subscribed external source takes precedence over the symbol's own depth of market.
        if (OnExternalSource is not null)
        {
            (asks, bids) = OnExternalSource();
        }
        else
        {
            // AggregateByPrice selects aggregation by price level; otherwise aggregation uses the
            // tick size given by CustomTickSize, which is NaN unless set. Level2Count limits the
            // number of levels, and cumulative and imbalance values are requested for the
            // containers.
            var domAggItems = CurrentSymbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections(new GetDepthOfMarketParameters
            {
                GetLevel2ItemsParameters = new GetLevel2ItemsParameters
                {
                    AggregateMethod = AggregateByPrice ? AggregateMethod.BySizeByPriceLevel : AggregateMethod.BySizeUsingTickSize,
                    CustomTickSize = CustomTickSize,
                    CalculateCumulative = true,
                    LevelsCount = Level2Count
                },
                CalculateImbalancePercent = true
            });

            
            asks = domAggItems.Asks;
            bids = domAggItems.Bids;
        }
        
        // An empty side counts as 0, so MaxAskBidSize is 0 when both sides are empty.
        var maxAskSize = asks.Any() ? asks.Max(item => item.Size) : 0;
        var maxBidSize = bids.Any() ? bids.Max(item => item.Size) : 0;

        _asks = asks;
        _bids = bids;
        MaxAskBidSize = Math.Max(maxAskSize, maxBidSize);

        // The list must hold twice the shorter side's length. For example, 10 bids and 8 asks
        // expect 16 containers, so a list of 20 is cleared and rebuilt.
        if (Math.Min(_asks.Length, _bids.Length) * 2 != DataContainers.Count)
        {
            needsCleaning = true;
        }
        
        PopulateDataContainers(_asks , _bids , needsCleaning);
        
        if (needsCleaning)
        {
            OnLevel2CountChanged?.Invoke();
        }
        
        OnCalculate?.Invoke();
    }

    private bool IsTimeToCalculate(out long ts)
    {
        // The current UTC ticks are passed out so that Calculate can record them as the last
        // calculation time.
        ts = Core.Instance.TimeUtils.DateTimeUtcNow.Ticks;

        return ts - _lastCalculatedTime > _timerInMs;
    }
}
