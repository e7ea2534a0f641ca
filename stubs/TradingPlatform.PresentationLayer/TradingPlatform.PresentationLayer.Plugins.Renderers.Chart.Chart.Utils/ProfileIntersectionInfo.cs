// Stand-in for the trading platform's API: the POC and value-area lines that a histogram hands back to be extended up to
// the next profile that trades their price.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public partial class ProfileIntersectionInfo
    {
        public IntersectionInfo POC { get; set; }

        public IntersectionInfo VAL { get; set; }

        public IntersectionInfo VAH { get; set; }

        /// <summary>The lines handed so far (POC, value-area low, value-area high).</summary>
        public IEnumerable<IntersectionInfo> Lines => new[] { this.POC, this.VAL, this.VAH }.Where(line => line != null);
    }
}
