/*
 * Builds the rollover screen's controls and binds each one to a named property on the bound
 * object. Converters turn enums into combo items, ints into decimals, and strings or collections
 * into visibility, enablement or text. The constructor creates and initialises every controller.
 * BindContext then binds the view's private bindable properties and each controller property.
 * Clicking the connections button builds a checkable native context menu from those bound
 * properties, and Dispose releases every controller after the base view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FuturesRolloverScreen.Enums;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;

namespace FuturesRolloverScreen
{
    /// <summary>
    /// The rollover screen's view (missing from the folder): its elements are named by the view model's bindable names
    /// (<see cref="SettingKeys"/>). The connections button opens a menu of the connected connections ("all" first); each
    /// item runs the view model's select-connection command.
    /// </summary>
    internal class FuturesRolloverView : BindableView
    {
        /// <summary>
        /// window is used only to show the connections context menu.
        /// </summary>
        private readonly INativeWindow window;
        private readonly ButtonViewController connectionsButton;
        private readonly DropDownViewController methodDropDown;
        private readonly NumericViewController daysNumeric;
        private readonly DropDownViewController directionDropDown;
        private readonly DropDownViewController adjustmentDropDown;
        private readonly NumericViewController offsetNumeric;
        private readonly LabelViewController errorLabel;
        private readonly LabelViewController progressLabel;
        private readonly ButtonViewController rolloverButton;
        private readonly ButtonViewController cancelButton;

        public FuturesRolloverView(IHtmlBindable bindedObject, INativeWindow window)
        {
            this.window = window;
            this.connectionsButton = Create(new ButtonViewController(bindedObject, SettingKeys.SelectedConnections));
            // The menu is built at click time, so it reflects the connections and selection as
            // they stand when the button is pressed.
            this.connectionsButton.Click += (_, _) => this.ShowConnectionsMenu();
            this.methodDropDown = Create(new DropDownViewController(bindedObject, SettingKeys.RolloverMethod) { Items = Items<RolloverMethodType>() });
            // Days till expiration is a whole number from 0 to 365.
            this.daysNumeric = Create(new NumericViewController(bindedObject, SettingKeys.DaysTillExpiration) { Minimum = 0, Maximum = 365, DecimalPlaces = 0 });
            this.directionDropDown = Create(new DropDownViewController(bindedObject, "direction") { Items = Items<RolloverDirection>() });
            this.adjustmentDropDown = Create(new DropDownViewController(bindedObject, SettingKeys.DrawingsPriceAdjustment) { Items = Items<RolloverPriceAdjustment>() });
            // The offset accepts any whole int value. IntDecimalConverter in BindContext maps it
            // to and from the numeric control's decimal value.
            this.offsetNumeric = Create(new NumericViewController(bindedObject, SettingKeys.DrawingsPriceAdjustmentOffset) { Minimum = int.MinValue, Maximum = int.MaxValue, DecimalPlaces = 0 });
            this.errorLabel = Create(new LabelViewController(bindedObject, "error"));
            this.progressLabel = Create(new LabelViewController(bindedObject, "progress"));
            this.rolloverButton = Create(new ButtonViewController(bindedObject, "command"));
            this.cancelButton = Create(new ButtonViewController(bindedObject, "cancelCommand"));
        }

        /// <summary>
        /// These private properties are filled only by the bindings in BindContext and stay null
        /// until then, which is why ShowConnectionsMenu and the converters guard against null.
        /// </summary>
        [Bindable("connections")]
        private Connection[] Connections { get; set; }

        [Bindable("selectedConnections")]
        private ObservableCollection<Connection> SelectedConnections { get; set; }

        [Bindable("isAllConnectionsSelected")]
        private bool IsAllConnectionsSelected { get; set; }

        [Bindable("selectConnectionCommand")]
        private ICommand SelectConnectionCommand { get; set; }

        protected override void BindContext()
        {
            // The base binding runs first, and each ApplyValue pushes the bound object's current
            // value at once, so the controls show real values before any change notification
            // arrives.
            base.BindContext();
            this.Bind("connections").ApplyValue();
            this.Bind("selectedConnections").ApplyValue();
            this.Bind("isAllConnectionsSelected").ApplyValue();
            this.Bind(SettingKeys.SelectConnectionCommand).ApplyValue();
            // c?.Any() == true is false for both a null array and an empty one, so the button is
            // disabled until at least one connection exists.
            this.Bind(this.connectionsButton, nameof(ViewController.Enabled), "connections").WithConvertor(new ValueConverter<Connection[]>(c => c?.Any() == true)).ApplyValue();
            // The text is the selected connection names joined by ", ": selecting two connections
            // named A and B shows "A, B", and a null collection shows an empty string.
            this.Bind(this.connectionsButton, nameof(ButtonViewController.Text), SettingKeys.SelectedConnections)
                .WithConvertor(new ValueConverter<ObservableCollection<Connection>>(c => string.Join(", ", c?.Select(connection => connection.Name) ?? Enumerable.Empty<string>()))).ApplyValue();
            this.Bind(this.methodDropDown, nameof(DropDownViewController.SelectedItem), SettingKeys.RolloverMethod).WithConvertor(new EnumToComboItemConverter()).ApplyValue();
            // The days field is visible only while the method is NearExpiration.
            this.Bind(this.daysNumeric, nameof(ViewController.Visible), SettingKeys.RolloverMethod).WithConvertor(new ValueConverter<RolloverMethodType>(m => m == RolloverMethodType.NearExpiration)).ApplyValue();
            this.Bind(this.daysNumeric, nameof(NumericViewController.Value), SettingKeys.DaysTillExpiration).WithConvertor(new IntDecimalConverter()).ApplyValue();
            this.Bind(this.directionDropDown, nameof(DropDownViewController.SelectedItem), "direction").WithConvertor(new EnumToComboItemConverter()).ApplyValue();
            this.Bind(this.adjustmentDropDown, nameof(DropDownViewController.SelectedItem), SettingKeys.DrawingsPriceAdjustment).WithConvertor(new EnumToComboItemConverter()).ApplyValue();
            // The offset field is visible only while the drawings adjustment is Custom.
            this.Bind(this.offsetNumeric, nameof(ViewController.Visible), SettingKeys.DrawingsPriceAdjustment).WithConvertor(new ValueConverter<RolloverPriceAdjustment>(a => a == RolloverPriceAdjustment.Custom)).ApplyValue();
            this.Bind(this.offsetNumeric, nameof(NumericViewController.Value), SettingKeys.DrawingsPriceAdjustmentOffset).WithConvertor(new IntDecimalConverter()).ApplyValue();
            // The error label and the rollover button read the same "error" value with opposite
            // tests. A non-empty error such as "x" shows the label and disables the button, and a
            // null or empty error hides the label and enables the button.
            this.Bind(this.errorLabel, nameof(ViewController.Visible), "error").WithConvertor(new ValueConverter<string>(e => !string.IsNullOrEmpty(e))).ApplyValue();
            this.Bind(this.errorLabel, nameof(LabelViewController.Text), "error").ApplyValue();
            this.Bind(this.progressLabel, nameof(LabelViewController.Text), "progress").ApplyValue();
            this.Bind(this.rolloverButton, nameof(ButtonViewController.Command), "command").ApplyValue();
            this.Bind(this.rolloverButton, nameof(ViewController.Enabled), "error").WithConvertor(new ValueConverter<string>(e => string.IsNullOrEmpty(e))).ApplyValue();
            this.Bind(this.cancelButton, nameof(ButtonViewController.Command), "cancelCommand").ApplyValue();
        }

        /// <summary>"All connections" (no tag), then each connected connection; checked as the selection stands.</summary>
        private void ShowConnectionsMenu()
        {
            // The first item has a null connection, so its text and tag are null, and it is
            // checked when IsAllConnectionsSelected is true.
            var items = new List<NativeMenuItem> { this.MenuItem(null, this.IsAllConnectionsSelected) };
            // A null Connections array adds no items. A null selection leaves every connection
            // unchecked, because Contains is reached only through ?. and compared with true.
            items.AddRange((this.Connections ?? Array.Empty<Connection>()).Select(c => this.MenuItem(c, this.SelectedConnections?.Contains(c) == true)));
            this.window.ShowContextMenu(new NativeContextMenu(items.ToArray()));
        }

        /// <summary>
        /// The action passes the clicked menu item itself, whose Tag holds the connection, to the
        /// command. If the command is null, the click does nothing.
        /// </summary>
        private NativeMenuItem MenuItem(Connection connection, bool isChecked) => new NativeMenuItem
        {
            Text = connection?.Name,
            Tag = connection,
            IsCheckable = true,
            Checked = isChecked,
            ClickType = NativeMenuClickType.Click,
            Action = item => this.SelectConnectionCommand?.Execute(item),
        };

        /// <summary>
        /// Every controller is initialised and then populated before the constructor stores it and
        /// before BindContext binds to it.
        /// </summary>
        private static T Create<T>(T controller) where T : ViewController
        {
            controller.Initialize();
            controller.Populate();
            return controller;
        }

        /// <summary>
        /// Enum.GetValues returns one entry per name, so an enum with two names for one value would
        /// list that value twice. Distinct keeps a single item for it, labelled by that value's
        /// ToString.
        /// </summary>
        private static List<ComboItem> Items<T>() where T : struct, Enum =>
            Enum.GetValues<T>().Distinct().Select(value => new ComboItem(value.ToString(), value)).ToList();

        /// <summary>
        /// The base view is disposed first, then each controller the constructor created.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            foreach (var controller in new ViewController[] { this.connectionsButton, this.methodDropDown, this.daysNumeric, this.directionDropDown, this.adjustmentDropDown, this.offsetNumeric, this.errorLabel, this.progressLabel, this.rolloverButton, this.cancelButton })
                controller.Dispose();
        }
    }
}
