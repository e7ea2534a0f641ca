// Stand-in for the trading platform's API: the core's platform services (log, clock, version, branding, licences).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public TimeUtils TimeUtils { get; } = new TimeUtils();
        public Licences Licences { get; } = new Licences();
        public BrandingInformation BrandingInformation { get; } = new BrandingInformation();
        public Version CurrentVersion { get; } = typeof(Core).Assembly.GetName().Version;
    }
}
