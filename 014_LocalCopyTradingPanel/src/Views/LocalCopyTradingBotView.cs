/*
 * Builds the copy-trading panel's HTML-backed controls and keeps them in sync with the model. The
 * constructor creates, initializes and populates every control. BindContext then ties each
 * control's text, items, visibility or enabled state to a model key, sometimes through a
 * converter. Model.Dependencies is turned into one LocalCopyTradingDependencyViewController per
 * dependency, and the old controllers are unbound and disposed each time. A summary of active
 * versus total target accounts is recalculated whenever that collection or any dependency's
 * properties change, and is written into the page as plain text.
 */
using LocalCopyTradingPanel.Convertors;
using LocalCopyTradingPanel.ViewControllers;
using System.Collections.ObjectModel;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace LocalCopyTradingPanel.Views;

/// <summary>
/// View for controlling local copy trading bot
/// </summary>
public class LocalCopyTradingBotView : BindableView, ILocalizable
{
    private readonly TextBoxViewController nativeConnection;
    private readonly TextBoxViewController copierLabel;
    private readonly DropDownViewController nativeAccount;
    private readonly DropDownViewController dependAccount;
    private readonly ButtonViewController connect;
    private readonly ButtonViewController disconnect;
    /// <summary>
    /// Shown only while connected with no dependencies. It starts hidden until the binding in
    /// BindContext applies a value.
    /// </summary>
    private readonly LabelViewController addchildconnection;
    /// <summary>
    /// Shown only while the bound collection holds at least one dependency, so it and
    /// addchildconnection are shown in opposite cases.
    /// </summary>
    private readonly ViewController childconnections;
    /// <summary>
    /// Backing field for the per-dependency controllers. The converter replaces it with a new
    /// collection, so the setter has to move the CollectionChanged handler to each new collection.
    /// </summary>
    private ObservableCollection<LocalCopyTradingDependencyViewController>? dependencyViewControllers;
    /// <summary>
    /// Cached summary text. The setter also pushes it into the page element whose id is
    /// "ChildConnectionsLabel".
    /// </summary>
    private string? childConnectionsLabel;
    private readonly LabelViewController copiersinfo;
    private readonly ButtonViewController editFrame;
    private readonly ButtonViewController editSettings;
    private readonly ButtonViewController clearSettings;
    /// <summary>
    /// The single browser shared by this view, every child controller and every per-dependency
    /// controller.
    /// </summary>
    private readonly IHtmlBindable browser;

    /// <summary>
    /// Actual dependencies
    /// </summary>
    [Bindable("items")]
    private ObservableCollection<LocalCopyTradingDependencyViewController>? DependencyViewControllers
    {
        get => dependencyViewControllers;
        set
        {
            // The old collection is captured before SetValue overwrites the field, so its handler
            // can still be detached. If it stayed attached, a discarded collection could keep
            // rewriting the label.
            var previous = dependencyViewControllers;
            // When SetValue reports no change, rewiring is skipped so the handler is never
            // attached twice to the same collection.
            if (!SetValue(ref dependencyViewControllers, value))
                return;

            if (previous is not null)
                previous.CollectionChanged -= OnDependencyViewControllersCollectionChanged;

            // This now reads the newly assigned collection, which may be null.
            if (DependencyViewControllers is not null)
                DependencyViewControllers.CollectionChanged += OnDependencyViewControllersCollectionChanged;

            // A new collection can have a different count, so the summary is recomputed
            // immediately instead of waiting for a CollectionChanged event.
            UpdateChildConnectionsLabel();
        }
    }

