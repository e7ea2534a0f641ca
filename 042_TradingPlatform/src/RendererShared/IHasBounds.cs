using System.Drawing;

namespace RendererShared
{
    /// <summary>
    /// Something drawn in a rectangle of the chart that it keeps.
    /// </summary>
    interface IHasBounds
    {
        Rectangle Bounds { get; set; }
    }
}
