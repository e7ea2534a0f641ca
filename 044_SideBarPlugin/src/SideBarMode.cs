namespace SideBarPlugin
{
    /// <summary>What the side bar shows: the tools, or the tools and the symbols that match the search.</summary>
    internal enum SideBarMode
    {
        Main,
        SearchSymbol,
    }
}