    /// <summary>
    /// Label to show child connections summary
    /// </summary>
    [Bindable("label")]
    private string? ChildConnectionsLabel
    {
        get => childConnectionsLabel;
        set
        {
            // An unchanged value skips the HTML update, which avoids redundant browser calls.
            if (!SetValue(ref childConnectionsLabel, value))
                return;

            // InnerText places the label as text, so localized strings are not interpreted as
            // markup.
            browser.UpdateHtml(nameof(ChildConnectionsLabel), HtmlAction.InnerText, childConnectionsLabel);
        }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="browser">Underlying html browser</param>
    public LocalCopyTradingBotView(IHtmlBindable browser)
    {
        this.browser = browser;

        // Create view controllers
        nativeConnection = new TextBoxViewController(browser, nameof(nativeConnection), true);
        // Each control is initialized and then populated here, before BindContext attaches any
        // binding to it.
        nativeConnection.Initialize();
        nativeConnection.Populate();

        // The element id is the literal "copierName" and not the field name, so renaming the field
        // does not affect which page element it drives.
        copierLabel = new TextBoxViewController(this.browser, "copierName", false);
        copierLabel.Initialize();
        copierLabel.Populate();

        nativeAccount = new DropDownViewController(browser, nameof(nativeAccount));
        nativeAccount.Initialize();
        nativeAccount.Populate();

        dependAccount = new DropDownViewController(browser, nameof(dependAccount));
        dependAccount.Initialize();
        dependAccount.Populate();

        connect = new ButtonViewController(this.browser, nameof(connect));
        connect.Initialize();
        connect.Populate();

        disconnect = new ButtonViewController(browser, nameof(disconnect));
        disconnect.Initialize();
        disconnect.Populate();

        addchildconnection = new LabelViewController(browser, nameof(addchildconnection));
        addchildconnection.Initialize();
        addchildconnection.Populate();
        // The visibility element is set before Visible = false, so hiding targets the element with
        // this id.
        addchildconnection.VisibilityElementId = nameof(addchildconnection);
        addchildconnection.Visible = false;

        childconnections = new ViewController(browser, nameof(childconnections));
        childconnections.Initialize();
        childconnections.Populate();
        // No initial Visible value is set here. Visibility comes only from the Model.Connected
        // binding.
        childconnections.VisibilityElementId = nameof(childconnections);

        copiersinfo = new LabelViewController(browser, nameof(copiersinfo));
        copiersinfo.Initialize();
        copiersinfo.Populate();
        // Like addchildconnection, this starts hidden until its binding applies a value.
        copiersinfo.VisibilityElementId = nameof(copiersinfo);
        copiersinfo.Visible = false;

        // The literal "editFrame" matches the field name, so it refers to the same element id that
        // nameof would give.
        editFrame = new ButtonViewController(this.browser, "editFrame");
        editFrame.Initialize();
        editFrame.Populate();

        editSettings = new ButtonViewController(browser, nameof(editSettings));
        editSettings.Initialize();
        editSettings.Populate();

        clearSettings = new ButtonViewController(browser, nameof(clearSettings));
        clearSettings.Initialize();
        clearSettings.Populate();

        // Create locals
        DependencyViewControllers = [];
    }


    /// <summary>
    /// Bind to data context.
    /// CallContext object must be set before bining.
    /// </summary>
    protected override void BindContext()
    {
        // The base binding runs first. The summary says the CallContext must already be set when
        // this runs.
        base.BindContext();

        //Copiers bindings
        // Connection element: Value and visibility
        Bind(nativeConnection, nameof(BindableView.Text), Model.Connected);
        // The value comes from Model.Connected, while visibility comes from Model.NotConnected, a
        // separate key.
        Bind(nativeConnection, nameof(BindableView.Visible), Model.NotConnected);
        // The copier name box shows the Model.NotConnected value.
        Bind(copierLabel, nameof(BindableView.Text), Model.NotConnected);

        // Source account connection element: Items and value and visibility
        Bind(nativeAccount, nameof(DropDownViewController.Items), Model.Connections)
            .WithConvertor(new ConnectionInfosToComboItemsConverter());
        // The converter maps between the selected connection key and a combo item.
        Bind(nativeAccount, nameof(DropDownViewController.SelectedItem), Keys.SelectedConnection)
            .WithConvertor(new ConnectionInfoToComboItemConverter());
        // Both account drop-downs are shown only according to Model.Enabled.
        Bind(nativeAccount, nameof(DropDownViewController.Visible), Model.Enabled);

        // Target account connection element: Items and value and visibility
        Bind(dependAccount, nameof(DropDownViewController.Items), Model.Connections)
            .WithConvertor(new AccountsToComboItemsConverter());
        // The target drop-down is filled from the same Model.Connections key as the source
        // drop-down, but through an accounts converter, so it lists accounts instead of
        // connections.
        Bind(dependAccount, nameof(DropDownViewController.SelectedItem), Keys.SelectedAccount)
            .WithConvertor(new AccountToComboItemConverter());
        // This mirrors the source drop-down's visibility rule.
        Bind(dependAccount, nameof(DropDownViewController.Visible), Model.Enabled);

        // Connect element: Value and visibility
        Bind(connect, nameof(BindableView.Enabled), Model.NotConnected)
            .ApplyValue();

        // Disconnect element: Value and visibility
        Bind(disconnect, nameof(BindableView.Visible), Model.Connected)
            .WithConvertor(new ValueConverter<ConnectionInfo>(connection => connection is not null))
            .ApplyValue();
        // Visibility goes through a null check, but Enabled receives the raw Model.Connected value
        // without a converter.
        Bind(disconnect, nameof(BindableView.Enabled), Model.Connected)
            .ApplyValue();

        // Add child connection element: visibility
        Bind(addchildconnection, nameof(BindableView.Visible), Model.Connected)
            .WithConvertor(new ValueConverter<ObservableCollection<Models.DependencyAccountModel>>(connections => connections is null || connections.Count == 0))
            .ApplyValue();

        // Child connections element: visibility
        Bind(childconnections, nameof(BindableView.Visible), Model.Connected)
            .WithConvertor(new ValueConverter<ObservableCollection<Models.DependencyAccountModel>>(connections => connections is not null && connections.Count > 0))
            .ApplyValue();

        // Dependencies: view controllers for each item
        Bind(this, nameof(DependencyViewControllers), Model.Dependencies)
            .WithConvertor(new ValueConverter<ObservableCollection<Models.DependencyAccountModel>>(OnModelDependenciesConvert))
            .WithItemsFactory(OnModelDependencyExpectControllerValue)
            .WithRemoveItemCallback(OnModelDependenciesCleanup);

        // Copiers info element: Value and visibility
        Bind(copiersinfo, nameof(BindableView.Visible), Model.Connected)
            .WithConvertor(new ValueConverter<string>(v => !string.IsNullOrEmpty(v)));
        // Visibility is true only for a non-empty string, and the text shows the same value.
        Bind(copiersinfo, nameof(BindableView.Text), Model.Connected);

        // Edit frame element: Value and visibility
        Bind(editFrame, nameof(BindableView.Text), Model.Connected)
            .ApplyValue();
        // Visible only when the bound value is a non-null ConnectionInfo.
        Bind(editFrame, nameof(BindableView.Visible), Model.Connected)
            .WithConvertor(new ValueConverter<ConnectionInfo>(connection => connection is not null))
            .ApplyValue();
        // Enabled follows a different key (Model.NotConnected) than visibility.
        Bind(editFrame, nameof(BindableView.Enabled), Model.NotConnected)
            .ApplyValue();

        // Edit settings element: visibility and availability
        Bind(editSettings, nameof(BindableView.Visible), Model.NotConnected)
            .ApplyValue();
        // No model key is given here. The binding is applied at once, like the similar one in
        // OnModelDependencyExpectControllerValue.
        Bind(editSettings, nameof(BindableView.Enabled))
            .ApplyValue();

        // Clear settings element: availability
        Bind(clearSettings, nameof(BindableView.Enabled), Model.Connections)
            .ApplyValue();
    }

    /// <summary>
    /// Clean up resources
    /// </summary>
    public override void Dispose()
    {
        // The base is disposed first, then each owned control. The dependency controllers are
        // disposed last because this view owns them too.
        base.Dispose();

        // Dispose view controllers
        ((BindableView)nativeConnection).Dispose();
        ((BindableView)copierLabel).Dispose();
        ((BindableView)nativeAccount).Dispose();
        ((BindableView)dependAccount).Dispose();
        ((BindableView)connect).Dispose();
        ((BindableView)disconnect).Dispose();
        ((BindableView)addchildconnection).Dispose();
        ((BindableView)childconnections).Dispose();
        ((BindableView)copiersinfo).Dispose();
        ((BindableView)editFrame).Dispose();
        ((BindableView)editSettings).Dispose();
        ((BindableView)clearSettings).Dispose();

        // Dispose all dependencies
        foreach (var dependencyItemView in DependencyViewControllers)
            ((BindableView)dependencyItemView).Dispose();
    }

    /// <summary>
    /// Perform localization of this view
    /// </summary>
    public void Localize()
    {
        // The connect button is captioned "Edit", the same text as editSettings.
        connect.Text = loc._("Edit");
        addchildconnection.Text = loc._("Target accounts:");
        editSettings.Text = loc._("Edit");
        clearSettings.Text = loc._("Clear");
    }


    /// <summary>
    /// Update ChildConnectionsLabel binding
    /// </summary>
    private void OnDependencyViewControllersCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) =>
        UpdateChildConnectionsLabel();

