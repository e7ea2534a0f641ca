/*
 * What follows an executed alert: stop, restart, remove, or run another alert.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum AfterExecuteType
    {
        Stop,

        Restart,

        Remove,

        RunAnotherAlert
    }
}
