// Stand-in for the trading platform's API: an object whose settings can be saved as named templates, applied, renamed
// and removed.
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ISaveAsTemplate
    {
        IChartObjectTemplate[] AvailableTemplates { get; }

        void SaveAsTemplate();

        void ApplyTemplate(IChartObjectTemplate template);

        void RenameTemplate(IChartObjectTemplate template);

        void RemoveTemplate(IChartObjectTemplate template);
    }
}
