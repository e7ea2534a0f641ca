namespace HistoryProcessorPointsAndFigures
{
#nullable enable

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using PointsAndFigures;
  using TextResources;
  using TradingPlatform.BusinessLayer;

  /// <summary>
  /// Builds point-and-figure columns on top of an inner time or tick processor. Each finished
  /// source item is turned into zero or more column changes, and each change is a pair: a new
  /// column, or an update to the current one.
  /// </summary>
  public class HistoryProcessorPointsAndFigures : HistoryProcessor
  {
    private IHistoryProcessor? innerProcessor;
    private HistoryItemBar? currentBar;
    private IHistoryItem? lastSourceItem;
    private Symbol? symbol;
    private HistoryAggregationPointsAndFigures? aggregation;
    private HistoryType historyType;
    private Direction? direction;
    private IHistoryItem? pendingItem;

    public static new HistoryAggregation GetInfo()
        => new HistoryAggregationPointsAndFigures(Period.MIN1, HistoryType.Last, 5, 3, PointsAndFiguresStyle.Classic);

    /// <summary>
    /// The signature and assembly checks run once, before the type is first used.
    /// </summary>
    static HistoryProcessorPointsAndFigures()
    {
      SignatureVerifier.Verify(typeof(Core).Assembly.Location);
      SignatureVerifier.Verify(typeof(HistoryProcessorPointsAndFigures).Assembly.Location);
      AssemblyVerifier.Verify(typeof(Core).Assembly, typeof(HistoryProcessorPointsAndFigures).Assembly);
    }

    public override SubscribeQuoteType? GetSubscribeQuoteType
        => this.innerProcessor!.GetSubscribeQuoteType;

    /// <summary>
    /// Any earlier inner processor is released before the aggregation is checked. If the
    /// aggregation is not point-and-figure, the processor is left with no inner processor.
    /// </summary>
    public override void Initialize(HistoryRequestParameters historyRequestParameters)
    {
      base.Initialize(historyRequestParameters);

      this.ReleaseProcessor();

      if (!(historyRequestParameters.Aggregation is HistoryAggregationPointsAndFigures aggregation))
        return;

      this.aggregation = aggregation;
      this.historyType = aggregation.HistoryType;

      HistoryAggregation? historyAggregation = null;

      // A tick period of 1 reads raw ticks. A larger multiplier groups that many ticks into bars,
      // and any other base period uses time bars.
      if (aggregation.Period.BasePeriod == BasePeriod.Tick)
      {
        if (aggregation.Period.PeriodMultiplier == 1)
          historyAggregation = new HistoryAggregationTick(aggregation.HistoryType);
        else
          historyAggregation = new HistoryAggregationTickBars(aggregation.Period.PeriodMultiplier, aggregation.HistoryType);
      }
      else
        historyAggregation = new HistoryAggregationTime(aggregation.Period, aggregation.HistoryType);

      // The copy carries the source aggregation, so the caller's parameters keep the
      // point-and-figure aggregation.
      HistoryRequestParameters copy = historyRequestParameters.Copy;
      copy.Aggregation = historyAggregation;

      this.innerProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(copy);

      if (this.innerProcessor == null)
        throw new InvalidOperationException(TextTable.AggregationCreationError() + aggregation.Period);

      // Handlers are attached after the null check. ReleaseProcessor detaches these same two
      // handlers.
      this.innerProcessor.NewHistoryItem += new HistoryEventHandler(this.Processor_NewHistoryItem);
      this.innerProcessor.HistoryItemUpdated += new HistoryEventHandler(this.Processor_HistoryItemUpdated);
      this.symbol = historyRequestParameters.Symbol;
    }

    public override void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters)
    {
      this.innerProcessor?.CorrectHistoryRequestBorders(historyRequestParameters);
    }

    public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
    {
      if (historyHolder == null)
        throw new ArgumentNullException(TextTable.HistoryHolderParameter());

      if (historyHolder.History == null)
        throw new ArgumentNullException(TextTable.HistoryParameter());

      IList<IHistoryItem> historyItemList1 = this.innerProcessor.AggregateHistory(historyHolder);
      List<IHistoryItem> historyItemList2 = new List<IHistoryItem>();

      // A column held back from the previous partial load is put first again. That way an update
      // pair from this chunk can overwrite it in place.
      if (this.pendingItem != null)
      {
        historyItemList2.Add(this.pendingItem);
        this.pendingItem = (IHistoryItem?)null;
      }

      // The last inner item may still be forming, so it is skipped here. It is kept as
      // lastSourceItem and processed when the inner processor reports the next new item.
      for (int index = 0; index < historyItemList1.Count - 1; ++index)
      {
        IHistoryItem historyItem = historyItemList1[index];

        foreach ((IHistoryItem? Item1, IHistoryItem? Item2) in this.GenerateMatrix(historyItem))
        {
          IHistoryItem? a = Item1;
          IHistoryItem? b = Item2;

          // An update refers to the current column object, which is the last column emitted, so it
          // replaces the last entry.
          if (b != null)
            historyItemList2[historyItemList2.Count - 1] = b;

          // The update is applied before the new column is added, so on a reversal the old column
          // is finalised before the next one follows it.
          if (a != null)
            historyItemList2.Add(a);
        }
      }

      this.lastSourceItem = historyItemList1.LastOrDefault<IHistoryItem>();

      // While loading is incomplete, the newest column can still grow, so it is held back in
      // pendingItem rather than returned.
      if (historyHolder.ProgressPercent < 100)
      {
        this.pendingItem = historyItemList2.LastOrDefault<IHistoryItem>();

        if (this.pendingItem != null)
          historyItemList2.Remove(this.pendingItem);
      }

      return (IList<IHistoryItem>)historyItemList2;
    }

    public override void ProcessQuote(MessageQuote messageQuote) => this.innerProcessor?.ProcessQuote(messageQuote);

    public override void Dispose()
    {
      this.ReleaseProcessor();
      base.Dispose();
    }

    /// <summary>
    /// A new inner item means the previous one is complete, so the previous one is turned into
    /// columns now and the new one waits.
    /// </summary>
    private void Processor_NewHistoryItem(object sender, HistoryEventArgs args)
    {
      if (this.lastSourceItem != null)
      {
        foreach ((IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated) in this.GenerateMatrix(this.lastSourceItem))
        {
          IHistoryItem? a = NewHistoryItem;
          IHistoryItem? b = HistoryItemUpdated;

          if (b != null)
            this.OnHistoryItemUpdated(new HistoryEventArgs()
            {
              HistoryItem = b
            });

          if (a != null)
            this.OnNewHistoryItem(new HistoryEventArgs() { HistoryItem = a });
        }
      }

      this.lastSourceItem = args.HistoryItem;
    }

    /// <summary>
    /// The item is replaced with null and forwarded only once a column exists, so listeners are
    /// told to refresh without getting a source bar.
    /// </summary>
    private void Processor_HistoryItemUpdated(object sender, HistoryEventArgs args)
    {
      this.lastSourceItem = args.HistoryItem;

      if (this.currentBar == (HistoryItemBar)null)
        return;

      args.HistoryItem = (IHistoryItem)null;
      this.OnHistoryItemUpdated(args);
    }

    /// <summary>
    /// TicksRight is kept at least one tick past TicksLeft, so a column never has zero or negative
    /// width.
    /// </summary>
    private HistoryItemBar CreateBar(long ticksLeft, long ticksRight, double openClose)
    {
      HistoryItemBar historyItemBar = new HistoryItemBar();
      ((HistoryItem)historyItemBar).TicksLeft = ticksLeft;
      ((HistoryItem)historyItemBar).TicksRight = Math.Max(ticksLeft + 1L, ticksRight);
      historyItemBar.Open = openClose;
      historyItemBar.High = openClose;
      historyItemBar.Low = openClose;
      historyItemBar.Close = openClose;

      return historyItemBar;
    }

    /// <summary>
    /// Classic style uses only the close price. The other style feeds both high and low, in an
    /// order chosen by direction.
    /// </summary>
    private List<(IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated)> GenerateMatrix(
      IHistoryItem historyItem)
    {
      List<(IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated)> valueTupleList = new List<(IHistoryItem?, IHistoryItem?)>();

      if (this.aggregation.Style == PointsAndFiguresStyle.Classic)
      {
        if (!HistoryItemExtensions.TryGetBar(historyItem, this.symbol, this.historyType, out PriceBar bar))
          return valueTupleList;

        (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple = this.ProcessBar((PricePoint)bar);
        valueTupleList.Add(valueTuple);
      }
      else
      {
        if (!HistoryItemExtensions.TryGetBar(historyItem, this.symbol, this.historyType, out PriceBar bar))
          return valueTupleList;

        // A bar with equal high and low is processed once, as a single price.
        if (bar.High == bar.Low)
        {
          PriceBar bar1 = bar with { Price = bar.High };
          (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple = this.ProcessBar((PricePoint)bar1);
          valueTupleList.Add(valueTuple);
        }
        else
        {
          // Direction.Up is 0. Before any direction exists, an open below the close counts as Up.
          int num = !this.direction.HasValue ? (int)(historyItem[PriceType.Open] < historyItem[PriceType.Close] ? Direction.Up : Direction.Down) : (int)this.direction.Value;

          PriceBar highBar = bar with { Price = bar.High };
          PriceBar lowBar = bar with { Price = bar.Low };

          // When going up, the high is applied first and the low second, as a possible reversal.
          // When going down, the order is the reverse. The second call is a side effect, so volume
          // is not counted twice.
          if (num == 0)
          {
            (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple1 = this.ProcessBar((PricePoint)highBar);
            valueTupleList.Add(valueTuple1);
            (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple2 = this.ProcessBar((PricePoint)lowBar, true);
            valueTupleList.Add(valueTuple2);
          }
          else
          {
            (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple1 = this.ProcessBar((PricePoint)lowBar);
            valueTupleList.Add(valueTuple1);
            (IHistoryItem? Item1, IHistoryItem? Item2) valueTuple2 = this.ProcessBar((PricePoint)highBar, true);
            valueTupleList.Add(valueTuple2);
          }
        }
      }

      return valueTupleList;
    }

    /// <summary>
    /// Returns the pair as (new column, updated column); either may be null.
    /// </summary>
    private (IHistoryItem? Item1, IHistoryItem? Item2) ProcessBar(
      PricePoint bar,
      bool isSideEffect = false)
    {
      HistoryItemBar? historyItemBar1 = (HistoryItemBar?)null;
      HistoryItemBar? historyItemBar2 = (HistoryItemBar?)null;

      if (this.currentBar is null)
        this.currentBar = this.CreateBar(bar.TicksLeft, bar.TicksRight, bar.Price);

      if (!double.IsNaN(bar.OpenInterest))
        this.currentBar.OpenInterest = bar.OpenInterest;

      if (!double.IsNaN(bar.FundingRate))
        this.currentBar.FundingRate = bar.FundingRate;

      // No direction yet means the first column is still flat. Volume is collected until the price
      // has moved BoxSize*Reversal ticks from the start.
      if (!this.direction.HasValue)
      {
        if (!isSideEffect)
        {
          this.currentBar.Volume += bar.Volume;
          this.currentBar.QuoteAssetVolume += bar.QuoteAssetVolume;
          this.currentBar.Ticks += bar.Ticks;
        }

        double num10 = this.symbol.CalculateTicks(this.currentBar.Close, bar.Price);

        // For example, with BoxSize 5 and Reversal 3, the threshold is 15 ticks. A move of 17
        // ticks passes it, and the close is set 17/5*5 = 15 ticks away, in whole boxes only.
        if (Math.Abs(num10) >= (double)(this.aggregation.BoxSize * this.aggregation.Reversal))
        {
          this.currentBar.TicksRight = Math.Max(((HistoryItem)this.currentBar).TicksLeft + 1L, bar.TicksRight);
          this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Close, (double)((int)num10 / this.aggregation.BoxSize * this.aggregation.BoxSize));
          this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
          this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
          ((HistoryItem)this.currentBar).SetData(TextTable.DirectionKey(), (object)(num10 > 0.0 ? TextTable.UpLabel() : TextTable.DownLabel()));
          // The first column is returned as new once it gets a direction. Before that it is never
          // emitted.
          historyItemBar1 = this.currentBar;
          this.direction = new Direction?(num10 > 0.0 ? Direction.Up : Direction.Down);
        }
      }
      else
      {
        // The ticks are signed so that a positive value always means the move continues the
        // current direction, whether Up or Down.
        double num11;
        if (this.direction.GetValueOrDefault() == Direction.Up & this.direction.HasValue)
          num11 = this.symbol.CalculateTicks(this.currentBar.Close, bar.Price);
        else
          num11 = this.symbol.CalculateTicks(bar.Price, this.currentBar.Close);

        this.ApplyMove(bar, num11, isSideEffect, out historyItemBar2, out historyItemBar1);
      }

      return new ValueTuple<IHistoryItem?, IHistoryItem?>((IHistoryItem?)historyItemBar1, (IHistoryItem?)historyItemBar2);
    }

    /// <summary>
    /// Positive ticks extend the current column. Negative ticks either reverse it, when they reach
    /// BoxSize*Reversal, or only widen its time span.
    /// </summary>
    private void ApplyMove(
      PricePoint sideEffectBar,
      double ticks,
      bool isSideEffect,
      out HistoryItemBar? historyItemBarUpdated,
      out HistoryItemBar? newHistoryItem)
    {
      historyItemBarUpdated = (HistoryItemBar?)null;
      newHistoryItem = (HistoryItemBar?)null;

      // num1 moves the price with the current direction, and num2 moves it against it.
      int num1 = this.direction == Direction.Up ? 1 : -1;
      int num2 = this.direction == Direction.Up ? -1 : 1;

      if (ticks > 0.0)
      {
        if (!isSideEffect)
        {
          this.currentBar.TicksRight = Math.Max(((HistoryItem)this.currentBar).TicksLeft + 1L, sideEffectBar.TicksRight);
          this.currentBar.Volume += sideEffectBar.Volume;
          this.currentBar.QuoteAssetVolume += sideEffectBar.QuoteAssetVolume;
          this.currentBar.Ticks += sideEffectBar.Ticks;
        }

        // Integer division drops partial boxes. For example, 12 ticks with BoxSize 5 gives 2
        // boxes, so the close moves 10 ticks and 2 ticks are ignored.
        int num8 = (int)ticks / this.aggregation.BoxSize;

        if (num8 > 0)
        {
          this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Close, (double)(num1 * num8 * this.aggregation.BoxSize));
          this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
          this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
        }

        historyItemBarUpdated = this.currentBar;
      }
      else
      {
        ticks = Math.Abs(ticks);

        if (ticks >= (double)(this.aggregation.BoxSize * this.aggregation.Reversal))
        {
          // With Reversal 1, a column that never left its open is turned around in place instead
          // of starting a new one. It is marked annulled and relabelled with the new direction.
          if (this.aggregation.Reversal == 1 && this.IsFlat(this.currentBar, this.aggregation.BoxSize))
          {
            this.currentBar.TicksRight = Math.Max(((HistoryItem)this.currentBar).TicksLeft + 1L, sideEffectBar.TicksRight);
            this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Open, (double)(num2 * (int)ticks / this.aggregation.BoxSize * this.aggregation.BoxSize));
            this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
            this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
            ((HistoryItem)this.currentBar).SetData(TextTable.AnnulledKey(), (object)true);
            HistoryItemBar historyItemBar = this.currentBar;
            string name = TextTable.DirectionKey();
            string data = this.direction == Direction.Up ? TextTable.DownLabel() : TextTable.UpLabel();
            ((HistoryItem)historyItemBar).SetData(name, (object)data);

            if (!isSideEffect)
            {
              this.currentBar.Volume += sideEffectBar.Volume;
              this.currentBar.QuoteAssetVolume += sideEffectBar.QuoteAssetVolume;
              this.currentBar.Ticks += sideEffectBar.Ticks;
            }

            historyItemBarUpdated = this.currentBar;
          }
          else
          {
            // The old column is made to end one tick before the new one starts, so the two time
            // ranges do not overlap.
            this.currentBar.TicksRight = Math.Max(((HistoryItem)this.currentBar).TicksLeft + 1L, sideEffectBar.TicksLeft - 1L);
            historyItemBarUpdated = this.currentBar;
            // The new column opens one box beyond the old close and closes at the whole-box
            // reversal distance. For example, with BoxSize 5, a 17-tick reversal gives an open 5
            // ticks away and a close 15 ticks away.
            this.currentBar = new HistoryItemBar()
            {
              TicksLeft = sideEffectBar.TicksLeft,
              TicksRight = Math.Max(sideEffectBar.TicksLeft + 1L, sideEffectBar.TicksRight),
              Open = this.symbol.CalculatePrice(historyItemBarUpdated.Close, (double)(num2 * this.aggregation.BoxSize)),
              Close = this.symbol.CalculatePrice(historyItemBarUpdated.Close, (double)(num2 * (int)ticks / this.aggregation.BoxSize * this.aggregation.BoxSize)),
              Volume = sideEffectBar.Volume,
              QuoteAssetVolume = sideEffectBar.QuoteAssetVolume,
              Ticks = sideEffectBar.Ticks
            };

            // After a reversal from Up, the open is the high. After a reversal from Down, the open
            // is the low.
            this.currentBar.High = this.direction == Direction.Up ? this.currentBar.Open : this.currentBar.Close;
            this.currentBar.Low = this.direction == Direction.Up ? this.currentBar.Close : this.currentBar.Open;
            HistoryItemBar historyItemBar = this.currentBar;
            string name = TextTable.DirectionKey();
            string data = this.direction == Direction.Up ? TextTable.DownLabel() : TextTable.UpLabel();
            ((HistoryItem)historyItemBar).SetData(name, (object)data);
            newHistoryItem = this.currentBar;
          }

          this.direction = new Direction?(this.direction == Direction.Up ? Direction.Down : Direction.Up);
        }
        else
        {
          // A side-effect price that neither extends nor reverses changes nothing. A real price
          // only adds its time and volume.
          if (isSideEffect)
            return;
          this.currentBar.TicksRight = Math.Max(((HistoryItem)this.currentBar).TicksLeft + 1L, sideEffectBar.TicksRight);
          this.currentBar.Volume += sideEffectBar.Volume;
          this.currentBar.QuoteAssetVolume += sideEffectBar.QuoteAssetVolume;
          this.currentBar.Ticks += sideEffectBar.Ticks;
          historyItemBarUpdated = this.currentBar;
        }
      }
    }

    /// <summary>
    /// Only open equal to close counts as flat; boxSize is not used.
    /// </summary>
    private bool IsFlat(HistoryItemBar bar, int boxSize) => bar.Open == bar.Close;

    /// <summary>
    /// Handlers are detached before disposal, so the disposed processor cannot call back into this
    /// one.
    /// </summary>
    private void ReleaseProcessor()
    {
      if (this.innerProcessor == null)
        return;

      this.innerProcessor.NewHistoryItem -= new HistoryEventHandler(this.Processor_NewHistoryItem);
      this.innerProcessor.HistoryItemUpdated -= new HistoryEventHandler(this.Processor_HistoryItemUpdated);
      this.innerProcessor.Dispose();
      this.innerProcessor = (IHistoryProcessor?)null;
    }
  }
}
