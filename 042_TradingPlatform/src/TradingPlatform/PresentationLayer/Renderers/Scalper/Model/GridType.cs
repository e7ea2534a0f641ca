/*
 * Scalper grid lines: None 0 or Horizontal 1, both set explicitly.
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public enum GridType
    {
        [Description("None")]
        None = 0,

        [Description("Horizontal")]
        Horizontal = 1,

    }
}
