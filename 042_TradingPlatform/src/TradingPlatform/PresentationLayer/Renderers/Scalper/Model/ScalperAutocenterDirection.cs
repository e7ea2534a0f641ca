/*
 * Autocenter direction: None 0, Up 1, Down 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public enum ScalperAutocenterDirection
    {
        None,
        Up, 
        Down        
    }
}