    /// <summary>
    /// Update ChildConnectionsLabel binding
    /// </summary>
    private void UpdateChildConnectionsLabel() =>
        ChildConnectionsLabel = GetChildConnectionsLabel();

    /// <summary>
    /// Calculate ChildConnectionsLabel defaults
    /// </summary>
    /// <returns>ChildConnectionsLabel value to bind</returns>
    private string GetChildConnectionsLabel()
    {
        // The prefix is a localization key, so the displayed word depends on the current language.
        const string prefix = "TargetAccounts";
        var label = loc._(prefix);

        // Each controller's BindingContext is read back and cast to DependencyAccountModel. A
        // context of any other type makes Cast throw.
        var connections = DependencyViewControllers
            .Select(controller => controller.BindingContext)
            .Cast<Models.DependencyAccountModel>()
            .ToArray();

        // With no dependencies the result is the localized prefix followed by ": " and nothing
        // else.
        if (connections.Length == 0)
            return label + ": ";

        // For example, 3 dependencies with 2 active gives "label: 2 / 3", and 3 of 3 active gives
        // "label: 3". The total is shown only when some dependency is inactive.
        var active = connections.Count(connection => connection.IsActive);
        if (connections.Count(connection => !connection.IsActive) == 0)
            return $"{label}: {active}";

        return $"{label}: {active} / {connections.Length}";
    }

