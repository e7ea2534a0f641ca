/*
 * Two-valued key, First and Second, with underlying values 0 and 1.
 */
namespace SymbolsMappingPanel
{
	internal enum PanelKey
	{
		First,
		Second
	}
}
