// Stand-in for the trading platform's API: the branding's web site and the items that it hides (by group and name; the
// run sets them, none by default).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class BrandingInformation
    {
        public string OfficialWebSite { get; set; }

        public HashSet<(string Group, string Name)> HiddenItems { get; } = new HashSet<(string Group, string Name)>();

        public bool IsItemHidden(string group, string name) => this.HiddenItems.Contains((group, name));
    }
}
