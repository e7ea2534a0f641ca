namespace OptionAnalyticsPanel.Common
{
	/// <summary>
	/// Provides column identifiers for an option table.
	/// </summary>
	internal class OptionTableColumnIds: OptionColumnsLayout
	{
		/// <summary>
		/// Gets the column ID for place column.
		/// </summary>
		public override int PlaceColumnId => 48;

		/// <summary>
		/// Gets the column ID for quantity column.
		/// </summary>
		public override int QuantityColumnId => 8;

		/// <summary>
		/// Gets the column ID for side column.
		/// </summary>
		public override int SideColumnId => 7;

		/// <summary>
		/// Gets the column ID for strike column.
		/// </summary>
		public override int StrikeColumnId => 6;

		/// <summary>
		/// Gets the column ID for group column.
		/// </summary>
		public override int GroupColumnId => 49;

		/// <summary>
		/// Gets the column ID for analyze column.
		/// </summary>
		public override int AnalyzeColumnId => NotDefinedColumnId;

		/// <summary>
		/// Gets the column ID for open price column.
		/// </summary>
		public override int OpenPriceColumnId => NotDefinedColumnId;

		/// <summary>
		/// Gets the column ID for order_type column.
		/// </summary>
		public override int OrderTypeColumnId => NotDefinedColumnId;

		/// <summary>
		/// Gets the column ID for remove_order column.
		/// </summary>
		public override int RemoveColumnId => NotDefinedColumnId;

		/// <summary>
		/// Gets the column ID for trigger_price column.
		/// </summary>
		public override int TriggerPriceColumnId => NotDefinedColumnId;
	}
}
