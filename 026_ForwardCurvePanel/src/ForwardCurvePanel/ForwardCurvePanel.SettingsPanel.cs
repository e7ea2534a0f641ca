/*
 * Opens the platform's symbol lookup, filtered to forward symbols, 5 px right of and 55 px below
 * the panel's top-left corner. The search text starts empty. The chosen source's root, exchange ID
 * and connection ID go to PanelSymbol_ItemSelectedSymbol, which opens or selects that root.
 */
namespace ForwardCurvePanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    public partial class ForwardCurvePanel
    {
        private void OpenSymbolLookup()
        {
            // SymbolPanelOpen runs through the window's InvokeAsync, so the plugin command is sent
            // from the window's thread.
            Window.InvokeAsync(SymbolPanelOpen);
        }

        private bool SymbolPanelOpen()
        {
            var pos = Window.Bounds;
            var defpos = new Point(pos.Left + 5, pos.Top + 55);
            PluginParameters parameters = new PluginParameters()
                        .Add(PluginKeys.CustomParameterActionName, new Action<string, string, string>(PanelSymbol_ItemSelectedSymbol))
                        .Add(PluginKeys.DefaultPositionTypeParameterName, NativeWindowDefaultPositionType.SpecifiedByParent)
                        .Add(PluginKeys.DefaultPositionParameterName, defpos)
                        .Add(PluginKeys.SymbolPartParameterName, "")
                        .Add(PluginKeys.SelectionModeParameterName, SelectionMode.Source)
                        .Add(PluginKeys.SymbolLookupFiltrationParameterName, new SymbolLookupViewControllerFiltration()
                        {
                            FiltrationType = SymbolLookupViewControllerFiltrationType.BySymbolType,
                            SymbolTypelist = new List<SymbolType> { SymbolType.FORWARD }
                        });


            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = PluginKeys.SymbolLookupViewControllerGuid,
                Parameters = parameters
            });

            return true;
        }
    }
}