    /// <summary>
    /// Update Model.Dependencies binding
    /// </summary>
    private object? OnModelDependenciesConvert(ObservableCollection<Models.DependencyAccountModel>? dependencies)
    {
        // Unbind all view controllers
        foreach (var dependencyItemView in DependencyViewControllers)
        {
            // Every old controller is unbound and disposed before the list is cleared, so no
            // binding from a replaced controller keeps updating the label.
            Unbind(dependencyItemView);
            dependencyItemView.Dispose();
        }
        // Clearing raises CollectionChanged, which refreshes the summary. When dependencies is
        // null, this same emptied collection is returned.
        DependencyViewControllers.Clear();

        // Create view controllers for the new items
        if (dependencies is not null)
        {
            // Each item passes through the same factory used by WithItemsFactory, and each one
            // adds a label binding. The lazy Select is materialized by the ObservableCollection
            // constructor.
            var items = dependencies.Select(OnModelDependencyExpectControllerValue);
            return new ObservableCollection<LocalCopyTradingDependencyViewController>(items);
        }

        else return DependencyViewControllers;
    }

    /// <summary>
    /// React to the disposal of the view controller
    /// </summary>
    /// <param name="value">Removed view controller</param>
    private void OnModelDependenciesCleanup(object? value)
    {
        // Removal callbacks may pass any value, and anything other than a dependency controller is
        // ignored.
        if (value is not LocalCopyTradingDependencyViewController view)
            return;

        // The controller's context is unbound before disposal, which drops the label binding made
        // in OnModelDependencyExpectControllerValue.
        if (view.BindingContext != null)
            Unbind(view.BindingContext);

        view.Dispose();
    }

    /// <summary>
    /// Receive expect connection value from the Value property binding
    /// </summary>
    /// <param name="value">Expected connection value</param>
    private LocalCopyTradingDependencyViewController OnModelDependencyExpectControllerValue(object? value = null)
    {
        // Create view
        var controller = new LocalCopyTradingDependencyViewController(browser);
        // The same initialize-then-populate order as the constructor's controls, done before any
        // binding.
        controller.Initialize();
        controller.Populate();

        // Only an IBindableEntity gets a binding context and a label binding. Any other value,
        // including the default null, yields a controller with neither.
        if (value is IBindableEntity connection)
        {
            // Set new binding context for the view
            controller.BindingContext = connection;

            // Update connection info label when something changes
            Bind(this, nameof(ChildConnectionsLabel), connection, nameof(BindableEntity.AllBindablePropertiesChanged))
                .WithConvertor(new ValueConverter<bool>(_ => GetChildConnectionsLabel()));
        }

        // Set this view to enabled state
        Bind(controller, nameof(BindableView.Enabled))
            .ApplyValue();

        // Return new instance of the connection view controller
        return controller;
    }
}
