/*
 * Turns the items of an inner history processor into point-and-figure columns, each a
 * HistoryItemBar whose Open and Close sit on box boundaries measured in symbol ticks. Initialize
 * picks a tick, tick-bar or time aggregation from the requested period, creates the inner
 * processor for it and subscribes to its two events; AggregateHistory needs Initialize first, as
 * it uses the inner processor, symbol and aggregation stored there. Bulk history and live items
 * take the same route: each finished source item goes through GenerateMatrix, which feeds one or
 * two prices to ProcessBar, which calls ApplyMove once a direction exists. The column under
 * construction, the current direction, the newest unfinished source item and a held-back column
 * live in fields shared by both routes.
 */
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
  /// Columns alternate between Up and Down; the newest column stays in currentBar and is changed in
  /// place, so the same object can be reported first as new and later as updated.
  /// </summary>
  public class HistoryProcessorPointsAndFigures : HistoryProcessor
  {
    /// <summary>
    /// Base processor that builds tick, tick-bar or time items for this one; set in Initialize,
    /// then disposed and cleared by ReleaseProcessor.
    /// </summary>
    private IHistoryProcessor? innerProcessor;
    /// <summary>
    /// Column being built; created lazily by ProcessBar at the first price and replaced by a new
    /// object on each reversal that opens a new column.
    /// </summary>
    private HistoryItemBar? currentBar;
    /// <summary>
    /// Newest source item, held back because the inner processor may still update it; it is turned
    /// into boxes only when the inner processor reports the next new item.
    /// </summary>
    private IHistoryItem? lastSourceItem;
    private Symbol? symbol;
    private HistoryAggregationPointsAndFigures? aggregation;
    private HistoryType historyType;
    /// <summary>
    /// Null until the first move reaches BoxSize * Reversal ticks from the starting price; from
    /// then on it flips on every reversal.
    /// </summary>
    private Direction? direction;
    /// <summary>
    /// Last column withheld from an AggregateHistory call made while loading is below 100 percent,
    /// and put back at the front of the next call's result.
    /// </summary>
    private IHistoryItem? pendingItem;

    /// <summary>
    /// Default aggregation: one-minute period, Last history and Classic style, with 5 and 3 as the
    /// remaining constructor arguments.
    /// </summary>
    public static new HistoryAggregation GetInfo()
        => new HistoryAggregationPointsAndFigures(Period.MIN1, HistoryType.Last, 5, 3, PointsAndFiguresStyle.Classic);

    /// <summary>
    /// Runs once before the type is first used, passing the assembly of Core and this assembly to
    /// the verifier calls.
    /// </summary>
    static HistoryProcessorPointsAndFigures()
    {
      SignatureVerifier.Verify(typeof(Core).Assembly.Location);
      SignatureVerifier.Verify(typeof(HistoryProcessorPointsAndFigures).Assembly.Location);
      AssemblyVerifier.Verify(typeof(Core).Assembly, typeof(HistoryProcessorPointsAndFigures).Assembly);
    }

    /// <summary>
    /// Quote subscription type is the inner processor's, as that processor is the one consuming the
    /// quotes.
    /// </summary>
    public override SubscribeQuoteType? GetSubscribeQuoteType
        => this.innerProcessor!.GetSubscribeQuoteType;

    public override void Initialize(HistoryRequestParameters historyRequestParameters)
    {
      base.Initialize(historyRequestParameters);

      // Drops handlers and disposes any inner processor left by an earlier Initialize, so a second
      // call does not leave two processors raising events into this one.
      this.ReleaseProcessor();

      // For any other aggregation type the method returns with no inner processor created.
      if (!(historyRequestParameters.Aggregation is HistoryAggregationPointsAndFigures aggregation))
        return;

      this.aggregation = aggregation;
      this.historyType = aggregation.HistoryType;

      HistoryAggregation? historyAggregation = null;

      // A period of one tick gives raw ticks, a larger tick multiplier gives tick bars of that
      // size (a 10-tick period gives 10-tick bars), and every other base period gives time bars of
      // the same period; all use the requested history type.
      if (aggregation.Period.BasePeriod == BasePeriod.Tick)
      {
        if (aggregation.Period.PeriodMultiplier == 1)
          historyAggregation = new HistoryAggregationTick(aggregation.HistoryType);
        else
          historyAggregation = new HistoryAggregationTickBars(aggregation.Period.PeriodMultiplier, aggregation.HistoryType);
      }
      else
        historyAggregation = new HistoryAggregationTime(aggregation.Period, aggregation.HistoryType);

      // The inner request is a Copy whose Aggregation is replaced by the base aggregation, so the
      // inner processor yields plain items instead of columns.
      HistoryRequestParameters copy = historyRequestParameters.Copy;
      copy.Aggregation = historyAggregation;

      this.innerProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(copy);

      // A failed creation throws, with the requested period appended to the message.
      if (this.innerProcessor == null)
        throw new InvalidOperationException(TextTable.AggregationCreationError() + aggregation.Period);

      // Live data reaches this processor only through these two handlers; ReleaseProcessor removes
      // them.
      this.innerProcessor.NewHistoryItem += new HistoryEventHandler(this.Processor_NewHistoryItem);
      this.innerProcessor.HistoryItemUpdated += new HistoryEventHandler(this.Processor_HistoryItemUpdated);
      this.symbol = historyRequestParameters.Symbol;
    }

    /// <summary>
    /// Request borders are the inner processor's, since it is the one that loads the source data.
    /// </summary>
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

      IList<IHistoryItem> sourceItems = this.innerProcessor.AggregateHistory(historyHolder);
      List<IHistoryItem> columns = new List<IHistoryItem>();

      // A column held back by the previous call goes first, so an update produced by the next item
      // can overwrite it through the last index.
      if (this.pendingItem != null)
      {
        columns.Add(this.pendingItem);
        this.pendingItem = null;
      }

      // The last source item is skipped here and stored below instead; it is converted only when
      // the inner processor reports the item after it. With 5 source items, indexes 0 to 3 are
      // processed now and item 4 waits.
      for (int index = 0; index < sourceItems.Count - 1; ++index)
      {
        IHistoryItem historyItem = sourceItems[index];

        // Update before add matters: on a reversal the old column is updated at the last index and
        // only then is the new column appended after it.
        foreach ((IHistoryItem? newColumn, IHistoryItem? updatedColumn) in this.GenerateMatrix(historyItem))
        {
          if (updatedColumn != null)
            columns[columns.Count - 1] = updatedColumn;

          if (newColumn != null)
            columns.Add(newColumn);
        }
      }

      // With no source items this stores null, and the next new-item event then converts nothing.
      this.lastSourceItem = sourceItems.LastOrDefault<IHistoryItem>();

      // While loading is incomplete the last column may still grow with the next chunk, so it is
      // removed from this result and kept in pendingItem.
      if (historyHolder.ProgressPercent < 100)
      {
        this.pendingItem = columns.LastOrDefault<IHistoryItem>();

        if (this.pendingItem != null)
          columns.Remove(this.pendingItem);
      }

      return columns;
    }

    /// <summary>
    /// Any items the inner processor builds from the quote come back through the two event
    /// handlers; before Initialize this does nothing.
    /// </summary>
    public override void ProcessQuote(MessageQuote messageQuote) => this.innerProcessor?.ProcessQuote(messageQuote);

    public override void Dispose()
    {
      this.ReleaseProcessor();
      base.Dispose();
    }

    /// <summary>
    /// A new source item means the previous one is final: it is converted to boxes and each change
    /// is raised as an update and then as a new item, in that order, before the new item becomes
    /// the one held back.
    /// </summary>
    private void Processor_NewHistoryItem(object sender, HistoryEventArgs args)
    {
      if (this.lastSourceItem != null)
      {
        foreach ((IHistoryItem? newColumn, IHistoryItem? updatedColumn) in this.GenerateMatrix(this.lastSourceItem))
        {
          if (updatedColumn != null)
            this.OnHistoryItemUpdated(new HistoryEventArgs()
            {
              HistoryItem = updatedColumn
            });

          if (newColumn != null)
            this.OnNewHistoryItem(new HistoryEventArgs() { HistoryItem = newColumn });
        }
      }

      this.lastSourceItem = args.HistoryItem;
    }

    /// <summary>
    /// Updates only replace the held-back item; its boxes are computed later. Once a column exists
    /// the event is passed on with its item cleared, so listeners get a notice without a column.
    /// </summary>
    private void Processor_HistoryItemUpdated(object sender, HistoryEventArgs args)
    {
      this.lastSourceItem = args.HistoryItem;

      if (this.currentBar == (HistoryItemBar)null)
        return;

      args.HistoryItem = null;
      this.OnHistoryItemUpdated(args);
    }

    /// <summary>
    /// A column starting and ending at one price; TicksRight is at least TicksLeft + 1, so left 100
    /// and right 100 give 101.
    /// </summary>
    private HistoryItemBar CreateBar(long ticksLeft, long ticksRight, double openClose)
    {
      HistoryItemBar historyItemBar = new HistoryItemBar();
      historyItemBar.TicksLeft = ticksLeft;
      historyItemBar.TicksRight = Math.Max(ticksLeft + 1L, ticksRight);
      historyItemBar.Open = openClose;
      historyItemBar.High = openClose;
      historyItemBar.Low = openClose;
      historyItemBar.Close = openClose;

      return historyItemBar;
    }

    /// <summary>
    /// Returns the changes one source item causes as (new column, updated column) pairs, empty when
    /// TryGetBar cannot read the item. Classic style feeds one price per item; any other style
    /// feeds the high and the low, or one price when they are equal.
    /// </summary>
    private List<(IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated)> GenerateMatrix(
      IHistoryItem historyItem)
    {
      List<(IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated)> changes = new List<(IHistoryItem?, IHistoryItem?)>();

      if (this.aggregation.Style == PointsAndFiguresStyle.Classic)
      {
        if (!HistoryItemExtensions.TryGetBar(historyItem, this.symbol, this.historyType, out PriceBar bar))
          return changes;

        changes.Add(this.ProcessBar(bar));
      }
      else
      {
        if (!HistoryItemExtensions.TryGetBar(historyItem, this.symbol, this.historyType, out PriceBar bar))
          return changes;

        if (bar.High == bar.Low)
        {
          // A bar with no range is a single price, processed once with its volume.
          changes.Add(this.ProcessBar(bar with { Price = bar.High }));
        }
        else
        {
          // Before any direction exists, an open below the close counts as Up.
          Direction startDirection = !this.direction.HasValue ? (historyItem[PriceType.Open] < historyItem[PriceType.Close] ? Direction.Up : Direction.Down) : this.direction.Value;

          PriceBar highBar = bar with { Price = bar.High };
          PriceBar lowBar = bar with { Price = bar.Low };

          // The extreme that continues the current direction goes first with the volume; the other
          // follows as a side effect, so volume and tick counts are added once. With a Down
          // direction, the low can extend the column and the high then tests for a reversal.
          if (startDirection == Direction.Up)
          {
            changes.Add(this.ProcessBar(highBar));
            changes.Add(this.ProcessBar(lowBar, true));
          }
          else
          {
            changes.Add(this.ProcessBar(lowBar));
            changes.Add(this.ProcessBar(highBar, true));
          }
        }
      }

      return changes;
    }

    /// <summary>
    /// Feeds one price into the column state and reports a newly started column, an updated one,
    /// both or neither. OpenInterest and FundingRate are copied onto the current column whenever
    /// they are not NaN, even for side-effect prices.
    /// </summary>
    private (IHistoryItem? NewHistoryItem, IHistoryItem? HistoryItemUpdated) ProcessBar(
      PricePoint bar,
      bool isSideEffect = false)
    {
      HistoryItemBar? newColumn = null;
      HistoryItemBar? updatedColumn = null;

      if (this.currentBar is null)
        this.currentBar = this.CreateBar(bar.TicksLeft, bar.TicksRight, bar.Price);

      if (!double.IsNaN(bar.OpenInterest))
        this.currentBar.OpenInterest = bar.OpenInterest;

      if (!double.IsNaN(bar.FundingRate))
        this.currentBar.FundingRate = bar.FundingRate;

      // Before a direction exists the first column holds at its starting price and only gathers
      // volume until a move reaches the reversal distance.
      if (!this.direction.HasValue)
      {
        if (!isSideEffect)
        {
          this.currentBar.Volume += bar.Volume;
          this.currentBar.QuoteAssetVolume += bar.QuoteAssetVolume;
          this.currentBar.Ticks += bar.Ticks;
        }

        double movedTicks = this.symbol.CalculateTicks(this.currentBar.Close, bar.Price);

        // With BoxSize 5 and Reversal 3 the threshold is 15 ticks; a move of +17 gives (int)17 / 5
        // * 5 = 15, so Close rises 15 ticks, the direction becomes Up and the column is reported
        // as new. A move of -17 gives -15, as integer division truncates toward zero.
        if (Math.Abs(movedTicks) >= this.aggregation.BoxSize * this.aggregation.Reversal)
        {
          this.currentBar.TicksRight = Math.Max(this.currentBar.TicksLeft + 1L, bar.TicksRight);
          this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Close, (int)movedTicks / this.aggregation.BoxSize * this.aggregation.BoxSize);
          this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
          this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
          this.currentBar.SetData(TextTable.DirectionKey(), movedTicks > 0.0 ? TextTable.UpLabel() : TextTable.DownLabel());
          newColumn = this.currentBar;
          this.direction = movedTicks > 0.0 ? Direction.Up : Direction.Down;
        }
      }
      else
      {
        // Ticks are measured so that a positive value means movement in the current direction and
        // a negative value movement against it.
        double ticks;
        if (this.direction == Direction.Up)
          ticks = this.symbol.CalculateTicks(this.currentBar.Close, bar.Price);
        else
          ticks = this.symbol.CalculateTicks(bar.Price, this.currentBar.Close);

        this.ApplyMove(bar, ticks, isSideEffect, out updatedColumn, out newColumn);
      }

      return (newColumn, updatedColumn);
    }

    /// <summary>
    /// A move with the direction adds whole boxes to Close; a move against it of at least BoxSize *
    /// Reversal ticks reverses; anything smaller only stretches the column's time range and volume
    /// unless it is a side effect.
    /// </summary>
    private void ApplyMove(
      PricePoint point,
      double ticks,
      bool isSideEffect,
      out HistoryItemBar? historyItemBarUpdated,
      out HistoryItemBar? newHistoryItem)
    {
      historyItemBarUpdated = null;
      newHistoryItem = null;

      // withDirection moves the price with the current direction, and againstDirection moves it against it.
      int withDirection = this.direction == Direction.Up ? 1 : -1;
      int againstDirection = this.direction == Direction.Up ? -1 : 1;

      // A zero move falls to the else branch and is treated as a small move against the direction.
      if (ticks > 0.0)
      {
        if (!isSideEffect)
        {
          this.currentBar.TicksRight = Math.Max(this.currentBar.TicksLeft + 1L, point.TicksRight);
          this.currentBar.Volume += point.Volume;
          this.currentBar.QuoteAssetVolume += point.QuoteAssetVolume;
          this.currentBar.Ticks += point.Ticks;
        }

        // Partial boxes are dropped: 12 ticks with BoxSize 5 give 2 boxes, moving Close 10 ticks.
        int boxes = (int)ticks / this.aggregation.BoxSize;

        if (boxes > 0)
        {
          this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Close, withDirection * boxes * this.aggregation.BoxSize);
          this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
          this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
        }

        // The column is reported as updated even when no whole box was added, since its time range
        // or volume may have changed.
        historyItemBarUpdated = this.currentBar;
      }
      else
      {
        ticks = Math.Abs(ticks);

        if (ticks >= this.aggregation.BoxSize * this.aggregation.Reversal)
        {
          // With a one-box reversal on a column whose Open equals Close, the column is rewritten
          // in place in the opposite direction from its Open and marked with AnnulledKey data
          // instead of starting a new column.
          if (this.aggregation.Reversal == 1 && this.IsFlat(this.currentBar, this.aggregation.BoxSize))
          {
            this.currentBar.TicksRight = Math.Max(this.currentBar.TicksLeft + 1L, point.TicksRight);
            // Evaluated left to right: with againstDirection -1 and 12 ticks, -12 / 5 * 5 = -10,
            // so Close ends two boxes from Open.
            this.currentBar.Close = this.symbol.CalculatePrice(this.currentBar.Open, againstDirection * (int)ticks / this.aggregation.BoxSize * this.aggregation.BoxSize);
            this.currentBar.Low = Math.Min(this.currentBar.Open, this.currentBar.Close);
            this.currentBar.High = Math.Max(this.currentBar.Open, this.currentBar.Close);
            this.currentBar.SetData(TextTable.AnnulledKey(), true);
            this.currentBar.SetData(TextTable.DirectionKey(), this.direction == Direction.Up ? TextTable.DownLabel() : TextTable.UpLabel());

            if (!isSideEffect)
            {
              this.currentBar.Volume += point.Volume;
              this.currentBar.QuoteAssetVolume += point.QuoteAssetVolume;
              this.currentBar.Ticks += point.Ticks;
            }

            historyItemBarUpdated = this.currentBar;
          }
          else
          {
            // The old column ends one tick before the new point starts, but still at least one
            // tick after its own start, so consecutive columns do not share a time.
            this.currentBar.TicksRight = Math.Max(this.currentBar.TicksLeft + 1L, point.TicksLeft - 1L);
            historyItemBarUpdated = this.currentBar;
            // The new column opens one box beyond the old Close against the old direction and
            // closes at the whole-box distance; with BoxSize 5 and a 17-tick move, Open is 5 ticks
            // and Close 15 ticks past the old Close.
            this.currentBar = new HistoryItemBar()
            {
              TicksLeft = point.TicksLeft,
              TicksRight = Math.Max(point.TicksLeft + 1L, point.TicksRight),
              Open = this.symbol.CalculatePrice(historyItemBarUpdated.Close, againstDirection * this.aggregation.BoxSize),
              Close = this.symbol.CalculatePrice(historyItemBarUpdated.Close, againstDirection * (int)ticks / this.aggregation.BoxSize * this.aggregation.BoxSize),
              Volume = point.Volume,
              QuoteAssetVolume = point.QuoteAssetVolume,
              Ticks = point.Ticks
            };

            // Direction still holds the old value here: after an Up column the new one falls, so
            // its High is Open and its Low is Close.
            this.currentBar.High = this.direction == Direction.Up ? this.currentBar.Open : this.currentBar.Close;
            this.currentBar.Low = this.direction == Direction.Up ? this.currentBar.Close : this.currentBar.Open;
            this.currentBar.SetData(TextTable.DirectionKey(), this.direction == Direction.Up ? TextTable.DownLabel() : TextTable.UpLabel());
            newHistoryItem = this.currentBar;
          }

          // Both reversal forms flip the stored direction.
          this.direction = this.direction == Direction.Up ? Direction.Down : Direction.Up;
        }
        else
        {
          // A side-effect price below the reversal distance changes nothing and leaves both
          // results null.
          if (isSideEffect)
            return;
          this.currentBar.TicksRight = Math.Max(this.currentBar.TicksLeft + 1L, point.TicksRight);
          this.currentBar.Volume += point.Volume;
          this.currentBar.QuoteAssetVolume += point.QuoteAssetVolume;
          this.currentBar.Ticks += point.Ticks;
          historyItemBarUpdated = this.currentBar;
        }
      }
    }

    private bool IsFlat(HistoryItemBar bar, int boxSize) => bar.Open == bar.Close;

    /// <summary>
    /// Removing freshly created delegates works because delegate equality compares target and
    /// method. A second call finds no inner processor and returns.
    /// </summary>
    private void ReleaseProcessor()
    {
      if (this.innerProcessor == null)
        return;

      this.innerProcessor.NewHistoryItem -= new HistoryEventHandler(this.Processor_NewHistoryItem);
      this.innerProcessor.HistoryItemUpdated -= new HistoryEventHandler(this.Processor_HistoryItemUpdated);
      this.innerProcessor.Dispose();
      this.innerProcessor = null;
    }
  }
}
