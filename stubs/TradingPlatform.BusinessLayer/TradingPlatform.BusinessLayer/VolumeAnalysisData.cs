// Stand-in for the trading platform's API: the volume analysis a history item may carry.
using System;
namespace TradingPlatform.BusinessLayer
{
    public class VolumeAnalysisData
    {
    }
}
