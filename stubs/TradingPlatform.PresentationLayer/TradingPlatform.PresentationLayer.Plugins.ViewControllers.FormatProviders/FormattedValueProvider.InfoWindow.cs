// Stand-in for the trading platform's API: a plain number (a count) with or without the group separator, its setting.
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders
{
    public partial class FormattedValueProvider
    {
        public string FormatValue(double value) => value.ToString(this.UseGroupSeparator ? "#,0.########" : "0.########", CultureInfo.InvariantCulture);
    }
}
