// Stand-in for the trading platform's API: the user's symbol maps (one per tradable symbol), with events for each map
// added, changed or deleted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolsMappingManager
    {
        private readonly object sync = new object();
        private readonly List<SymbolMap> maps = new List<SymbolMap>();

        public event EventHandler<SymbolsMappingEventArgs> MapAdded;
        public event EventHandler<SymbolsMappingEventArgs> MapUpdated;
        public event EventHandler<SymbolsMappingEventArgs> MapDeleted;

        public SymbolMap[] AllMaps { get { lock (this.sync) return this.maps.ToArray(); } }

        /// <summary>Adds the map; a tradable symbol that has a map already is refused.</summary>
        public SymbolMap AddSymbolMap(SymbolMappingParameters parameters)
        {
            SymbolMap map;
            lock (this.sync)
            {
                if (this.maps.Any(m => Equals(m.TradableSymbol, parameters.TradableSymbol)))
                    throw new InvalidOperationException($"{parameters.TradableSymbol?.Name} is mapped already");
                map = new SymbolMap(Guid.NewGuid().ToString("N"), parameters);
                this.maps.Add(map);
            }
            this.MapAdded?.Invoke(this, new SymbolsMappingEventArgs(map));
            return map;
        }

        public void UpdateSymbolMap(string id, SymbolMappingParameters parameters)
        {
            SymbolMap map;
            lock (this.sync)
            {
                map = this.maps.FirstOrDefault(m => m.Id == id) ?? throw new ArgumentException($"No symbol map {id}");
                map.Apply(parameters);
            }
            this.MapUpdated?.Invoke(this, new SymbolsMappingEventArgs(map));
        }

        public void DeleteSymbolMap(string id)
        {
            SymbolMap map;
            lock (this.sync)
            {
                map = this.maps.FirstOrDefault(m => m.Id == id);
                if (map == null || !this.maps.Remove(map))
                    return;
            }
            this.MapDeleted?.Invoke(this, new SymbolsMappingEventArgs(map));
        }

        public void DeleteAllMaps()
        {
            foreach (var map in this.AllMaps)
                this.DeleteSymbolMap(map.Id);
        }
    }
}
