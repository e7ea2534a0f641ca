// Missing from 093 (written from its caller, OrderFlowSurfaceRenderer): how the surface shows quantities (the selector's
// values 0 and 1, in the obfuscator's order): 쓅쑳 as volume bars, 쓅쑾 (its default) as heat-map cells.
namespace ChartPanel;

public enum QuantityDisplayMethod
{
    쓅쑳,
    쓅쑾,
}
