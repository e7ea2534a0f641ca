/*
 * Supplies the contents of each cell in a symbols-mapping table. Rows are either parent/child
 * header rows or dependency wrappers, and columns are symbol map models. A null column stands for
 * the row's own label cell. Header rows yield a localized label or a view-controller factory bound
 * to the column's map model. Dependency rows yield their model's text or a child controller bound
 * to their map for that column, and any other combination yields null.
 */
using System.Linq;
using LocalCopyTradingPanel.Models;
using LocalCopyTradingPanel.ViewControllers.Table;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Models;

namespace LocalCopyTradingPanel.BusinessLayer.SymbolsMapping.Table;

public class SymbolsMappingTableCellDataProvider : ITableCellDataProvider
{
	public object GetCellData(ITableDataObject rowDataObject, ITableDataObject columnDataObject)
	{
		if (rowDataObject is SymbolsMappingHeaderDataObject symbolsMappingHeaderDataObject)
		{
			// A null column asks for the row's label cell, whose text depends on whether this
			// header row is the parent side.
			if (columnDataObject == null)
			{
				return symbolsMappingHeaderDataObject.IsParent ? LocalLocalization.CreateParentSymbol() : LocalLocalization.CreateChildSymbol();
			}
			if (columnDataObject is SymbolMapModel symbolMapModel)
			{
				// The controller is built later through the factory. Parent rows pass the parent
				// symbol's connection id, or null when there is no parent symbol, and child rows
				// pass no connection id.
				return new ViewControllerTableCellData
				{
					CreateViewControllerFunc = (IHtmlBindable _, string id) => symbolsMappingHeaderDataObject.IsParent ? ((ViewController)new ParentSymbolViewController(_, symbolMapModel.ParentSymbol?.ConnectionId, id)) : ((ViewController)new ChildSymbolViewController(_, id, LocalLocalization.CreateMapping(), null)),
					BindingContext = (IBindableEntity)symbolMapModel
				};
			}
		}
		if (rowDataObject is DependencyModelWrapper dependencyModelWrapper)
		{
			if (columnDataObject == null)
			{
				return dependencyModelWrapper.DependencyModel.ToString();
			}
			if (columnDataObject is SymbolMapModel symbolMapModel2)
			{
				// Picks the dependency's map whose parent map equals this column's model. When
				// none matches, the binding context is null.
				DependencySymbolMapModel symbolMap = dependencyModelWrapper.Maps.FirstOrDefault((DependencySymbolMapModel x) => object.Equals(x.ParentSymbolMap, symbolMapModel2));
				return new ViewControllerTableCellData
				{
					CreateViewControllerFunc = (IHtmlBindable _, string id) => new ChildSymbolViewController(_, id, LocalLocalization.CreateDependency(), dependencyModelWrapper.DependencyModel.ConnectionId),
					BindingContext = (IBindableEntity)symbolMap
				};
			}
		}
		// Unrecognized row types, and column types other than null or a symbol map model, produce
		// no cell data.
		return null;
	}
}
