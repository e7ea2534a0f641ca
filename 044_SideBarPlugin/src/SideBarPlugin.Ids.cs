namespace SideBarPlugin
{
    // The other part of the plug-in: the ids of the containers of its tool groups and of its symbol results, which the
    // folder lacks (each is its own name).
    public partial class SideBarPlugin
    {
        private const string PanelGroupsParamId = nameof(PanelGroupsParamId);
        private const string SearchSymbolsGroupsParamId = nameof(SearchSymbolsGroupsParamId);
    }
}
