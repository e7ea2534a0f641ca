// Stand-in for the trading platform's API: the constructor half of folder 042's TemplateViewController (the element id
// is the template's name with a number, unique in the process).
using System.Threading;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class TemplateViewController
    {
        protected TemplateViewController(IHtmlBindable bindedObject, string templateName, string parentId = null)
            : base(bindedObject, templateName + "_" + Interlocked.Increment(ref counter))
        {
            this.templateName = templateName;
            this.parentId = parentId;
        }
    }
}
