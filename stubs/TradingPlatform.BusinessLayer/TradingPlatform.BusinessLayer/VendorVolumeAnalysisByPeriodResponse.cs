// Stand-in for the trading platform's API: a vendor's answer to a volume analysis request.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class VendorVolumeAnalysisByPeriodResponse
    {
        public IList<VolumeAnalysisData> Data { get; private set; }
        public Interval<DateTime> Interval { get; private set; }
        public string ErrorMessage { get; private set; }
        public bool Success => this.ErrorMessage == null;

        public static VendorVolumeAnalysisByPeriodResponse CreateSuccess(IList<VolumeAnalysisData> data, Interval<DateTime> interval) =>
            new VendorVolumeAnalysisByPeriodResponse { Data = data, Interval = interval };

        public static VendorVolumeAnalysisByPeriodResponse CreateError(string message) =>
            new VendorVolumeAnalysisByPeriodResponse { ErrorMessage = message ?? string.Empty };
    }
}
