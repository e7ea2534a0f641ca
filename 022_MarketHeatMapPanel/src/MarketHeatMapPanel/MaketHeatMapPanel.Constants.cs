/*
 * Holds the panel's fixed strings (plugin identity, native control names, toolbar glyphs,
 * parameter keys, localization tags and setting names) plus the three enums that choose its data
 * source, layout and data mode. IViewMode turns each enum into combo items whose text is the
 * enum's Description tag and whose value is the enum cast to int. Toolbar combos, settings
 * selectors and menus all map a selection back to an enum through that integer.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace MarketHeatMapPanel
{
    public partial class MaketHeatMapPanel
    {
		#region Plugin Info
		private const string Caption = "Market HeatMap";
		private const string ShortName = "MHM";
		private const string HelpAddress = "https://help.example/products/charts/panels/market-heatmap-panel";
		/// <summary>
		/// Key of the custom property that GetInfo sets to true.
		/// </summary>
		private const string Property_CanBeShownInSpace = "{3F19E2C3-E95F-4291-8AB9-0D521BE21984}";
		#endregion

		#region Natve names
		/// <summary>
		/// Names passed to Window.CreateRenderingControl for the toolbar, the grid renderer and the
		/// tree renderer.
		/// </summary>
		private const string Name_ToolBar = "ToolBar";
		private const string Name_Grid = "Grid";
		private const string Name_Cells = "Cells";
		#endregion

		#region Glyphs
		private const string Glyph_SourceDefault = "fa-list-alt";
		private const string Glyph_AddSymbol = "fa-plus";
		private const string Glyph_Left = "fa-angle-double-left";
		private const string Glyph_Right = "fa-angle-double-right";
		#endregion

		#region Parameters
		/// <summary>
		/// Populate reads an IEnumerable&lt;Symbol&gt; under this key; the date picker call also
		/// uses it, there carrying the current date.
		/// </summary>
		private const string ParameterKey_Symbols = "var_symbols";
		private const string ParameterKey_Location = nameof(ParameterKey_Location);
		private const string ParameterKey_DateSelected = nameof(ParameterKey_DateSelected);
		#endregion

		#region Plugins
		/// <summary>
		/// The single-date picker that the history date button opens (with a location and an Action&lt;DateTime&gt;).
		/// </summary>
		private const string DatePickerPluginName = nameof(DatePickerPluginName);
		#endregion

		#region Localization
		/// <summary>
		/// Localization keys, always looked up through loc._ with LocSource as the caption.
		/// </summary>
		private const string LocTag_Watchlist = "var_watchlist";
		private const string LocTag_Symbol = "var_symbol";
		private const string LocTag_DataSource = "var_data_source";
		private const string LocTag_ViewMode = "var_view_mode";
		private const string LocTag_RemoveChart = "var_remove_chart";
		private const string LocTag_LoadHistory = "var_load_history";
		private const string LocTag_DataMode = "var_data_mode";
		private const string LocTag_Settings = "var_settings";
		private const string LocSource = nameof(LocSource);
		#endregion

		#region Settings
		/// <summary>
		/// Names of the items built by the Settings getter; the setter finds the same items again
		/// by these names.
		/// </summary>
		private protected const string Setting_Source = "Source";
		private protected const string Setting_View = "View";
		private protected const string Setting_Data = "Data";
		private protected const string Setting_HistoryDate = "HistoryDate";
		/// <summary>
		/// The platform's general settings that the cells format volumes and quantities by.
		/// </summary>
		private protected const string Setting_AbriviateVolume = TradingPlatform.BusinessLayer.Configurations.AbbreviationsKeys.AbbreviateVolumesTableId;
		private protected const string Setting_DisplayQuantityInLots = TradingPlatform.BusinessLayer.Configurations.AbbreviationsKeys.DisplayLots;
		#endregion

		#region SettingGroups
		/// <summary>
		/// Group names under which the cell storage settings and the tracked symbols are stored;
		/// the layout copy drops the symbols group.
		/// </summary>
		private protected const string Setting_Group_MarketHeatMap = "MarketHeatMap";
		private protected const string Setting_Group_Symbols = "Symbols";
		#endregion

		#region Panel Title
		private protected const string PanelTitle = "Market HeatMap";
		#endregion
	}

	public interface IViewMode
	{
		/// <summary>
		/// Each of these properties builds a new array on every read, listed in the order the
		/// combos show.
		/// </summary>
		public static ComboItem[] Datas => new[]
		{
            new ComboItem(EnumExtensions.GetDescription(EData.History), (int)EData.History),
            new ComboItem(EnumExtensions.GetDescription(EData.Live), (int)EData.Live),
		};
		public static ComboItem[] Views => new[]
		{
            new ComboItem(EnumExtensions.GetDescription(EView.Grid), (int)EView.Grid),
            new ComboItem(EnumExtensions.GetDescription(EView.Tree), (int)EView.Tree),
        };

        public static ComboItem[] Srcs => new[]
		{
            new ComboItem(EnumExtensions.GetDescription(ISource.Demo), (int)ISource.Demo),
            new ComboItem(EnumExtensions.GetDescription(ISource.Live), (int)ISource.Live),
        };
	}

    public enum ISource
	{
		/// <summary>
		/// Description holds a localization tag, not display text; Localize passes it through
		/// loc._.
		/// </summary>
		[System.ComponentModel.Description("var_source_demo")]
		Demo,
		[System.ComponentModel.Description("var_source_live")]
		Live
	}

    public enum EView
    {
        [System.ComponentModel.Description("var_view_grid")]
        Grid,
        [System.ComponentModel.Description("var_view_tree")]
        Tree
    }

    /// <summary>
    /// Live is 0, so default(EData) and the unset dataMode field both mean Live.
    /// </summary>
    public enum EData
    {
        [System.ComponentModel.Description("var_history")]
        History = 1,
        [System.ComponentModel.Description("var_live")]
        Live = 0
    }
}
