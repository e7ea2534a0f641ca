/*
 * Wraps one alert as a row in the alerts log table and supplies each column's cell value and
 * display text. The constructor takes a snapshot of the symbol's market figures and records
 * whether the alert waits for confirmation. GetCellValue then reads the alert and that snapshot by
 * column index. Initialize, EnableConfirmation and DisableConfirmation switch the Confirm and
 * Cancel cells of the row between editable buttons and read-only cells.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.BusinessLayer.Utils;
using Resources;

namespace AlertsLogPanel
{
	/// <summary>
	/// Represents a table item for alerts, containing relevant data and display properties.
	/// </summary>
	internal class AlertTableItem : TableItem
	{
		/// <summary>
		/// Typed copy of the alert, also stored in the base DataObject; GetCellValue reads alert
		/// fields from here.
		/// </summary>
		private readonly Alert _dataObject;

		/// <summary>
		/// True when the alert carries an ActionOnConfirm; decides whether the Confirm and Cancel
		/// cells show text and buttons.
		/// </summary>
		internal bool WaitToConfirm { get; private set; }

		internal double Last { get; private set; }

		internal double Volume { get; private set; }

		internal double OpenInterest { get; private set; }

		internal double Change { get; private set; }

		internal double ChangePercentage { get; private set; }

		public override Symbol CurrentSymbol { get; set; }

		public string TimeFormat { get; set; }

		public AlertTableItem() { }

		/// <summary>
		/// Last, Volume, OpenInterest, Change and ChangePercentage are copied once here, so
		/// GetCellValue shows these stored values rather than reading the symbol each time; with a
		/// null symbol they stay at 0 and their cells render blank.
		/// </summary>
		public AlertTableItem(Alert alert, Symbol symbol, string timeformat) : this()
		{
			DataObject = alert;
			CurrentSymbol = symbol;
			_dataObject = alert;
			WaitToConfirm = alert.ActionOnConfirm != null;
			TimeFormat = timeformat;

			if(CurrentSymbol != null)
			{
				Last = CurrentSymbol.Last;
				Volume = CurrentSymbol.Volume;
				OpenInterest = CurrentSymbol.OpenInterest;
				Change = CurrentSymbol.Change;
				ChangePercentage = CurrentSymbol.ChangePercentage;
			}
		}

		/// <summary>
		/// These indexes are positions in columnsDefinition, so the list order must match them;
		/// MenuIndex is a separate ordering, e.g. Connection sits at index 3 but has MenuIndex 8.
		/// </summary>
		internal const int ReceivedAtColumn = 0; // Received At
		internal const int TextColumn = 1; // Text
		internal const int SymbolColumn = 2; // Symbol
		internal const int ConnectionColumn = 3; // Connection
		internal const int NameColumn = 4; // Name
		internal const int ConfirmColumn = 5; // Confirm
		internal const int CancelColumn = 6; // Cancel
		internal const int LastColumn = 7; // Last
		internal const int VolumeColumn = 8; // Volume
		internal const int OpenInterestColumn = 9; // Open interest
		internal const int ChangeColumn = 10; // Change
		internal const int ChangePercentageColumn = 11; // Change(%)

		private static readonly List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>()
		{
			new TableColumnDefinition(loc.key(StringTable.쒇()), TableComparingType.DateTimeType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쑻()),
				Width = 40,
				MenuIndex = 0
			},
			new TableColumnDefinition(loc.key(StringTable.쒁()), TableComparingType.StringType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쓺()),
				Width = 90,
				MenuIndex = 1
			},
			new TableColumnDefinition(loc.key(StringTable.쓠()), TableComparingType.StringType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쒤()),
				Width = 30,
				MenuIndex = 2
			},
			new TableColumnDefinition(loc.key(StringTable.쓖()), TableComparingType.StringType, 70, true)
			{
				// Connection starts hidden, as do the Volume, Open interest, Change and Change(%)
				// columns below; Confirm and Cancel have no header tooltip.
				Visible = false,
				HeaderToolTip = loc.key(StringTable.쓯()),
				Width = 25,
				MenuIndex = 8
			},
			new TableColumnDefinition(loc.key(StringTable.쒉()), TableComparingType.StringType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쒊()),
				Width = 30,
				MenuIndex = 9
			},
			new TableColumnDefinition(loc.key(StringTable.쓏()), TableComparingType.StringType, 70, true)
			{
				Visible = true,
				Width = 20,
				MenuIndex = 10
			},
			new TableColumnDefinition(loc.key(StringTable.쒹()), TableComparingType.StringType, 70, true)
			{
				Visible = true,
				Width = 20,
				MenuIndex = 11
			},
			new TableColumnDefinition(loc.key(StringTable.쒜()), TableComparingType.DoubleType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쒌()),
				Width = 30,
				MenuIndex = 3
			},
			new TableColumnDefinition(loc.key(StringTable.쒿()), TableComparingType.DoubleType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쓮()),
				Visible = false,
				Width = 30,
				MenuIndex = 4
			},
			new TableColumnDefinition(loc.key(StringTable.쑾()), TableComparingType.DoubleType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쓎()),
				Visible = false,
				Width = 30,
				MenuIndex = 5
			},
			new TableColumnDefinition(loc.key(StringTable.쓤()), TableComparingType.DoubleType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쒮()),
				Visible = false,
				Width = 30,
				MenuIndex = 6
			},
			new TableColumnDefinition(loc.key(StringTable.쒏()), TableComparingType.DoubleType, 70, true)
			{
				HeaderToolTip = loc.key(StringTable.쒥()),
				Visible = false,
				Width = 30,
				MenuIndex = 7
			},
		};

		public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

		/// <summary>
		/// EnableConfirmation works on QuickTableRow.cells, so it runs only after the base
		/// initialization step.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			if(WaitToConfirm)
				EnableConfirmation();
		}

		/// <summary>
		/// Returns the raw value for sorting together with the display text; a case that sets only
		/// the value gets its text from the fallback at the end.
		/// </summary>
		public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
		{
			string text = null;
			object? value = null;
			switch(columnIndex)
			{
				case ReceivedAtColumn:
					var time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_dataObject.CreatedAt);
					value = time;
					text = time.ToString(TimeFormat, Core.Instance.TimeUtils.CultureInfo);
					break;
				case TextColumn:
					value = _dataObject?.Text;
					break;
				case SymbolColumn:
					value = _dataObject?.SymbolName;
					break;
				case ConnectionColumn:
					value = _dataObject?.ConnectionName;
					break;
				case NameColumn:
					value = _dataObject?.Name;
					break;
				case ConfirmColumn:
					value = WaitToConfirm ? loc.@_(StringTable.쒵(), null, StringTable.쓢()) : null;
					break;
				case CancelColumn:
					value = WaitToConfirm ? loc.@_(StringTable.쓀(), null, StringTable.쓢()) : null;
					break;
				case LastColumn:
					// A NaN or default price, or no symbol, gives value 0 with empty text; because
					// the text is empty rather than null, the ToString fallback is skipped and the
					// cell shows blank. The four numeric cases below follow the same rule.
					if(Last.IsNanOrDefault() || CurrentSymbol == null)
					{
						value = 0;
						text = string.Empty;
						break;
					}

					value = Last;
					text = CurrentSymbol.FormatPrice(Last);
					break;
				case VolumeColumn:
					if(Volume.IsNanOrDefault() || CurrentSymbol == null)
					{
						value = 0;
						text = string.Empty;
						break;
					}
					value = Volume;
					// Volume and open interest use the symbol's quantity formatting, while Last
					// and Change use its price formatting.
					text = CurrentSymbol.FormatQuantity(Volume, true, false);
					break;
				case OpenInterestColumn:
					if(OpenInterest.IsNanOrDefault() || CurrentSymbol == null)
					{
						value = 0;
						text = string.Empty;
						break;
					}
					value = OpenInterest;
					text = CurrentSymbol.FormatQuantity(OpenInterest, true, false);
					break;
				case ChangeColumn:
					if(Change.IsNanOrDefault() || CurrentSymbol == null)
					{
						value = 0;
						text = string.Empty;
						break;
					}
					value = Change;
					text = CurrentSymbol.FormatPrice(Change);
					break;
				case ChangePercentageColumn:
					if(ChangePercentage.IsNanOrDefault() || CurrentSymbol == null)
					{
						value = 0;
						text = string.Empty;
						break;
					}
					value = ChangePercentage;
					// Rounds to two decimals and appends a fixed suffix from the string table.
					text = $"{ChangePercentage.Format(2, false)}{StringTable.쓴()}";
					break;
			}

			// Fills in text only when a value exists, e.g. Text returns the alert text as both
			// value and text; a Confirm cell with WaitToConfirm false returns (null, null).
			if(RequireFormattedValue && text == null && value != null)
				text = value.ToString();

			return (value, text);
		}

		/// <summary>
		/// Clearing WaitToConfirm makes the Confirm and Cancel cells return null, and removing the
		/// editing info takes away their buttons.
		/// </summary>
		internal void DisableConfirmation()
		{
			WaitToConfirm = false;
			QuickTableRow.cells[ConfirmColumn].ReadOnly = true;
			QuickTableRow.cells[ConfirmColumn].QuickTableEditingInfo = null;
			QuickTableRow.cells[CancelColumn].ReadOnly = true;
			QuickTableRow.cells[CancelColumn].QuickTableEditingInfo = null;
		}

		/// <summary>
		/// Leaves WaitToConfirm as it is, so the buttons show their text only when the alert
		/// already waits for confirmation; Confirm is drawn green and Cancel red.
		/// </summary>
		internal void EnableConfirmation()
		{
			QuickTableRow.cells[ConfirmColumn].ReadOnly = false;
			QuickTableRow.cells[ConfirmColumn].QuickTableEditingInfo = new TableEditingInfo()
			{
				ControlType = ControlType.Button,
				ButtonColor = TableEditingInfoButtonColor.Green
			};
			QuickTableRow.cells[CancelColumn].ReadOnly = false;
			QuickTableRow.cells[CancelColumn].QuickTableEditingInfo = new TableEditingInfo()
			{
				ControlType = ControlType.Button,
				ButtonColor = TableEditingInfoButtonColor.Red
			};
		}
	}
}
