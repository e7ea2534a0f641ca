// Stand-in for the trading platform's API: what the platform asks of a vendor for order groups, volume analysis and
// its custom requests; the default answers say that the vendor doesn't offer it.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual TradingOperationResult PlaceMultiOrder(PlaceMultiOrderOrderRequestParameters parameters) =>
            TradingOperationResult.CreateError(parameters.RequestId, "Order groups are not supported");

        public virtual VolumeAnalysisMetadata GetVolumeAnalysisMetadata() => new VolumeAnalysisMetadata { VolumeAnalysisAvailability = VolumeAnalysisAvailability.None };

        public virtual VendorVolumeAnalysisByPeriodResponse LoadVolumeAnalysis(VolumeAnalysisByPeriodRequestParameters requestParameters) =>
            VendorVolumeAnalysisByPeriodResponse.CreateError("Volume analysis is not supported");

        public virtual void SendCustomRequest(RequestParameters parameters) { }
    }
}
