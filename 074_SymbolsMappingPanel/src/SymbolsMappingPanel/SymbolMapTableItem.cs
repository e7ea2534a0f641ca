/*
 * Presents one symbol map as a row in a table. The column list is built once and shared by every
 * row. GetCellValue turns a column index into a raw value plus display text. Each row subscribes
 * to the global MapUpdated event in its constructor and detaches in Dispose, so Dispose must be
 * called to release the row. In between, updates for its own map trigger OnUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace SymbolsMappingPanel
{
    internal sealed class SymbolMapTableItem : TableItem
    {
        #region Constants

        /// <summary>
        /// These indices follow the order of entries in columnsDefinition, so reordering one
        /// without the other shows values under the wrong headers.
        /// </summary>
        private const int SymbolColumnIndex = 0;
        private const int ConnectionColumnIndex = 1;
        private const int MappedSymbolColumnIndex = 2;
        private const int MappedConnectionColumnIndex = 3;

        internal const int ActiveColumnIndex = 4;
        /// <summary>
        /// GetCellValue has no case for the two action columns, so they yield a null value and null
        /// text.
        /// </summary>
        internal const int FirstActionColumnIndex = 5;
        internal const int SecondActionColumnIndex = 6;

        #endregion Constants

        #region Static Fields and Properties

        /// <summary>
        /// Built once by the static constructor. ColumnsDefinition hands every instance this same
        /// list.
        /// </summary>
        private static List<TableColumnDefinition> columnsDefinition;

        #endregion Static Fields and Properties

        #region Fields and Properties

        private SymbolMap map;

        public override Symbol CurrentSymbol
        {
			get
            {
				// The getter ignores the base value and derives the symbol from Map, so it is null
				// when Map is null, for example after Dispose.
				return Map?.TradableSymbol;
			}
            set
            {
				base.CurrentSymbol = value;
			}
		}

		public SymbolMap Map
        {
			get { return this.map; }
			private set
            {
				this.map = value;
			}
		}

		public override List<TableColumnDefinition> ColumnsDefinition
        {
			get
            {
				return SymbolMapTableItem.columnsDefinition;
			}
		}

		#endregion Fields and Properties

		// init static fields
		static SymbolMapTableItem()
        {
			SymbolMapTableItem.columnsDefinition = new List<TableColumnDefinition>()
            {
				new TableColumnDefinition(loc.key(StringTable.쒷()), TableComparingType.String, 70, true, false)
                {
					HeaderToolTip = loc.key(StringTable.쒷()),
					AllowGrouping = true
				},
				new TableColumnDefinition(loc.key(StringTable.쓝()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쓝()),
					AllowGrouping = true
				},
				new TableColumnDefinition(loc.key(StringTable.쒙()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쒙()),
					AllowGrouping = true
				},
				new TableColumnDefinition(loc.key(StringTable.쓍()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쓍()),
					AllowGrouping = true
				},
				new TableColumnDefinition(loc.key(StringTable.쓞()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쓐()),
					Width = 40
				},
				new TableColumnDefinition(loc.key(StringTable.쓄()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쓄()),
					Width = 40
				},
				new TableColumnDefinition(loc.key(StringTable.쒲()), TableComparingType.String, 70, true, false)
				{
					HeaderToolTip = loc.key(StringTable.쒲()),
					Width = 40
				}
			};
		}

        public SymbolMapTableItem(SymbolMap symbolMap)
        {
            // With a null map the row keeps no DataObject and never subscribes, and GetCellValue
            // returns (null, null) for every column.
            if (symbolMap == null) return;

			this.DataObject = symbolMap;
			this.Map = symbolMap;
			
            // Core now holds a reference to this row through the handler until Dispose removes it.
            Core.Instance.SymbolsMapping.MapUpdated += OnMapUpdated;
        }

		public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
			string data = null;
			object value = null;

			if (Map == null)
            {
                return (value, data);
			}

			switch (columnIndex)
			{
				case SymbolColumnIndex: value = Map.TradableSymbol.Name; break;
				case ConnectionColumnIndex:
					{
						value = Core.Instance.Connections[Map.TradableSymbol.ConnectionId]?.Name;
						break;
					}
				case MappedSymbolColumnIndex:
					{
						var lst = Map.GetMappedSymbols();
						// With zero mapped symbols a fixed StringTable value is shown, with one
						// its Name, and with two or more a localized text.
						if (lst.Count == 0)
						{
							value = StringTable.쒟();
						}
						else if (lst.Count == 1)
						{
							value = lst.Single().Name;
						}
						else
						{
							value = loc._(StringTable.쒫(), null, StringTable.쓳());
						}
						break;
					}
				case MappedConnectionColumnIndex:
					{
                        // Counts distinct connections, not symbols. Three mapped symbols on two
                        // connections give 2 and take the last branch, while three on one
                        // connection show that connection's name.
                        var lst = Map.GetMappedSymbols().Select(m => m.ConnectionId).Distinct().ToList();
						if (lst.Count == 0)
						{
							value = StringTable.쒟();
						}
						else if (lst.Count == 1)
						{
							value = Core.Instance.Connections[lst.Single()]?.Name;
						}
						else
						{
							value = loc._(StringTable.쒫(), null, StringTable.쓳());
						}
						break;
					}
				case ActiveColumnIndex:
					{
						value = Map?.IsActive;
						break;
					}
			}

			// Text is produced only when requested and a value exists. A double that is NaN or
			// default shows as empty, and IsActive shows as its bool ToString.
			if (RequireFormattedValue && data == null && value != null)
			{
				if (value is double && ((double)value).IsNanOrDefault())
				{
					data = String.Empty;
				} else
				{
					data = value.ToString();
				}
			}

			return (value, data);
		}

		public override void Dispose()

        {
            Core.Instance.SymbolsMapping.MapUpdated -= OnMapUpdated;
            Map = null;

            base.Dispose();
		}

        private void OnMapUpdated(object sender, SymbolsMappingEventArgs e)
        {
            // Matching by Id ignores updates for other maps, so only this row is refreshed.
            if (e.SymbolMap.Id != Map.Id) return;
            OnUpdate();
		}
	}
}
