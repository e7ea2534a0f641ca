// Missing from 093 (written from its caller, OrderFlowSurfaceRenderer): how the surface's largest quantity is taken;
// 쓅쒿 (the selector's value 1) is the user's fixed maximum, in lots.
namespace ChartPanel;

public enum MaxQuantityScaleMethod
{
    쓅쒿 = 1,
}
