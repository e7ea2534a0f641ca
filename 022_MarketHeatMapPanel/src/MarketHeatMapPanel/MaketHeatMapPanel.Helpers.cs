/*
 * Small handlers called by the context menu, the toolbar and the cell storage, each forwarding to
 * panel state or to the panel's shared helpers.
 */
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
	public partial class MaketHeatMapPanel
	{
		private void OnShowSourceMenu(NativeMenuItem item)
		{
			buttonSource.OpenSymbolSelector();
		}

		private void OnShowHMSetting()
		{
			ShowPanelSettings(LocTag_Settings, null);
		}

		private void OnClearView(NativeMenuItem item)
		{
			ClearSymbols();
		}

		private void OnOpenSymbolCnt(RSymbol cnt)
		{
			// Both the container and its symbol must be present before the symbol is published to
			// linked panels.
			if ((cnt is not null) && (cnt.Symbol is not null))
			{
				this.PublishLinking(LinkingScope.Symbol, cnt.Symbol);
			}
		}

		private void OnRemoveSymbol(NativeMenuItem item)
		{
			// The selection is copied to an array first because RemoveSymbol deletes those cells
			// from the storage.
			RemoveSymbol(cellStorage.SelectedItems.ToArray());
		}

		private void OnSetGrid(NativeMenuItem item)
		{
			View = EView.Grid;
		}

		private void OnSetTree(NativeMenuItem item)
		{
			View = EView.Tree;
		}

		private void OnSelectDemoSource(NativeMenuItem item)
		{
			Source = ISource.Demo;
		}

		private void OnSelectLiveSource(NativeMenuItem item)
		{
			Source = ISource.Live;
		}

		/// <summary>
		/// Supplied in Initialize as the title's DynamicTitle delegate, so the title shows the live
		/// count.
		/// </summary>
		private int SymbolsCount()
		{
			return aSymbols.Count;
		}

		private void OnAddSymbols(ToolBarRendererBaseItem item)
		{
			ShowOptions();
		}
	}
}
