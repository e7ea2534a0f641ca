using System.Drawing;

namespace 쓢
{
    /// <summary>
    /// A toolbar button that edits a colour (written from its implementer, the colour button).
    /// </summary>
    internal interface 쓢쓢
    {
        Color Color { get; }
    }
}
