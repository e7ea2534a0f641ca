/*
 * Hosts the window for editing one sessions container. Initialize builds the view model and binds
 * the view to it, and Populate then loads the container, title and save callback from the plugin
 * parameters, so Populate must follow Initialize. The view model reports delete, save and cancel
 * back through the three private handlers. Save hands the built container to the caller's callback
 * and closes the window, while delete and cancel each ask for confirmation first and act only on a
 * Yes answer.
 */
using System;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    public class CustomSessionsContainerScreen : Plugin
    {
        private CustomSessionsContainerViewModel _viewModel;
        private CustomSessionsContainerView _view;
        /// <summary>
        /// Supplied through Populate. Save hands it the edited container, and when it is absent the
        /// edits are not passed anywhere before the window closes.
        /// </summary>
        private Action<CustomSessionsContainer> _saveCallback;
        private CustomSessionsContainer _sessionsContainer;

        public static PluginInfo GetInfo() => new()
        {
            Name = a.p.쓝(),
            TemplateName = a.p.쒈(),
            FolderName = a.p.쒵(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.Hide,
                PluginType = PluginType.Utility,
                HeaderVisible = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.Parent,
            },
        };

        public override Size DefaultSize => new(488, 800);

        public override void Initialize()
        {
            base.Initialize();

            _viewModel = new CustomSessionsContainerViewModel(DeleteAssignments, Save, Cancel);

            _view = new(Window.Browser)
            {
                BindingContext = _viewModel,
            };
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            CustomTitle = args?.GetValue<string>(a.p.쒙());
            _saveCallback = args?.GetValue<Action<CustomSessionsContainer>>(a.p.쓄());
            _sessionsContainer = args?.GetValue<CustomSessionsContainer>(a.p.쒮());

            // Editing means a container with the same Id is already stored in
            // Core.Instance.CustomSessions, and otherwise the screen treats the container as new.
            _viewModel.IsEditing = Core.Instance.CustomSessions.Any(e => e.Id == _sessionsContainer.Id);
            _viewModel.Populate(_sessionsContainer);
        }

        public override void Localize()
        {
            _view.Localize();
            base.Localize();
        }

        public override void Dispose()
        {
            _view.Dispose();
            base.Dispose();
        }

        private void DeleteAssignments(object sender)
        {
            // A null container, or one with an empty Id, returns without asking for confirmation.
            if (string.IsNullOrEmpty(_sessionsContainer?.Id))
            {
                return;
            }

            Application.Instance.Notifications.ShowConfirmation(a.p.쒼(), OnDeleteConfirmationComplete);
        }

        private void Save(object sender)
        {
            var container = _viewModel.CreateModel();
            _saveCallback?.Invoke(container);
            Window.Close();
        }

        private void Cancel(object sender)
        {
            Application.Instance.Notifications.ShowConfirmation(a.p.쓰(), OnCancelConfirmationComplete);
        }

        private void OnDeleteConfirmationComplete(MessageBoxResult e)
        {
            if (e != MessageBoxResult.Yes)
            {
                return;
            }

            // Removes the stored container by Id right away, unlike Save, which leaves storing to
            // the callback.
            Core.Instance.CustomSessions.Delete(_sessionsContainer.Id);
            Window.Close();
        }

        private void OnCancelConfirmationComplete(MessageBoxResult e)
        {
            if (e != MessageBoxResult.Yes)
            {
                return;
            }

            Window.Close();
        }
    }
}
