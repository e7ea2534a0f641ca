/*
 * Bindable table object that groups a replaceable collection of DependencySymbolMapModel rows with
 * the DependencyAccountModel given at construction. Only this class can change that model
 * afterwards, and Maps stays null until it is assigned.
 */
namespace LocalCopyTradingPanel.Models;

using System.Collections.ObjectModel;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;

internal class DependencySymbolMapsModel : BindableEntity, ITableDataObject
{
	private ObservableCollection<DependencySymbolMapModel> maps;
	private DependencyAccountModel dependencyModel;

	[Bindable("maps")]
	public ObservableCollection<DependencySymbolMapModel> Maps
	{
		get
		{
			return maps;
		}
		set
		{
			SetValue(ref maps, value);
		}
	}

	public DependencyAccountModel DependencyModel
	{
		get
		{
			return dependencyModel;
		}
		private set
		{
			dependencyModel = value;
		}
	}

	public DependencySymbolMapsModel(DependencyAccountModel dependencyModel)
	{
		DependencyModel = dependencyModel;
	}
}
