/*
 * Edits a single custom-sessions assignment in a dialog window. Initialize builds the view model
 * with the OK and Cancel handlers and binds a view to it inside the window's browser. Populate
 * then reads a title, a save callback and the assignment from the plugin parameters. OK turns the
 * form into a model, passes it to the callback and closes the window, while Cancel only closes it.
 * Initialize must run first, because Populate, Localize and Dispose all use the view model and
 * view it creates.
 */
namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen
{
    using System;
    using System.Drawing;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    public class CustomSessionsAssignmentScreen : Plugin
    {
        private CustomSessionsAssignmentViewModel viewModel;
        private CustomSessionsAssignmentView view;
        private Action<CustomSessionsAssignment> onAssignmentSaved;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = Resources.CustomSessionsAssignmentPluginName,
                TemplateName = Resources.CustomSessionsAssignmentViewUuidCustomSessionsManagementScreenTemplate6b880f8d5c5940b6bc6e554bc20,
                FolderName = Resources.CustomSessionsAssignmentPluginFolderName,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Caching,
                    PluginType = PluginType.Screen,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Center,
                },
            };
        }

        public override Size DefaultSize => new Size(width: 251, height: 334);

        public override void Initialize()
        {
            base.Initialize();

            this.viewModel = new CustomSessionsAssignmentViewModel(this.OnOKButtonClick, this.OnCancelButtonClick);
            this.view = new CustomSessionsAssignmentView(this.Window.Browser)
            {
                BindingContext = this.viewModel,
            };
        }

        /// <summary>
        /// When args is null, the title, callback and assignment all become null, and the view
        /// model is populated with a null assignment.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            this.CustomTitle = args?.GetValue<String>(Resources.CustomSessionsAssignmentArgsTitleKey);
            this.onAssignmentSaved = args?.GetValue<Action<CustomSessionsAssignment>>(Resources.CustomSessionsAssignmentArgsActionKey);
            var assignment = args?.GetValue<CustomSessionsAssignment>(Resources.CustomSessionsAssignmentArgsAssignmentKey);

            this.viewModel.Populate(assignment);
            // Edit mode depends on an assignment with the same UniqueId already being stored in
            // Core, so an assignment whose id is not yet in that list opens in create mode.
            this.viewModel.IsEditing = Core.Instance.CustomSessions.Assignments.Any(a => a.UniqueId == assignment?.UniqueId);
        }

        public override void Localize()
        {
            this.view.Localize();
            base.Localize();
        }

        public override void Dispose()
        {
            this.view.Dispose();
            base.Dispose();
        }

        private void OnOKButtonClick(Object _)
        {
            try
            {
                // CreateModel can throw. In that case the callback is not invoked, the window
                // stays open and the full message chain is shown as an error notification.
                var model = this.viewModel.CreateModel();
                // The callback is optional; without one, OK only builds the model and closes the
                // window.
                this.onAssignmentSaved?.Invoke(model);
                this.Window.Close();
            }
            catch (Exception ex)
            {
                Application.Instance.Notifications.ShowError(ex.GetFullMessageRecursive());
            }
        }

        private void OnCancelButtonClick(Object _)
        {
            this.Window.Close();
        }
    }
}
