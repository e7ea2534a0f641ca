// Stand-in for the trading platform's API: the user's custom account properties (the names shown for accounts);
// ParametersChanged would be raised when the user edits them, which the stand-in offers no way to do.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomAccountPropertiesProvider
    {
        public event Action ParametersChanged;
    }
}
