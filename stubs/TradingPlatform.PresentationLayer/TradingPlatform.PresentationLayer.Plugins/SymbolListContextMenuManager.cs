// Stand-in for the trading platform's API: the menu of the user's symbol lists that a panel shows at a point: for each
// list, append its symbols to the panel or replace the panel's symbols by them (the menu that the platform shows).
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

        public NativeContextMenu ContextMenu { get; private set; }

        public Point Location { get; private set; }

        /// <summary>Shows the menu for the panel's symbols at the point.</summary>
        public void ShowContextMenu(List<Symbol> symbols, Point location)
        {
            this.Location = location;
            this.ContextMenu = new NativeContextMenu(Array.Empty<NativeMenuItem>())
            {
                Items = Core.Instance.SymbolList.Select(list => new NativeMenuItem
                {
                    Text = list.Name,
                    Items = new List<NativeMenuItem>
                    {
                        new NativeMenuItem { Text = "Append", Action = _ => this.OnAppendToWatchlistClick?.Invoke(list) },
                        new NativeMenuItem { Text = "Replace", Action = _ => this.OnReplaceToWatchlistClick?.Invoke(list) },
                    },
                }).ToList(),
            };
            // the platform shows it
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Parameters = new PluginParameters().Add(PluginParameter.NotificationContextMenu, this.ContextMenu) });
        }
    }
}
