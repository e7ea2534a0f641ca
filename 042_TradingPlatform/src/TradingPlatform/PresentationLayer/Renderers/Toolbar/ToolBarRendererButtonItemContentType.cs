/*
 * Content layouts for a toolbar button. Many names are aliases for earlier members, and an
 * implicit member after an alias counts on from that alias; for example, Symbol follows Icon 0 and
 * so is 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererButtonItemContentType
    {
        Image,
        Text,
        ImageWithText,
        ImageAndText = ImageWithText,
        ImageText = ImageWithText,
        ImageWithSuffix,
        Icon = Image,
        Symbol,
        TextOnly = Text,
        ImageOnly = Image,
        TextAndFrame,
        TextWithImage = ImageWithText,
        TextAndShape,
        IconTextText = ImageWithText,
        TextAndDropdown = TextAndShape,
        All,
        OnlyText = Text,
        Glyph,
    }
}
