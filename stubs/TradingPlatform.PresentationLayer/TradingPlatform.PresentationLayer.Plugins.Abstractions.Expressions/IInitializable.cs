// Stand-in for the trading platform's API: an expression's operand that is made ready for the expression editor that
// picks it.
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions
{
    public partial interface IInitializable
    {
        void Initialize(ExpressionContainerViewControllerContext context);
    }
}
