// Stand-in for the trading platform's API: a plug-in's info as the platform lists it: its title and localized title (its name
// when it has no title), whether the user made it a favourite, its short name (its title when it has none), its order (sort
// index, then title).
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo : IPluginInfoBase, IComparable
    {
        public bool IsFavorite { get; set; }

        string IPluginInfoBase.Title => this.Title ?? this.Name;

        string IPluginInfoBase.LocalizedTitle => loc._(this.Title ?? this.Name);

        string IPluginInfoBase.ShortName => this.ShortName ?? ((IPluginInfoBase)this).LocalizedTitle;

        Dictionary<string, object> IPluginInfoBase.CustomProperties => this.CustomProperties ??= new Dictionary<string, object>();

        public int CompareTo(object obj) => obj is PluginInfo other
            ? this.SortIndex != other.SortIndex ? this.SortIndex.CompareTo(other.SortIndex) : string.Compare(this.Title ?? this.Name, other.Title ?? other.Name, StringComparison.Ordinal)
            : 1;
    }
}
