// Stand-in for the trading platform's API: one row or column of a window's grid: sized to its content, or a share of the
// room left (its size against the others').
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeGridItemDefinitionDefinition
    {
        public NativeGridItemDefinitionDefinition(bool isAuto, int size)
        {
            this.IsAuto = isAuto;
            this.Size = size;
        }

        public bool IsAuto { get; }

        public int Size { get; }
    }
}
