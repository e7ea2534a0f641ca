namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A bar's line that the cluster renderer draws after the clusters (missing from the repo): from (x, y) to (x1, y1),
    /// for a falling, a rising or an unchanged bar.
    /// </summary>
    internal sealed class ClusterRectangle
    {
        public bool FallenBar;
        public bool GownBar;
        public bool WickBar;
        public float x;
        public float y;
        public float x1;
        public float y1;
    }
}
