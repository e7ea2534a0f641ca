using LinkTypesManagerScreen.Models;

namespace LinkTypesManagerScreen.ViewModels.ViewModels
{
    /// <summary>
    /// The names under which <see cref="LinkingColorModel"/> raises its property changes (the view model compares them
    /// with the properties' names).
    /// </summary>
    internal static class LinkingColorModelProperties
    {
        internal const string NAME = nameof(LinkingColorModel.Name);
        internal const string COLOR = nameof(LinkingColorModel.Color);
        internal const string COMMAND = nameof(LinkingColorModel.DeleteCommand);
    }
}
