/*
 * Provides two separate pieces: a sortable key that pairs a history aggregation with a date range,
 * and a plugin window for editing a chart overlay's settings before it is added. The window must
 * be initialized before it is populated, because Populate fills the settings container and buttons
 * that Initialize creates. Populate takes the overlay and an add callback from the plugin
 * parameters. Each settings edit is written back to the overlay and re-checks whether Add may be
 * pressed. Add runs the callback and closes the window; Cancel only closes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.History
{
	/// <summary>
	/// Sort key that orders first by the rank of the aggregation kind, then by that aggregation's
	/// own size where one is compared, and finally by date range.
	/// </summary>
	internal class HistoryRangeKey : IComparable
	{
		private HistoryAggregation historyAggregation;

		private DateTimeRange dateTimeRange;

		public HistoryAggregation HistoryAggregation
		{
			get { return historyAggregation; }
			set { historyAggregation = value; }
		}

		public DateTimeRange DateTimeRange
		{
			get { return dateTimeRange; }
			set { dateTimeRange = value; }
		}

		/// <summary>
		/// Example: a Time aggregation (rank 10) against a Tick one (rank 20) gives -10, so Time
		/// sorts first whatever the ranges. Two Time aggregations with equal Period fall through to
		/// the DateTimeRange comparison. A null or non-key argument throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			HistoryRangeKey other = obj as HistoryRangeKey;
			if (other == null)
			{
				throw new ArgumentException(a.bj.쑻쒦());
			}

			int order = GetAggregationOrder(HistoryAggregation);
			int result = order - GetAggregationOrder(other.HistoryAggregation);

			// A result of zero means both ranks are equal, so both aggregations passed the same
			// type test and the casts below hold.
			if (result == 0 && order == 10)
			{
				result = CompareAggregations((HistoryAggregationTime)HistoryAggregation, (HistoryAggregationTime)other.HistoryAggregation);
			}

			if (result == 0 && order == 25)
			{
				result = CompareAggregations((HistoryAggregationTickBars)HistoryAggregation, (HistoryAggregationTickBars)other.HistoryAggregation);
			}

			if (result == 0 && order == 40)
			{
				result = CompareAggregations((HistoryAggregationVolume)HistoryAggregation, (HistoryAggregationVolume)other.HistoryAggregation);
			}

			if (result == 0)
			{
				result = DateTimeRange.CompareTo(other.DateTimeRange);
			}

			return result;
		}

		/// <summary>
		/// Tests run in this sequence, so a type matching several of them gets the first rank it
		/// meets. Unlisted kinds share rank 100 and are then ordered only by date range.
		/// </summary>
		private static int GetAggregationOrder(HistoryAggregation aggregation)
		{
			if (aggregation is HistoryAggregationRenko)
				return 30;
			if (aggregation is HistoryAggregationVolume)
				return 40;
			if (aggregation is HistoryAggregationHeikenAshi)
				return 50;
			if (aggregation is HistoryAggregationKagi)
				return 60;
			if (aggregation is HistoryAggregationRangeBars)
				return 70;
			if (aggregation is HistoryAggregationPointsAndFigures)
				return 80;
			if (aggregation is HistoryAggregationLineBreak)
				return 90;
			if (aggregation is HistoryAggregationTime)
				return 10;
			if (aggregation is HistoryAggregationTick)
				return 20;
			if (aggregation is HistoryAggregationTickBars)
				return 25;

			return 100;
		}

		private static int CompareAggregations(HistoryAggregationTime first, HistoryAggregationTime second)
		{
			return first.Period.CompareTo(second.Period);
		}

		private static int CompareAggregations(HistoryAggregationTickBars first, HistoryAggregationTickBars second)
		{
			return first.TicksCount.CompareTo(second.TicksCount);
		}

		private static int CompareAggregations(HistoryAggregationVolume first, HistoryAggregationVolume second)
		{
			return first.VolumeValue.CompareTo(second.VolumeValue);
		}
	}
}

namespace ChartPanel.AdditionalScreens.OverlayScreen
{
	public class AddOverlayScreen : Plugin
	{
		private const string SettingsContainerId = "settings_container";

		private SettingItemContainerViewController settingsContainer;

		private ButtonViewController addButton;

		private ButtonViewController cancelButton;

		private ChartOverlay overlay;

		private Action onAdd;

		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = a.bj.쓕(),
				Title = loc.key(a.bj.쓢쓤()),
				TemplateName = a.bj.쑻쓧(),
				FolderName = a.bj.쓈(),
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
				{
					WindowBehavior = default(NativeWindowBehavior),
					WindowDefaultSizeType = default(NativeWindowDefaultSizeType),
					WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterOnParent,
					HeaderVisible = true
				}
			};
		}

		public override Size DefaultSize
		{
			get { return new Size(342, 483); }
		}

		/// <summary>
		/// Write-only; it shows or hides the button area by setting CSS on the window's HTML.
		/// </summary>
		private bool ShowButtons
		{
			set
			{
				((IHtmlBindable)Window.Browser).UpdateHtml(a.bj.쑻쓗(), HtmlAction.SetCss, value ? a.bj.쒡() : a.bj.쓌());
			}
		}

		public override void Initialize()
		{
			base.Initialize();

			settingsContainer = new SettingItemContainerViewController((IHtmlBindable)Window.Browser, a.bj.쑻쒷());
			settingsContainer.ValueChanged += OnSettingValueChanged;

			addButton = new ButtonViewController((IHtmlBindable)Window.Browser, a.bj.쑻쓀());
			addButton.Initialize();
			addButton.Click += OnAddButtonClick;

			cancelButton = new ButtonViewController((IHtmlBindable)Window.Browser, a.bj.쑻쓢());
			cancelButton.Initialize();
			cancelButton.Click += OnCancelButtonClick;
		}

		/// <summary>
		/// Without args or an overlay, this returns before the settings list is filled and before
		/// the buttons are populated.
		/// </summary>
		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);

			if (args == null)
				return;

			overlay = args.GetParam(a.bj.쓛()) as ChartOverlay;
			onAdd = args.GetParam(a.bj.쒇쒎()) as Action;

			if (overlay == null)
				return;

			// Settings are shown with their groups expanded; OnSettingValueChanged restores the
			// nesting before writing them back.
			settingsContainer.Settings = overlay.Settings.ExpandGroups().ToList();
			addButton.Populate();
			cancelButton.Populate();
			ShowButtons = (bool)args.GetParam(a.bj.쒒());
			((IHtmlBindable)Window.Browser).UpdateHtml(a.bj.쑻쒷(), HtmlAction.AddClass, a.bj.쓢쒍());

			UpdateAddButtonState();
		}

		public override void Localize()
		{
			base.Localize();

			addButton.Text = loc._(a.bj.쑻쒀(), null, a.bj.쑻쓝());
			addButton.Tooltip = loc._(a.bj.쑻쒙(), null, a.bj.쑻쓝());
			cancelButton.Text = loc._(a.bj.쑻쒍(), null, a.bj.쑻쓝());
		}

		public override void Dispose()
		{
			settingsContainer.ValueChanged -= OnSettingValueChanged;
			settingsContainer.Dispose();

			addButton.Click -= OnAddButtonClick;
			addButton.Dispose();

			cancelButton.Click -= OnCancelButtonClick;
			cancelButton.Dispose();

			base.Dispose();
		}

		private void OnSettingValueChanged(ViewController controller)
		{
			SettingItemViewController settingController = controller as SettingItemViewController;
			if (settingController == null)
				return;

			// Replaces the overlay's whole settings list with a one-item list built from the
			// changed item.
			overlay.Settings = new List<SettingItem> { settingController.SettingItem.RestoreGroupsNesting() };

			UpdateAddButtonState();
		}

		private void OnAddButtonClick(object sender, EventArgs e)
		{
			// The callback runs before the window closes, so it sees the overlay as edited; if
			// there is no callback, the window just closes.
			onAdd?.Invoke();
			Window.Close(default(PluginClosingContext));
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			Window.Close(default(PluginClosingContext));
		}

		/// <summary>
		/// Add is enabled only while an overlay is present and has a Symbol.
		/// </summary>
		private void UpdateAddButtonState()
		{
			addButton.Enabled = overlay?.Symbol != null;
		}
	}
}
