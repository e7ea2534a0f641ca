using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// profile=FROM/TO: the user ticks the left profile's custom range in the profile's settings and types its From and
        /// To (UTC), as the platform's settings screen hands them to the renderer (its other ranges reach back from now).
        /// </summary>
        private static void SetProfileRange(Chart chart, string range)
        {
            var renderer = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer;
            string id = renderer.Items.OfType<ChartSideProfileRendererChartCustomRangeItem>().Single().ID;
            var bounds = range.Split('/').Select(Utc).ToArray();
            var settings = renderer.Settings;
            ((SettingItemColor)settings.GetItemByName(id + "VolumeProfileColor")).Checked = true;
            ((SettingItemPairColor)settings.GetItemByName(id + "DeltaProfileColor")).Checked = true;
            settings.GetItemByName(id + "ToTime").Value = bounds[1];
            settings.GetItemByName(id + "FromTime").Value = bounds[0];
            renderer.Settings = settings;
        }
    }
}
