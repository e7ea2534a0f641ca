// Stand-in for the trading platform's API: what a chart hands the volume-analysis screen: the kind of tool, its renderer(s)
// or settings, the chart, and the symbol's volume type.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class VolumeAnalysisParameters
    {
        public VolumeAnalysisPluginType Type { get; set; }

        public object Parameter { get; set; }

        public object Chart { get; set; }

        public SymbolVolumeType SymbolVolumeType { get; set; }
    }
}
