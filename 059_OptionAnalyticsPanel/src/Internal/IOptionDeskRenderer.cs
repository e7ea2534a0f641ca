/*
 * Describes the contract for an option desk renderer. It inherits series selection data, disposal,
 * localization and customization. It takes symbols, a serie and an underlier through Populate,
 * prices through SetUnderlierPrice and UpdateSymbolPrice, and highlighting colours through its
 * properties. It reports state, selection, layout, cell clicks and chosen symbols back through
 * events.
 */
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.InnerRenderers;
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.PresentationLayer.Plugins;
using global::OptionAnalyticsPanel.Common;

namespace OptionAnalyticsPanel.Internal
{
    /// <summary>
    /// Column groups of the desk table: the call side, the shared strike column and the put side.
    /// </summary>
    enum OptionDeskColumnGroup { Call, Strike, Put }
    enum OptionDeskSide { Call, Put }

    interface IOptionDeskRenderer : IOptionAnalyticsData, IDisposable, ILocalizable, ICustomizable
    {
        OptionDeskState State { get; set; }
        PriceModel PricingModel { get; set; }
        bool Visible { get; set; }
        void Redraw();
        OptionPriceType IVCalculationPrice { get; set; }
        double InterestRatePercent { get; set; }
        Font DefaultFont { get; }
        void Initialize();
        void Reset();
        void UpdateStrikesCount(int count);
        void SetUnderlierPrice(double price);
        void UpdateSymbol(Symbol symbol);
        void Populate(IList<Symbol> symbols, OptionSerie serie, Symbol underlier);
        void UpdateSymbolPrice(Symbol symbol, double price);
        void RefreshData();
        Size Size { get; }
        bool HighlightMaxVolume { get; set; }
        Color MaxVolumeBackground { get; set; }
        Color MaxVolumeForeground { get; set; }
        bool HighlightMaxOI { get; set; }
        Color MaxOIBackground { get; set; }
        Color MaxOIForeground { get; set; }
        /// <summary>
        /// Items the renderer adds to its context menu; the opening and closing events give
        /// listeners the native menu object itself.
        /// </summary>
        IList<NativeMenuItem> ContextMenuItems { get; }
        event Action<NativeContextMenu> ContextMenuOpening;
        event Action<NativeContextMenu> ContextMenuClosing;
        event Action StateChanged;
        event Action SelectionChanged;
        event Action LayoutChanged;
        /// <summary>
        /// The clicked cell is reported as an object array, and the interface does not fix what it
        /// contains.
        /// </summary>
        event Action<object[]> CellClicked;
        event Action<Symbol> SymbolSelected;
        void ApplySettings(global::OptionAnalyticsPanel.Layout.PanelPosition settings);
        void ScrollToATM();
    }
}
