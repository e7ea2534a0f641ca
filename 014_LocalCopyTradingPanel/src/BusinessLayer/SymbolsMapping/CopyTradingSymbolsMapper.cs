/*
 * Keeps a per-instance table of symbol mappings and turns a parent account's symbol id into the
 * child symbol to trade. Maps are stored twice: once under the parent symbol's own id, and once
 * under the id of its trading symbol when there is one. TryGetMappedSymbol checks both tables and
 * then falls back along the chain of parent mappers. Every change to the map set (SetSymbolsMap,
 * UpdateMaps, the Settings setter) rebuilds the trading-id table afterwards, so the two tables
 * stay in step.
 */
using LocalCopyTradingPanel.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;

public class CopyTradingSymbolsMapper : ICopyTradingSymbolsMapper, ICustomizable, System.ICloneable
{
    /// <summary>
    /// Fallback consulted when neither local table has an enabled map; null ends the chain.
    /// </summary>
    private readonly ICopyTradingSymbolsMapper _parentSymbolsMapper;
    private readonly IDictionary<SymbolComplexIdentifier, LocalCopySymbolMap> _allMaps;
    /// <summary>
    /// Derived from _allMaps by _updateTradingMaps and never edited directly.
    /// </summary>
    private readonly IDictionary<SymbolComplexIdentifier, LocalCopySymbolMap> _allTradingMaps;

    /// <summary>
    /// Builds a new array on each read, so callers can iterate it while the dictionaries change.
    /// </summary>
    public LocalCopySymbolMap[] Maps => _allMaps.Values.ToArray();

    public CopyTradingSymbolsMapper(ICopyTradingSymbolsMapper parentSymbolsMapper)
    {
        _parentSymbolsMapper = parentSymbolsMapper;
        _allMaps = new Dictionary<SymbolComplexIdentifier, LocalCopySymbolMap>();
        _allTradingMaps = new Dictionary<SymbolComplexIdentifier, LocalCopySymbolMap>();
    }

    public void SetSymbolsMap(IDictionary<SymbolComplexIdentifier, LocalCopySymbolMap> map)
    {
        // Replaces the whole map set; the LocalCopySymbolMap objects themselves are stored by
        // reference, not copied.
        _allMaps.Clear();
        foreach (var element in map)
        {
            _allMaps[element.Key] = element.Value;
        }
        _updateTradingMaps();
    }

    public bool TryGetMappedSymbol(SymbolComplexIdentifier parentSymbolId, out Symbol symbol)
    {
        symbol = null;
        // A map that exists but is disabled does not stop the search: the trading-id table and
        // then the parent mapper are still tried.
        if (_allMaps.TryGetValue(parentSymbolId, out var map) && map.Enabled)
        {
            symbol = Core.Instance.GetSymbol(map.ChildSymbol.CreateInfo());
            return true;
        }
        else if (_allTradingMaps.TryGetValue(parentSymbolId, out map) && map.Enabled)
        {
            symbol = Core.Instance.GetSymbol(map.ChildSymbol.CreateInfo());
            return true;
        }

        if (_parentSymbolsMapper == null)
        {
            return false;
        }

        return _parentSymbolsMapper.TryGetMappedSymbol(parentSymbolId, out symbol);
    }

    public void UpdateMaps()
    {
        foreach (LocalCopySymbolMap map in Maps)
        {
            map.UpdateSymbols();
        }

        _updateTradingMaps();   
    }

    public IList<SettingItem> Settings
    {
        // Emits one group per map, and every group carries the same name, "SymbolsMapping", which
        // the setter uses as its filter.
        get => Maps.Select(_ => new SettingItemGroup(nameof(SymbolsMapping), _.Settings)).Cast<SettingItem>().ToList();
        set
        {
            // Adds to the existing maps without clearing them. Add throws if a parent symbol id is
            // already present, and maps whose ParentSymbol is null are dropped.
            foreach (SettingItemGroup map in value.OfType<SettingItemGroup>())
            {
                if (map.Name  != nameof(SymbolsMapping))
                {
                    continue;
                }
                LocalCopySymbolMap mp = new()
                {
                    Settings = map.GetValue<IList<SettingItem>>()
                };
                if(mp.ParentSymbol != null)
                {
                    _allMaps.Add(mp.ParentSymbol.ComplexId, mp);
                }
            }
            _updateTradingMaps();
        }
    }

    private void _updateTradingMaps()
    {
        _allTradingMaps.Clear();
        foreach (var mapping in Maps)
        {
            // Falls back to the parent symbol itself when it has no trading symbol. If two maps
            // resolve to the same id, the later one in Maps wins.
            SymbolComplexIdentifier symbolComplexIdentifier = (mapping.ParentSymbol.GetTradingSymbol() ?? mapping.ParentSymbol).ComplexId;
            _allTradingMaps[symbolComplexIdentifier] = mapping;
        }
    }

    /// <summary>
    /// The parent mapper is cloned only when it is non-null, and the clone gets its own
    /// dictionaries filled from the source's maps.
    /// </summary>
    private CopyTradingSymbolsMapper(CopyTradingSymbolsMapper copy) : this(((System.ICloneable)copy._parentSymbolsMapper)?.Clone() as ICopyTradingSymbolsMapper)
    {
        SetSymbolsMap(copy._allMaps);
    }

    public object Clone() => new CopyTradingSymbolsMapper(this);
}
