using System.Drawing;

namespace StatMatrixPanel
{
    /// <summary>The name under which the panel (its Colors) writes a colour for the page.</summary>
    internal sealed partial class ThemeManager
    {
        public static string GetWebColor(Color color) => ToCssColor(color);
    }
}
