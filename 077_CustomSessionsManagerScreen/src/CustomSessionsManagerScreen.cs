/*
 * Runs a table-based plugin window for custom session assignments. Initialize lays out the grid,
 * creates the model, binds a view to it over the table, and registers an open-plugin service whose
 * parameters the model builds. The model and view exist only after Initialize, so Populate,
 * Localize, Dispose, ShowContextMenu and the connection handlers rely on it having run. Connection
 * state changes reload the view's item.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CustomSessionsManagerScreen.Misc;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace CustomSessionsManagerScreen
{
    public sealed class CustomSessionsManagerScreen : TablePlugin
    {
        /// <summary>
        /// One static comparer for lists of assignments, built over an equality comparer on unique
        /// ids and shared by every instance.
        /// </summary>
        internal static readonly ListEqualityComparer<CustomSessionsAssignment> AssignmentsComparer = new(new UniqueIdEqualityComparer());

        private CustomSessionsManagerModel model;
        private Screen.CustomSessionsManagerView view;

        public static PluginInfo GetInfo() =>
            new()
            {
                Name = a.p.쒵(),
                Group = PluginGroup.Misc,
                HelpURL = a.p.쓢(),
                Title = loc.key("LM_CUSTOM_SESSIONS_MANAGER"),
                ShortName = a.p.쓴(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    ResizeMode = NativeResizeMode.AnyDirection,
                    CachingBehavior = CachingBehavior.RecreateOnConstruct,
                    HeaderVisible = true,
                    BrowserUsageType = BrowserUsageType.Chromium,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent,
                    AllowMaximizeButton = true
                },
                CustomProperties = new Dictionary<string, object> { { a.p.쒇(), true } }
            };

        public override Size DefaultSize => new(616, 306);

        protected override TableItem AssociatedTableItem => new CustomSessionsManagerTableItem();

        public override void Initialize()
        {
            base.Initialize();
            // Two rows, where the first stretches and the second does not, over a single
            // non-stretching column.
            Window.ReinitializeGridStructure(
                new NativeGridDefinition
                {
                    Rows = [
                        new NativeGridItemDefinitionDefinition(isStretch: true, 100),
                        new NativeGridItemDefinitionDefinition(isStretch: false, 100)
                    ],
                    Columns = [new NativeGridItemDefinitionDefinition(isStretch: false, 100)]
                });

            model = new();
            // The view works on the window and the inherited table, and takes the model as its
            // binding context.
            view = new(Window, table)
            {
                BindingContext = model
            };

            RegisterService<OpenPluginService>(ConfigureOpenPluginService);
        }

        protected override void InitializeCaptionRenderer()
        {
            base.InitializeCaptionRenderer();
            CaptionRenderer.ShowActionButton = false;
        }

        public override void Populate(PluginParameters args = null)
        {
            // The model's edit step runs before base.Populate, so the table is filled from the
            // model's updated state.
            model.EditAssignment();

            base.Populate(args);
        }

        public override void Localize()
        {
            base.Localize();
            view.Localize();
        }

        public override void Dispose()
        {
            view.Dispose();
            base.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // The null-conditional call skips the border if the view has not been created yet.
            view?.Border(NonClientMargin);
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The view adds its own item to the menu before the base shows it.
            view.OnAssignCustomSessionStripMenuItemOnNativeMenuSatisfied(contextMenu);
            base.ShowContextMenu(contextMenu);
        }

        public override ConnectionDependency GetConnectionStateDependency()
        {
            // If Assignments is null, the dependency lists no connections instead of throwing.
            return new() { Behavior = ConnectionDependencyBehavior.TakeIntoAccountOnlyOneConnectionWhenConnected, DependentConnectionsIds = model.Assignments?.Select(x => x.ConnectionId).ToArray() ?? [] };
        }

        public override void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
        {
            view.ReloadItem();
        }

        private void ConfigureOpenPluginService(OpenPluginService e)
        {
            // The provider ignores its argument and always returns the same plugin name.
            e.PluginNameProvider = _ => a.p.쒟();
            e.PluginParametersProvider = GetPluginParameters;
        }

        /// <summary>
        /// Turns whatever object the open-plugin service passes into plugin parameters through the
        /// model.
        /// </summary>
        private PluginParameters GetPluginParameters(object e) => model.HandleData(e);
    }
}
