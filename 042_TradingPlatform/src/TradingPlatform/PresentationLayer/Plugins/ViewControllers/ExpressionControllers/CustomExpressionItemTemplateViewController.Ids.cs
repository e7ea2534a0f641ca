namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers;

/// <summary>
/// The suffix of the element that holds an expression's settings (the class names it and defines it nowhere).
/// </summary>
public partial class CustomExpressionItemTemplateViewController
{
    private const string Inputs_Id = nameof(Inputs_Id);
}
