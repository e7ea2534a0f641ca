using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace AccountOperationsPanel
{
    /// <summary>
    /// Account Operations Panel Plugin for TradingPlatform
    /// </summary>
    public class AccountOperationsPanel : Plugin
    {
        /// <summary>
        /// No operations available HTML message
        /// </summary>
        private const string NoOperationsAvailableHtml = "no_operation_available";

        /// <summary>
        /// Not found HTML message
        /// </summary>
        private const string NotFoundHtml = "notfound";

        /// <summary>
        /// None HTML message
        /// </summary>
        private const string NoneHtml = "none";

        private DropDownViewController _dropDownConnections;
        private DropDownViewController _dropDownOperations;
        private ButtonViewController _buttonExecute;
        private SettingItemContainerViewController _settingsControl;
        private AccountOperation _selectedOperation;

        /// <summary>
        /// Gets the plugin information
        /// </summary>
        /// <returns>Plugin information</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.TitleKey()),
                ShortName = StringTable.ShortName(),
                Group = PluginGroup.Portfolio,
                SortIndex = 10,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    AllowsTransparency = false,
                    ResizeMode = NativeResizeMode.ResizeHeight,
                    AllowDrop = true,
                    AllowFullScreenButton = false,
                    StickingEnabled = StickyWindowBehavior.Edges,
                    BindingBehaviour = BindingBehaviour.MultiBinding,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.OnMainScreenHeader
                },

                CustomProperties = new Dictionary<string, object>
                {
                    {StringTable.CustomPropertyKey(), true}
                }
            };
        }

        /// <summary>
        /// Gets the default size of the plugin window
        /// </summary>
        public override Size DefaultSize { get => new(this.UnitSize.Width, this.UnitSize.Height * 2); }

        /// <summary>
        /// Gets or sets the selected operation
        /// </summary>
        private AccountOperation SelectedOperation
        {
            get => _selectedOperation;
            set
            {
                _selectedOperation = value;
                // The operation receives a deep copy, so edits in the panel do not touch the
                // operation's own settings until Execute or Update is handed this list. A null
                // operation or null settings clears the container.
                _settingsControl.Settings = _selectedOperation?.Settings?.DeepCopy()?.ToList();
                // This reads the getter, which returns the field assigned just above, so the
                // button text always matches the new selection. It is null when nothing is
                // selected.
                _buttonExecute.Text = this.SelectedOperation?.ButtonText;
            }
        }

        /// <summary>
        /// Initializes the plugin
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The settings container is created before the drop-downs are wired up. Their
            // ValueChanged handlers reach it through the SelectedOperation setter, which would
            // throw on a null container.
            _settingsControl = new SettingItemContainerViewController(this.Window.Browser, StringTable.SettingsContainerId());
            _settingsControl.Initialize();

            _dropDownConnections = new DropDownViewController(this.Window.Browser, StringTable.ConnectionsDropDownId());
            _dropDownConnections.Initialize();
            _dropDownConnections.ValueChanged += this.DropDownConnections_ValueChanged;

            _dropDownOperations = new DropDownViewController(this.Window.Browser, StringTable.OperationsDropDownId());
            _dropDownOperations.Initialize();
            _dropDownOperations.ValueChanged += this.DropDownOperations_ValueChanged;

            _buttonExecute = new ButtonViewController(this.Window.Browser, StringTable.ExecuteButtonId());
            _buttonExecute.Initialize();
            _buttonExecute.Click += ButtonExecute_Click;
        }

        /// <summary>
        /// Populates the plugin window with data
        /// </summary>
        /// <param name="args">Additional plugin parameters</param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            _settingsControl.Populate();
            _dropDownConnections.Populate();
            _dropDownOperations.Populate();
            _buttonExecute.Populate();

            // Only connected connections with at least one account operation are listed.
            // Connections without operations never appear in the drop-down.
            Connection[] connections = Core.Instance.Connections.Connected
                .Where(e => e.BusinessObjects.AccountOperations.Any()).ToArray();

            // With no eligible connection, the selection and items are cleared and the state
            // container shows the no-connections markup. Returning here keeps the selection below
            // from calling First on an empty list.
            if (!connections.Any())
            {
                _dropDownConnections.SelectedItem = null;
                _dropDownConnections.Items = new List<ComboItem>();
                this.Window.Browser.UpdateHtml(StringTable.StateContainerId(), HtmlAction.OuterHtml, StringTable.NoConnectionsHtml());
                return;
            }

            _dropDownConnections.Items = connections.Select(e => new ComboItem(e.Name, e)).ToList();

            // Items is non-empty at this point, so First cannot throw.
            _dropDownConnections.SelectedItem = _dropDownConnections.Items.First();
            this.Window.Browser.UpdateHtml(StringTable.StateContainerId(), HtmlAction.OuterHtml, StringTable.ConnectionsAvailableHtml());
        }

        /// <summary>
        /// Handles connection state changes, skipping closed connections without account operations
        /// and reconnected connections that are not listed in the panel
        /// </summary>
        /// <param name="connection">The connection that state has changed</param>
        /// <param name="e">Contains connection state change information</param>
        public override void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
        {
            // A closed connection with no account operations was never listed, so its state change
            // needs no repopulation.
            if (connection.State is ConnectionState.Closed && !connection.BusinessObjects.AccountOperations.Any())
                return;
            // A reconnect matters only for a connection already in the list. The match is by Id
            // rather than by reference.
            if (connection.State is ConnectionState.Reconnected)
                if (_dropDownConnections.Items.Select(x => x.Value).OfType<Connection>().All(conn => conn.Id != connection.Id))
                    return;
            base.OnConnectionStateChanged(connection, e);
        }

        /// <summary>
        /// Releases the view controllers
        /// </summary>
        public override void Dispose()
        {
            // The null-conditional calls let Dispose run even if Initialize never created the
            // controllers.
            _dropDownConnections?.Dispose();
            _dropDownOperations?.Dispose();
            _buttonExecute?.Dispose();
            _settingsControl?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Handles the drop-down connections value changed
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        private void DropDownConnections_ValueChanged(ViewController sender)
        {
            // A missing selection or missing business objects yields an empty operations list.
            // FirstOrDefault then selects null, which clears the settings and the button text.
            var account = (_dropDownConnections.SelectedItem?.Value as Connection)?.BusinessObjects?.AccountOperations;
            _dropDownOperations.Items = account?.Select(aoptr => new ComboItem(aoptr.Name, aoptr)).ToList() ?? new List<ComboItem>();
            _dropDownOperations.SelectedItem = _dropDownOperations.Items.FirstOrDefault();
        }

        /// <summary>
        /// Handles the drop-down operations value changed
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        private void DropDownOperations_ValueChanged(ViewController sender)
        {
            var selectedOperation = _dropDownOperations.SelectedItem?.Value as AccountOperation;
            this.SelectedOperation = selectedOperation;
        }

        /// <summary>
        /// Handles the execute button click event
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="e">Event parameters</param>
        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            string confirmationMessage = null;

            // If BuildConfirmation throws, the error is logged and the operation is not
            // executed.
            try
            {
                confirmationMessage = this.SelectedOperation?.BuildConfirmation(_settingsControl.Settings);
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
                return;
            }

            // A null message, including one from a null selection, means no prompt is shown.
            // Execute is called directly, and with no selection nothing runs.
            if (confirmationMessage is null)
            {
                this.SelectedOperation?.Execute(_settingsControl.Settings);
                return;
            }

            var messageBoxParameters = new MessageBoxParameters
            {
                Buttons = MessageBoxButton.AcceptDecline,
                Message = loc._(confirmationMessage, null, StringTable.ConfirmationContext()),
                Callback = messageBoxResult =>
                {
                    // The callback reads SelectedOperation and the settings when the user answers,
                    // not when the box opened. If the selection changed meanwhile, the operation
                    // current at that moment is the one executed.
                    if (messageBoxResult == MessageBoxResult.Accepted)
                    {
                        this.SelectedOperation?.Execute(_settingsControl.Settings);
                    }
                }
            };

            Application.Instance.Notifications.ShowMessageBox(messageBoxParameters, this.ID);
        }

        /// <summary>
        /// Handles the async timer tick
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Each tick passes the panel's edited copy to the operation, so refreshed values land
            // in the list the user is editing.
            this.SelectedOperation?.Update(_settingsControl.Settings);
        }
    }
}
