using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel
{
    /// <summary>
    /// The drawings kept for all chart panels (the panel's missing helper, written from its general settings): they are
    /// saved with the general settings and loaded back from them.
    /// </summary>
    internal static class GlobalCache
    {
        private const string DrawingsSettingName = nameof(GlobalCache);
        private static readonly List<DataCacheTool> drawings = new List<DataCacheTool>();

        public static void Add(DataCacheTool drawing)
        {
            lock (drawings)
                drawings.Add(drawing);
        }

        /// <summary>The drawings of the symbol (all of them when it is null).</summary>
        public static IList<DataCacheTool> GetAll(Symbol symbol)
        {
            lock (drawings)
                return drawings.Where(d => symbol == null || d.Symbol == symbol).ToList();
        }

        public static void Remove(DataCacheTool drawing)
        {
            lock (drawings)
                drawings.Remove(drawing);
        }

        public static SettingItem SaveDrawings(IEnumerable<DataCacheTool> toSave) => new SettingItemObject(DrawingsSettingName, toSave.ToList());

        public static void LoadDrawings(SettingsHolder settings)
        {
            if (!settings.TryGetValue(DrawingsSettingName, out var item) || item.Value is not IEnumerable<DataCacheTool> saved)
                return;
            lock (drawings)
            {
                drawings.Clear();
                drawings.AddRange(saved);
            }
        }
    }
}
