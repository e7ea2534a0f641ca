namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A toolbar button shown pressed while its state is on (written from its implementers, the on/off and clone buttons).
    /// </summary>
    internal interface IStateToolButton
    {
        bool State { get; }
    }
}
