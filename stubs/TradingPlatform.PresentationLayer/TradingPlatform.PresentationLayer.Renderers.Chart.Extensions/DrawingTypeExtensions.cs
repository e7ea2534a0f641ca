// Stand-in for the trading platform's API: the id of a drawing tool's icon (the tool kind's name).
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Extensions
{
    public static partial class DrawingTypeExtensions
    {
        public static string GetIconUid(this DrawingType drawingType) => drawingType.ToString();
    }
}
