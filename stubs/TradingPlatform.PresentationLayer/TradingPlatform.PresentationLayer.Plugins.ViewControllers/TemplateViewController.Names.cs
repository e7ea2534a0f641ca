// Stand-in for the trading platform's API: the name of the setting that holds a custom action's type, as template
// controllers read it.

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class TemplateViewController
    {
        protected const string NAME_TYPE = Glossary.Type;
    }
}
