/*
 * Plain mutable containers describe a quote board and its cells: an ID, a list of value entries,
 * an array of bar entries, header text and font settings. CellRequest differs from the others: it
 * ties a cell ID to a symbol and a period and creates its own cancellation source when
 * constructed. None of these types check their inputs, so null lists, arrays and strings pass
 * through unchanged to whoever reads them.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using BarStyle = QuoteBoardPanel.QBoardCellStyle;
using PeriodRange = QuoteBoardPanel.QBoardPeriod;

namespace QuoteBoardPanel.Models
{
    internal class BoardCache
    {
        /// <summary>
        /// Identifies the board, so a snapshot can be matched to its owner.
        /// </summary>
        private Guid id;
        private List<ValueInfo> values;
        private BarInfo[] bars;
        private HeadInfo head;
        private FontInfo font;

        /// <summary>
        /// Every property here has a public setter, so any holder can swap whole collections, not
        /// just their contents.
        /// </summary>
        public Guid ID { get => id; set => id = value; }
        public List<ValueInfo> Values { get => values; set => values = value; }
        public BarInfo[] Bars { get => bars; set => bars = value; }
        public HeadInfo Head { get => head; set => head = value; }
        public FontInfo Font { get => font; set => font = value; }
    }

    /// <summary>
    /// Header data is fixed at construction except ViewRange and Font, which keep public setters so
    /// they can change later.
    /// </summary>
    internal class HeadInfo
    {
        /// <summary>
        /// Header values are kept as strings, including range and colour, so any conversion is left
        /// to the reader.
        /// </summary>
        private string symbolName;
        private string connectionName;
        private string range;
        private string textColor;
        private string viewRange;
        private FontInfo font;

        public string SymbolName { get => symbolName; private set => symbolName = value; }
        public string ConnectionName { get => connectionName; private set => connectionName = value; }
        public string Range { get => range; private set => range = value; }
        public string TextColor { get => textColor; private set => textColor = value; }
        public string ViewRange { get => viewRange; set => viewRange = value; }
        public FontInfo Font { get => font; set => font = value; }

        public HeadInfo(string symbolName, string connectionName, string range, string textColor, string viewRange, FontInfo font)
        {
            this.SymbolName = symbolName;
            this.ConnectionName = connectionName;
            this.Range = range;
            this.TextColor = textColor;
            this.ViewRange = viewRange;
            this.Font = font;
        }
    }

    /// <summary>
    /// Describes one bar style by name, with numeric parameters stored by key.
    /// </summary>
    internal class BarInfo
    {
        private string typeName;
        private string bodyColorClass;
        private Dictionary<string, double> parameters;

        public string TypeName { get => typeName; set => typeName = value; }
        public string BodyColorClass { get => bodyColorClass; set => bodyColorClass = value; }
        public Dictionary<string, double> Parameters { get => parameters; set => parameters = value; }

        /// <summary>
        /// Only the style's Name is copied; Parameters starts empty and BodyColorClass stays null
        /// until a caller assigns them.
        /// </summary>
        public BarInfo(BarStyle type)
        {
            this.TypeName = type.Name;
            this.Parameters = new Dictionary<string, double>();
        }
    }

    /// <summary>
    /// Describes one selectable value entry; every field stays null or false until code in the same
    /// assembly sets it through the internal setters.
    /// </summary>
    internal class ValueInfo
    {
        private string id;
        private bool isChecked;
        private string value;
        private string baseName;
        private string baseShortName;
        private string viewName;
        private string tooltipName;

        public string Id { get => id; internal set => id = value; }
        public bool IsChecked { get => isChecked; internal set => isChecked = value; }
        public string Value { get => this.value; internal set => this.value = value; }
        public string BaseName { get => baseName; internal set => baseName = value; }
        public string BaseShortName { get => baseShortName; internal set => baseShortName = value; }
        public string ViewName { get => viewName; internal set => viewName = value; }
        public string TooltipName { get => tooltipName; internal set => tooltipName = value; }
    }
    /// <summary>
    /// Font values are strings, so a size such as "12" is kept as text and never parsed here.
    /// </summary>
    internal class FontInfo
    {
        private string family;
        private string weight;
        private string size;

        public string Family { get => family; set => family = value; }
        public string Weight { get => weight; set => weight = value; }
        public string Size { get => size; set => size = value; }
    }
    /// <summary>
    /// Groups what is needed to fetch data for one cell, together with a cancellation source scoped
    /// to that fetch.
    /// </summary>
    internal class CellRequest
    {
        private System.Threading.CancellationTokenSource cancellationToken;
        private Symbol symbol;
        private Guid id;
        private PeriodRange range;
        public System.Threading.CancellationTokenSource CancellationToken
        {
            get => cancellationToken; private set => cancellationToken = value;
        }
        public Symbol Symbol
        {
            get => symbol; private set => symbol = value;
        }
        public Guid Id
        {
            get => id; private set => id = value;
        }
        public PeriodRange Range
        {
            get => range; private set => range = value;
        }

        /// <summary>
        /// Each request gets a fresh CancellationTokenSource, so cancelling one request leaves the
        /// others running; cancelling and disposing it are left to the holder.
        /// </summary>
        public CellRequest(Guid id, Symbol symbol, PeriodRange range)
        {
            this.Id = id;
            this.Symbol = symbol;
            this.Range = range;
            this.CancellationToken = new System.Threading.CancellationTokenSource();
        }
    }


}
