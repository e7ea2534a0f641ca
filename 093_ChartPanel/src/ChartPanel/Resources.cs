namespace ChartPanel
{
    /// <summary>
    /// The side bar's resource ids (icons, rendering controls, the plug-ins it opens and their parameters), named by its
    /// files and defined nowhere in the repo: each gives its own name, but the plug-in that the chart's object-manager
    /// request opens (the side bar's drawings window) with the chart as its window parameter, which is the folder's object
    /// manager and the key it reads its chart by.
    /// </summary>
    internal static partial class Resources
    {
        internal static class Uids
        {
            internal const string AlertIconUid = nameof(AlertIconUid);
            internal const string ContextMenuPluginIdUid = nameof(ContextMenuPluginIdUid);
            internal const string CreatePluginInitialInfoParameterNameUid = nameof(CreatePluginInitialInfoParameterNameUid);
            internal const string DefaultPositionParameterNameUid = nameof(DefaultPositionParameterNameUid);
            internal const string IndicatorIconUid = nameof(IndicatorIconUid);
            internal const string OldDrawingIconUid = nameof(OldDrawingIconUid);
            internal const string OldDrawingPluginIdUid = global::ObjectManagerPlugin.PluginNames.ObjectManagerPlugin;
            internal const string OnOverlayChangedParameterNameUid = nameof(OnOverlayChangedParameterNameUid);
            internal const string OverlayIconUid = nameof(OverlayIconUid);
            internal const string RemoveAllObjectsIconUid = nameof(RemoveAllObjectsIconUid);
            internal const string ShowHideObjectsIconUid = nameof(ShowHideObjectsIconUid);
            internal const string SidebarToolbarRenderingControlUid = nameof(SidebarToolbarRenderingControlUid);
            internal const string WindowParameterNameUid = "chart";
        }
    }

    /// <summary>The undo and redo icons of the side bar (named nowhere else): each gives its own name.</summary>
    internal static class UtilsUids
    {
        internal const string RedoIconUid = nameof(RedoIconUid);
        internal const string UndoIconUid = nameof(UndoIconUid);
    }
}
