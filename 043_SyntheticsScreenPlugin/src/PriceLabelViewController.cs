/*
 * Displays a price as label text followed by a fixed HTML suffix. Setting Text fills the value
 * element with the suffix alone when the value is null, empty or equal to StringTable.쒼(), and
 * otherwise appends the suffix after the value.
 */
using App.Text;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SyntheticsScreenPlugin
{
    internal class PriceLabelViewController : LabelViewController
    {
        /// <summary>
        /// HTML fixed at construction; it may be empty, as it is for the last and mark labels.
        /// </summary>
        private string suffix;

        public PriceLabelViewController(IHtmlBindable bindable, string elementId, string suffixHtml)
            : base(bindable, elementId)
        {
            suffix = suffixHtml;
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                if (string.IsNullOrEmpty(value) || value == StringTable.쒼())
                {
                    base.Text = StringTable.쓰();
                    base.BindedObject.UpdateHtml(ValueId, HtmlAction.InnerHtml, suffix);
                }
                else
                {
                    base.Text = value;
                    base.BindedObject.UpdateHtml(ValueId, HtmlAction.AppendHtml, suffix);
                }
            }
        }
    }
}
