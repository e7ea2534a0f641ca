// Stand-in for the trading platform's API: a settings group's button made with its action, carrying a tag for it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class GroupActionInfo
    {
        public GroupActionInfo()
        {
        }

        public GroupActionInfo(Func<object, string> action) => this.Action = info => action(info);

        public object Tag { get; set; }
    }
}
