// The info window's names joined to the classes that the folder holds under other names: the renderers' rows
// (InfoItem) and the DOM surface's rows (InfoWindowItem, TextItemLongShortNames) are the info window items' base, the DOM
// surface's IHeader the items' header interface, its InfoWindowRenderer the host chart's info window, the renderers'
// header rows and legend/renderer and docking interfaces are the chart's internal ones, their rounded rectangles the host's DrawHelper, and the three roles of InfoWindowRendererTypes the box
// at the side (primary) and the lines at the top (secondary) and at the bottom (tertiary).
global using InfoItem = TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow.InfoWindowItemBase;
global using InfoWindowItem = TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow.InfoWindowItemBase;
global using TextItemLongShortNames = TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow.InfoWindowItemBase;
global using IHeader = TradingPlatform.PresentationLayer.Renderers.Chart.Internal.ISortableHeaderItem;
global using InfoWindowRenderer = TradingPlatform.PresentationLayer.Renderers.Chart.ChartInfoWindowRenderer;
global using HeaderInfoItem = TradingPlatform.PresentationLayer.Renderers.Chart.Internal.ISortableHeaderItem;
global using IInfoWindowRenderer = TradingPlatform.PresentationLayer.Renderers.Chart.Internal.IChartLegendItem;
global using InfoWindowDockingStrategy = TradingPlatform.PresentationLayer.Renderers.Chart.Internal.IInfoWindowHost;
global using DrawingHelper = TradingPlatform.PresentationLayer.Renderers.Chart.DrawHelper;
global using PrimaryInfoWindow = InfoWindowRenderers.VerticalInfoWindowRenderer;
global using SecondaryInfoWindow = InfoWindowSkins.TopInfoWindowSkin;
global using TertiaryInfoWindow = InfoWindowSkins.BottomInfoWindowSkin;
