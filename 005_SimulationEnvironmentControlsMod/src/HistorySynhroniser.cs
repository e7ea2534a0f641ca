using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

#nullable enable

namespace SimulationEnvironmentControls.Models
{
  /// <summary>
  /// History items synhroniser
  /// </summary>
  sealed class HistorySynhroniser : IEnumerator<IHistoryItem[]>
  {
    /// <summary>
    /// Each item is one price stream; they advance together in time order.
    /// </summary>
    readonly List<SynhroniserItem> items;

    /// <summary>
    /// Initialize new instance of <see cref="HistorySynhroniser"/>
    /// </summary>
    public HistorySynhroniser()
    {
      this.items = new List<SynhroniserItem>();
    }


    /// <summary>
    /// Add synhroniser item
    /// </summary>
    /// <param name="synhroniserItem">Synhroniser item</param>
    public void AddItem(SynhroniserItem synhroniserItem)
    {
      items.Add(synhroniserItem);
    }

    /// <summary>
    /// Current item
    /// </summary>
    public IHistoryItem[] Current
    {
      get
      {
        // The array has one entry per stream, in the order added, including streams not moved by
        // the last step.
        return items.Select(x => x.Current).ToArray();
      }
    }

    /// <summary>
    /// Cuurent item
    /// </summary>
    object IEnumerator.Current
    {
      get
      {
        return this.Current;
      }
    }

    /// <summary>
    /// Dispose this synhroniser
    /// </summary>
    public void Dispose()
    {
      foreach (var item in items)
      {
        item.Dispose();
      }

      // Cleared after disposal so a later MoveNext finds no streams and returns false.
      items.Clear();
    }

    /// <summary>
    /// Reset position
    /// </summary>
    public void Reset()
    {
      foreach (var item in items)
      {
        item.Reset();
      }
    }

    /// <summary>
    /// Move next event
    /// </summary>
    /// <returns>Returns bool result to move next</returns>

    public bool MoveNext()
    {
      // A next time of zero or less marks an exhausted stream and is ignored.
      var positions = items.Select(x => x.NextPositionTime).Where(x => x > 0).ToArray();

      if (!positions.Any())
        return false;

      // Only streams whose next time equals the earliest advance; with next times 5, 5 and 9 the
      // first two move and the third waits.
      var min = positions.Min();

      foreach (var item in this.items)
      {
        if (item.NextPositionTime == min)
        {
          item.MoveNext();
        }
      }
      return true;
    }
  }
}
