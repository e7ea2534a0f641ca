/*
 * Wraps report rows as table items that pair each cell's raw value with its display text. One
 * constructor copies a row's cells; the other replaces the column list, which is static and so
 * shared by every item. The two static display flags are applied to volume cells each time a
 * cell's value is read.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Renderers.Table;
namespace ReportsPanel.Renderers;
internal class ReportTableItem : TableItem
{
	private readonly string[] cellLabels;

	private readonly CellData[] cells;

	/// <summary>
	/// Static, so toggling it changes the formatting of every item on its next read.
	/// </summary>
	private static bool abbreviateVolumes = false;

	private static bool displayQuantityInLots = false;

	private static readonly List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>();

	public static bool AbbreviateVolumes
	{
		get
		{
			return abbreviateVolumes;
		}
		set
		{
			abbreviateVolumes = value;
		}
	}

	public static bool DisplayQuantityInLots
	{
		get
		{
			return displayQuantityInLots;
		}
		set
		{
			displayQuantityInLots = value;
		}
	}

	public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

	/// <summary>
	/// Text comes from the cell's formatting when it has one, and from the row's label otherwise.
	/// The raw value is returned unchanged beside it.
	/// </summary>
	public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
	{
		CellData cell = cells[columnIndex];
		string text = cellLabels[columnIndex];
		if (cell.Formatting is VolumeFormattingDescription volumeFormattingDescription)
		{
			// Pushed into the shared formatting object before each format, so the current flags
			// always apply.
			volumeFormattingDescription.AbbreviateVolumes = AbbreviateVolumes;
			volumeFormattingDescription.DisplayQuantityInLots = DisplayQuantityInLots;
			text = ((FormattingDescription<double>)volumeFormattingDescription).GetFormattedData();
		}
		else if (cell.Formatting != null)
		{
			text = cell.Formatting.GetFormattedData();
		}
		return (cell.Value, text);
	}

	public ReportTableItem(ReportRow row)
	{
		cellLabels = new string[row.Cells.Count];
		cells = new CellData[row.Cells.Count];
		for (int i = 0; i < row.Cells.Count; i++)
		{
			cellLabels[i] = row.Cells[i].Label;
			cells[i] = new CellData
			{
				Value = row.Cells[i].Value,
				Formatting = row.Cells[i].formattingDescription
			};
		}
	}

	/// <summary>
	/// Clears and refills the shared list. A null argument leaves the existing columns in place.
	/// </summary>
	public ReportTableItem(IEnumerable<TableColumnDefinition> columns)
	{
		if (columns != null)
		{
			columnsDefinition.Clear();
			foreach (TableColumnDefinition item in columns)
			{
				columnsDefinition.Add(item);
			}
		}
	}

	private class CellData
	{
		public object Value;

		public IFormattingDescription Formatting;
	}
}
