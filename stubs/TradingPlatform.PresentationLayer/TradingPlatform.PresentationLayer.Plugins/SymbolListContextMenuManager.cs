// Stand-in for the trading platform's API: the menu of the user's symbol lists that a panel of symbols shows: each
// list can be appended to the panel's symbols or replace them; the panel hears which list the user picked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class SymbolListContextMenuManager
    {
        public event Action<SymbolList> OnAppendToWatchlistClick;
        public event Action<SymbolList> OnReplaceToWatchlistClick;

        /// <summary>Shows the menu at the point given (the panel's own symbols are given with it).</summary>
        public void ShowContextMenu(IList<Symbol> symbols, Point location)
        {
            var lists = Core.Instance.SymbolList;
            Application.Instance.ShowContextMenu(new NativeContextMenu(
                new NativeMenuItem { Text = loc._("Append"), Items = lists.Select(l => new NativeMenuItem { Text = l.Name, Action = _ => this.OnAppendToWatchlistClick?.Invoke(l) }).ToList() },
                new NativeMenuItem { Text = loc._("Replace"), Items = lists.Select(l => new NativeMenuItem { Text = l.Name, Action = _ => this.OnReplaceToWatchlistClick?.Invoke(l) }).ToList() })
            {
                Position = location,
            });
        }
    }
}
