// Stand-in for the trading platform's API: the local storage that the platform keeps volume analysis in.
using System;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.VolumeAnalysis.Storage
{
    public partial interface IVolumeAnalysisLocalStorage
    {
        void Connect(string filePath);
        void Disconnect();
        void Save(VolumeAnalysisInterval volumeAnalysisInterval);
        VolumeAnalysisInterval Load(VolumeAnalysisDescription description, Interval<DateTime> interval);
        void Delete(VolumeAnalysisDescription description, Interval<DateTime> interval);
        VolumeAnalysisStorageInfo GetInfo(VolumeAnalysisDescription description);
    }
}
