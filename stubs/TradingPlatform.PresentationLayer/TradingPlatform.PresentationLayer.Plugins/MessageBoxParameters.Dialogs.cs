// Stand-in for the trading platform's API: the rest of what a message box shows: its icon, extra error lines, the
// buttons' own texts and a "don't show next time" check box, whose mark the box writes back here.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class MessageBoxParameters
    {
        public MessageBoxIconType IconType { get; set; }

        public List<string> AdditionalErrorStrings { get; set; }

        /// <summary>The text of the OK/Yes button instead of the platform's.</summary>
        public string SuccessButtonCustomText { get; set; }

        /// <summary>The text of the Cancel/No button instead of the platform's.</summary>
        public string RefuseButtonCustomText { get; set; }

        public bool AllowShowNextTime { get; set; }

        public bool NotShowNextTime { get; set; }
    }
}
