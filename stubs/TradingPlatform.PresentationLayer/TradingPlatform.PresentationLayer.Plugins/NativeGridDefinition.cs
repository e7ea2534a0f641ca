// Stand-in for the trading platform's API: the rows and columns of a window's grid, which its native controls sit in.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeGridDefinition
    {
        public List<NativeGridItemDefinitionDefinition> Rows { get; set; } = new List<NativeGridItemDefinitionDefinition>();

        public List<NativeGridItemDefinitionDefinition> Columns { get; set; } = new List<NativeGridItemDefinitionDefinition>();
    }
}
