/*
 * Base for chart renderers that draw volume analysis: it keeps the chart and exposes a single
 * on/off visibility setting. Reading Settings builds that switch from Visible. Assigning Settings
 * looks the same key up again and passes its boolean value to ApplyVisibility, which each subclass
 * implements.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	public abstract class VolumeAnalysisBaseRenderer : ChartBaseRenderer
	{
		protected Chart chart;

		public SymbolVolumeType SymbolVolumeType
		{
			// Falls back to Unknown when no chart or symbol is available.
			get
			{
				if (chart != null && chart.Model.Symbol != null)
				{
					return chart.Model.Symbol.VolumeType;
				}
				return SymbolVolumeType.Unknown;
			}
		}

		public override IList<SettingItem> Settings
		{
			get
			{
				return new List<SettingItem>
				{
					new SettingItemBooleanSwitcher(g.pe.쓠쓆(), Visible, 0)
					{
						Text = loc._(g.pe.쒇쒐(), null, g.pe.쒿쒊())
					}
				};
			}
			set
			{
				SettingsHolder settingsHolder = new SettingsHolder((IEnumerable<SettingItem>)value);
				SettingItem value2;
				// An assignment without this key leaves visibility unchanged.
				if (((Dictionary<string, SettingItem>)settingsHolder).TryGetValue(g.pe.쓠쓆(), out value2))
				{
					ApplyVisibility((bool)value2.Value);
				}
			}
		}

		public VolumeAnalysisBaseRenderer(Chart chart)
		{
			this.chart = chart;
		}

		internal abstract void ApplyVisibility(bool visible);
	}
}
