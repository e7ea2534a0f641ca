/*
 * Holds the settings of a market-replay backtest: the time range, the point from which quotes are
 * generated, the initial balance, the account count and the list of symbol items. The Settings
 * getter builds a settings panel from the current values, and the setter reads such a panel back,
 * creating a SymboltemMarketReplay for each symbol group whose id is not in the list. Items added
 * through AddSymbol or the setter are subscribed so that their SymbolChanged raises
 * SymbolItemsChanged. IsValidParameters is the check to run before a test, and
 * CalculateHashForHistoryCache folds the range and each symbol's generation parameters into one
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using System.Collections;
using EmulatorBasedHelper;
using System.Reflection.Emit;

#nullable enable

namespace SimulationEnvironmentControls.Models
{
  /// <summary>
  /// Represents replay market environment
  /// </summary>
  public sealed class BacktestingEnvironment : ICustomizable, IValidtaeParametrs
  {
    /// <summary>
    /// Symbol items that should be testing 
    /// </summary>
    public readonly IList<SymbolItem> SymbolItems;

    /// <summary>
    /// Initialize new instance of <see cref="BacktestingEnvironment"/>
    /// </summary>
    public BacktestingEnvironment()
    {
      // The defaults give a range covering the month before the current UTC time, with quote
      // generation starting at its beginning.
      this.SymbolItems = new List<SymbolItem>();
      this.To = Core.Instance.TimeUtils.DateTimeUtcNow;
      this.From = this.To.AddMonths(-1);
      this.QuoteGenerationStartDateTime = this.From;
      this.InitialBalance = 100000;
      this.AccountsCount = 1;
      this.UseMultiAccounts = true;
    }

    /// <summary>
    /// Init new instance of <see cref="BacktestingEnvironment"/>
    /// </summary>
    /// <param name="backtestingEnvironment">Environment template</param>
    public BacktestingEnvironment(BacktestingEnvironment backtestingEnvironment) : this()
    {
      // The defaults are set first, then every value present in the template's panel overwrites
      // them; symbol items come back as new items because the fresh list has none to match, while
      // UseMultiAccounts keeps its default since the panel does not carry it.
      this.Settings = backtestingEnvironment.Settings;
    }

    /// <summary>
    /// Event happend when symbol item changed
    /// </summary>
    public event Action? SymbolItemsChanged = null;

    /// <summary>
    /// Begin test time
    /// </summary>
    public DateTime From
    {
      get;
      set;
    }

    /// <summary>
    /// End test time
    /// </summary>
    public DateTime To
    {
      get;
      set;
    }

    /// <summary>
    /// Time from which quotes should be generate
    /// </summary>
    public DateTime QuoteGenerationStartDateTime
    {
      get;
      set;
    }

    /// <summary>
    /// Should separate quote generation time updating
    /// </summary>
    public bool UseSepareteQuoteGenerationStartDateTime
    {
      get;
      set;
    }

    /// <summary>
    /// Initial balance
    /// </summary>
    public int InitialBalance
    {
      get;
      private set;
    }

    /// <summary>
    /// Initial account count
    /// </summary>
    public int AccountsCount
    {
      get;
      private set;
    }

    /// <summary>
    /// Bool prop using multiaccount
    /// </summary>
    public bool UseMultiAccounts
    {
      get;
      set;
    }

    /// <summary>
    /// This object settings
    /// </summary>
    public IList<SettingItem> Settings
    {
      get
      {
        // The general items are built from the current values on each read, so the returned list
        // is a snapshot and changing it has no effect until it is assigned back.
        var panel = new List<SettingItem>
        {
          new SettingItemInteger(nameof(InitialBalance), InitialBalance)
          {
            Text = loc._("Initial balance"),
            Minimum = 10,
            Increment = 10,
            SortIndex = 10
          },

          new SettingItemDateTime(nameof(From), From)
          {
            VisibilityMode = VisibilityMode.Visible
          },
          new SettingItemDateTime(nameof(To), To)
          {
            VisibilityMode = VisibilityMode.Visible
          },
          new SettingItemDateTime(nameof(QuoteGenerationStartDateTime), QuoteGenerationStartDateTime)
          {
            VisibilityMode = VisibilityMode.Visible
          },
          new SettingItemBoolean(nameof(UseSepareteQuoteGenerationStartDateTime), UseSepareteQuoteGenerationStartDateTime)
          {
            VisibilityMode = VisibilityMode.Visible
          },
        };

        // The accounts item appears only with multi-accounts on; when it is absent the setter
        // leaves AccountsCount unchanged.
        if (this.UseMultiAccounts)
          panel.Add(new SettingItemInteger(nameof(AccountsCount), AccountsCount)
          {
            Text = loc._("Accounts count"),
            Minimum = 1,
            Increment = 1,
            Maximum = 10,
            SortIndex = 11
          });
        panel.ApplyVisualGroup(new SettingItemVisualGroup("General"));

        List<SettingItem> symbolSettings = new();
        foreach (var symbolItem in this.SymbolItems)
        {
          // Items without a chosen symbol are left out of the panel, but they stay in SymbolItems
          // because the setter never removes items.
          if (symbolItem.Symbol is null)
            continue;
          var settings = symbolItem.Settings;
          // The group is named by UniqueId because that is the key the setter uses to find the
          // item again.
          symbolSettings.Add(new SettingItemGroup(symbolItem.UniqueId, settings));
          // The null-conditional leaves the parentheses empty when the connection lookup yields
          // null.
          var childGroup = new SettingItemVisualGroup($"{symbolItem.Symbol.Name} ({Core.Instance.Connections[symbolItem.Symbol.ConnectionId]?.Name})");
          settings.ApplyVisualGroup(childGroup);
        }
        panel.Add(new SettingItemGroup("Symbols", symbolSettings));

        return panel;
      }
      set
      {
        // Each value is applied only when an item of that name and type is present; anything
        // missing keeps its current value.
        if (value.GetItemByName(nameof(InitialBalance)) is SettingItemInteger si)
          InitialBalance = (int)si.Value;

        if (value.GetItemByName(nameof(AccountsCount)) is SettingItemInteger ai)
          AccountsCount = (int)ai.Value;

        if (value.GetItemByName(nameof(From)) is SettingItemDateTime dfsi)
          From = (DateTime)dfsi.Value;

        if (value.GetItemByName(nameof(To)) is SettingItemDateTime dtsi)
          To = (DateTime)dtsi.Value;

        if (value.GetItemByName(nameof(QuoteGenerationStartDateTime)) is SettingItemDateTime dqgsi)
          QuoteGenerationStartDateTime = (DateTime)dqgsi.Value;

        if (value.GetItemByName(nameof(UseSepareteQuoteGenerationStartDateTime)) is SettingItemBoolean dsqgsi)
          UseSepareteQuoteGenerationStartDateTime = (bool)dsqgsi.Value;

        if (value.GetItemByName("Symbols") is SettingItemGroup symbolItemsGroup)
        {
          foreach (var group in (List<SettingItem>)symbolItemsGroup.Value)
          {
            if (group is SettingItemGroup symbolItemGroup)
            {
              if (symbolItemGroup.Value is not List<SettingItem> settings)
                continue;

              // Groups are matched to existing items by UniqueId; an unmatched group creates and
              // subscribes a new item, and existing items with no group are kept as they are.
              var symboltem = this.SymbolItems.FirstOrDefault(c => c?.UniqueId == symbolItemGroup.Name);
              if (symboltem is null)
              {
                this.SymbolItems.Add(symboltem = new SymboltemMarketReplay());
                symboltem.SymbolChanged += Symboltem_SymbolChanged;
              }
              symboltem.Settings = settings;
            }
          }
        }
      }
    }

    /// <summary>
    /// Relays a change in any subscribed item as one list-level notification.
    /// </summary>
    private void Symboltem_SymbolChanged()
    {
      this.SymbolItemsChanged?.Invoke();
    }

    /// <summary>
    /// Add and init new symbol <see cref="SymbolItem"/>
    /// </summary>
    /// <returns>New symbol item</returns>
    public SymbolItem AddSymbol()
    {
      var symboltem = new SymboltemMarketReplay();
      symboltem.SymbolChanged += Symboltem_SymbolChanged;
      this.SymbolItems.Add(symboltem);
      return symboltem;
    }

    /// <summary>
    /// Remove exist <see cref=" SymbolItem"/>
    /// </summary>
    /// <param name="symboltem">Symbol item for removing</param>
    public void RemoveSymbol(SymbolItem symboltem)
    {
      // Removal raises SymbolItemsChanged directly, because taking an item out of the list does
      // not fire that item's own SymbolChanged.
      this.SymbolItems.Remove(symboltem);
      symboltem.SymbolChanged -= Symboltem_SymbolChanged;
      this.SymbolItemsChanged?.Invoke();
    }

    /// <summary>
    /// Validate parameters for testing
    /// </summary>
    /// <param name="error">Validation error</param>
    /// <returns>Returns true if parameters is validate</returns>
    public bool IsValidParameters(out string? error)
    {
      // The checks run in a fixed order and the first failure is returned: empty list, each item,
      // date order, future end, replay start, clearing sessions.
      if (!this.SymbolItems.Any())
      {
        error = $"No any symbol items for testing";
        return false;
      }

      foreach (var s in this.SymbolItems)
      {
        // The item's own message is passed out unchanged; each item is cast to
        // SymboltemMarketReplay, the only type this class itself adds.
        if (!((SymboltemMarketReplay)s).IsValidParameters(out error))
        {
          return false;
        }
      }

      // Equal dates also fail, so the range must be longer than zero.
      if (this.From >= this.To)
      {
        error = "'Starting date' should be less than 'Ending date'.";
        return false;
      }

      if (this.To > Core.Instance.TimeUtils.DateTimeUtcNow)
      {
        error = "'Ending date' could not be at future.";
        return false;
      }

      if (this.UseSepareteQuoteGenerationStartDateTime)
      {
        // Both bounds are inclusive, so a start equal to From or To is accepted; without the flag
        // the start is not checked at all.
        if (this.QuoteGenerationStartDateTime > this.To || this.QuoteGenerationStartDateTime < this.From)
        {
          error = $"'Start replaying from' should be between 'Starting date' and 'Ending date'.";
          return false;
        }
      }

      // Only items with clearing enabled are checked, and one of them having a post-market session
      // is enough; sessions come from the custom container, else the symbol's own, else the
      // default.
      var clearingSymbolItem = this.SymbolItems.OfType<SymboltemMarketReplay>().Where(s => s.ClearingParameters.ClearingType != ClearingType.None);
      if (clearingSymbolItem.Any())
        if (!clearingSymbolItem.Any(s => (s.CustomSessionContainer ?? s.Symbol.FindSessionsContainer() ?? DefaultSessionsContainer.Instance)?.ActiveSessions.Any(e => e.Type == SessionType.PostMarket) == true))
        {
          error = "For clearing process you should specify any post market session";
          return false;
        }
      // The error is cleared only once every check has passed.
      error = null;
      return true;
    }

    /// <summary>
    /// Refresh symbol items
    /// </summary>
    public void RefreshSymbols()
    {
      foreach (var symbolItem in this.SymbolItems)
      {
        if (symbolItem.Symbol is not null)
        {
          // Each symbol is looked up again from its creation info, replacing the held instance
          // with the one Core returns now; items without a symbol are skipped.
          symbolItem.Symbol = Core.Instance.GetSymbol(symbolItem.Symbol.CreateInfo());
        }
      }
    }

    /// <summary>
    /// Calculate hash for history cache be compatible
    /// </summary>
    /// <returns>Returns hash for history cache</returns>
    public int CalculateHashForHistoryCache()
    {
      // HashCode uses a seed chosen per process, so the result can be compared only within one
      // run.
      HashCode hash = new();
      hash.Add(this.From);
      hash.Add(this.To);

      foreach (SymboltemMarketReplay si in this.SymbolItems)
      {
        hash.Add(si.Symbol.Id);
        hash.Add(si.DomQuoteGenerationParameters.HistoryType);
        hash.Add(si.DomQuoteGenerationParameters.Period);
        hash.Add(si.DomQuoteGenerationParameters.ModellingSchema);
        hash.Add(si.DomQuoteGenerationParameters.AskOffset);
        hash.Add(si.DomQuoteGenerationParameters.BidOffset);
        hash.Add(si.DomQuoteGenerationParameters.DomLevelSizeType);
        // The custom size counts only when it is in use, so editing an unused custom size keeps
        // the same hash.
        if(si.DomQuoteGenerationParameters.DomLevelSizeType == DomLevelSizeType.Custom)
          hash.Add(si.DomQuoteGenerationParameters.CustomDomLevelSize);
        hash.Add(si.DomQuoteGenerationParameters.AggregateTrades);
        if(si.DomQuoteGenerationParameters.AggregateTrades)
          hash.Add(si.DomQuoteGenerationParameters.AggregateTradesTime);

        hash.Add(si.LastQuoteGenerationParameters.EnableGeneration);
        // With Custom the last-quote parameters add their own values; with UsingGeneralSettings
        // the DOM values are added again in their place; any other mode adds only the mode itself.
        if (si.LastQuoteGenerationParameters.EnableGeneration == QuoteGenerationParametersGenerationType.Custom)
        {
          hash.Add(si.LastQuoteGenerationParameters.Period);
          hash.Add(si.LastQuoteGenerationParameters.ModellingSchema);
          hash.Add(si.LastQuoteGenerationParameters.AggregateTrades);
          if (si.LastQuoteGenerationParameters.AggregateTrades)
            hash.Add(si.LastQuoteGenerationParameters.AggregateTradesTime);
        }
        else if (si.LastQuoteGenerationParameters.EnableGeneration == QuoteGenerationParametersGenerationType.UsingGeneralSettings)
        {
          hash.Add(si.DomQuoteGenerationParameters.Period);
          hash.Add(si.DomQuoteGenerationParameters.ModellingSchema);
          hash.Add(si.DomQuoteGenerationParameters.AggregateTrades);
          if (si.DomQuoteGenerationParameters.AggregateTrades)
            hash.Add(si.DomQuoteGenerationParameters.AggregateTradesTime);

        }

        // Mark quotes follow the same pattern but contribute only period and modelling schema.
        hash.Add(si.MarkQuoteGenerationParameters.EnableGeneration);
        if (si.MarkQuoteGenerationParameters.EnableGeneration == QuoteGenerationParametersGenerationType.Custom)
        {
          hash.Add(si.MarkQuoteGenerationParameters.Period);
          hash.Add(si.MarkQuoteGenerationParameters.ModellingSchema);
        }
        else if (si.MarkQuoteGenerationParameters.EnableGeneration == QuoteGenerationParametersGenerationType.UsingGeneralSettings)
        {
          hash.Add(si.DomQuoteGenerationParameters.Period);
          hash.Add(si.DomQuoteGenerationParameters.ModellingSchema);
        }
      }

      // Two environments that differ only in balance, account count or replay start still give
      // equal hashes, since those values are never added.
      return hash.ToHashCode();
    }
  }
}
