using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    /// <summary>
    /// What 059's option watchlist asks of a button action (written from its callers): the button's colour, the action
    /// that a click runs for a symbol (it opens the plug-in that the code names, with the symbol, as the watchlist's
    /// buttons do), the events of a changed code, text or colour, and the code as the button column's setting.
    /// </summary>
    public partial class WatchlistPanelButtonAction : ICustomizable
    {
        private TableEditingInfoButtonColor buttonColor;

        public event Action CodeChanged;

        public event Action ButtonTextChanged;

        public event Action ButtonColorChanged;

        public TableEditingInfoButtonColor ButtonColor
        {
            get => this.buttonColor;
            set
            {
                this.buttonColor = value;
                this.ButtonColorChanged?.Invoke();
            }
        }

        public Action<Symbol> Action => symbol => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = this.Code,
            Parameters = new PluginParameters().Add(nameof(Symbol), symbol)
        });

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemString(nameof(this.Code), this.Code) };
            set
            {
                if (value.GetItemByName(nameof(this.Code)) is SettingItemString code)
                    this.Code = code.Value as string;
            }
        }
    }

    /// <summary>The option watchlist's three row buttons, whose names are their codes.</summary>
    public enum WatchlistPanelButtonActionType
    {
        Buy,
        Sell,
        Custom
    }
}
