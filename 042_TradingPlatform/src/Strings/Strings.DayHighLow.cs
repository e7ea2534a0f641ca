/*
 * Adds Alignment to the shared Strings class; it returns its own name.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    internal static partial class Strings
    {
        internal static string Alignment => nameof(Alignment);
    }
}
