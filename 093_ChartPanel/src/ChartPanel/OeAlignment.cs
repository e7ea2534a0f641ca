namespace ChartPanel
{
    /// <summary>The side of the chart that the order entry beside it sits on (the panel's missing enum: 1, its default, is the right).</summary>
    public enum OeAlignment
    {
        Left,
        Right,
    }
}
