// Stand-in for the trading platform's API: the name under which a view binds to "any bindable property of the entity
// changed" (a notice without a property's name).
namespace TradingPlatform.BusinessLayer.DataBinding
{
    public abstract partial class BindableEntity
    {
        public const string AllBindablePropertiesChanged = nameof(AllBindablePropertiesChanged);
    }
}
