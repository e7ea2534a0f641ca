/*
 * Shows the link color editor in the plugin's HTML browser by pairing the view model with view
 * controllers: one label for the error text, three buttons for adding, saving and cancelling, and
 * one LinkingColorViewController per linking color model. The fixed controllers are created and
 * populated in the constructor, and BindContext wires them and the item list to view model
 * properties once a binding context is set. Per-item controllers are created, bound and disposed
 * through a converter, an items factory and a remove callback, so each controller's lifetime
 * follows its model in the view model's collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using LinkTypesManagerScreen.ViewControllers;
using LinkTypesManagerScreen.Models;
namespace LinkTypesManagerScreen;

/// <summary>
/// Represents view, which allow interact with <see cref="LinkTypesViewModel"/>.
/// </summary>
public class LinkTypesView : BindableView, ILocalizable
{
    /// <summary>
    /// Kept so that per-item controllers built later by CreateAndBindController attach to the same
    /// browser as the fixed controls.
    /// </summary>
    private readonly IHtmlBindable browser;

    private readonly LabelViewController errorLabelViewController;
    private readonly ButtonViewController addListViewController;
    private readonly ButtonViewController saveChangesViewController;
    private readonly ButtonViewController cancelChangesViewController;
    /// <summary>
    /// Holds the per-item controllers; RecreateControllers clears it, and Dispose walks it to
    /// dispose each controller still listed.
    /// </summary>
    private IList<LinkingColorViewController> controllers;

    /// <summary>
    /// Gets or sets linking color view model controllers.
    /// </summary>
    [Bindable("items")]
    private IList<LinkingColorViewController> Controllers
    {
        get => this.controllers;
        set => this.controllers = value;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="LinkTypesView"/> class.
    /// </summary>
    /// <param name="browser">Html browser object.</param>
    public LinkTypesView(IHtmlBindable browser)
    {
        this.browser = browser;

        // Each fixed controller is initialized and populated right after construction, before
        // BindContext binds anything to it.
        this.errorLabelViewController = new LabelViewController(browser, LocalizationKeys.LinkTypesContent_ErrorLabel)
        {
            VisibilityElementId = LocalizationKeys.LinkTypesContent_ErrorLabel
        };
        this.errorLabelViewController.Initialize();
        this.errorLabelViewController.Populate();

        this.addListViewController = new ButtonViewController(this.browser, LocalizationKeys.LinkTypesContent_AddList_Button);
        this.addListViewController.Initialize();
        this.addListViewController.Populate();

        this.saveChangesViewController = new ButtonViewController(browser, LocalizationKeys.LinkTypesChanges_SaveButton);
        this.saveChangesViewController.Initialize();
        this.saveChangesViewController.Populate();

        this.cancelChangesViewController = new ButtonViewController(browser, LocalizationKeys.LinkTypesChanges_CancelButton);
        this.cancelChangesViewController.Initialize();
        this.cancelChangesViewController.Populate();

        this.Controllers = new List<LinkingColorViewController>();
    }

    /// <summary>
    /// Binds properties.
    /// </summary>
    protected override void BindContext()
    {
        base.BindContext();

        // Three hooks keep the per-item controllers in step with the view model's Items: replacing
        // the whole collection goes through RecreateControllers, each added model gets a
        // controller from CreateAndBindController, and each removed controller is unbound and
        // disposed by UnbindAndDisposeController.
        this
            .Bind("Items")
            .WithConvertor(new ValueConverter<ObservableCollection<LinkingColorModel>>(this.RecreateControllers))
            .WithItemsFactory(this.CreateAndBindController)
            .WithRemoveItemCallback(this.UnbindAndDisposeController);

        // The label shows the error text; the converter yields true only for non-empty text, so an
        // empty or null error message hides the label instead of leaving it blank.
        this
            .Bind(this.errorLabelViewController, ViewControllerProperties.Text, LocalizationKeys.LinkTypesContent_ErrorLabel)
            .ApplyValue();
        this
            .Bind(this.errorLabelViewController, ViewControllerProperties.Visibility, LocalizationKeys.LinkTypesContent_ErrorLabel)
            .WithConvertor(new ValueConverter<string>(static v => !string.IsNullOrEmpty(v)))
            .ApplyValue();

        this
            .Bind(this.addListViewController, ViewControllerProperties.Command, LocalizationKeys.LinkTypesContent_AddList_Button)
            .ApplyValue();

        this
            .Bind(this.saveChangesViewController, ViewControllerProperties.Command, LocalizationKeys.LinkTypesChanges_SaveButton)
            .ApplyValue();
        this
            .Bind(this.saveChangesViewController, ViewControllerProperties.Command)
            .ApplyValue();

        this
            .Bind(this.cancelChangesViewController, ViewControllerProperties.Command, LocalizationKeys.LinkTypesChanges_CancelButton)
            .ApplyValue();
    }

    /// <summary>
    /// Dispose used resources.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        this.errorLabelViewController.Dispose();
        this.addListViewController.Dispose();
        this.saveChangesViewController.Dispose();
        this.cancelChangesViewController.Dispose();

        foreach (var controller in this.Controllers)
        {
            controller.Dispose();
        }
    }

    /// <summary>
    /// Localizes text into current language.
    /// </summary>
    public void Localize()
    {
        // Button labels come from localization keys turned from title case into sentence case; the
        // error label is left out because its text arrives through the binding.
        this.saveChangesViewController.Text = loc._(LocalizationKeys.LinkTypesChanges_SaveButton, format: LocalizationUtils.TitleCaseToSentenceCase);
        this.cancelChangesViewController.Text = loc._(LocalizationKeys.LinkTypesChanges_CancelButton, format: LocalizationUtils.TitleCaseToSentenceCase);
        this.addListViewController.Text = loc._(LocalizationKeys.LinkTypesContent_AddList_Button, format: LocalizationUtils.TitleCaseToSentenceCase);
    }
    /// <summary>
    /// Runs when the whole Items collection is replaced: every existing controller is unbound and
    /// disposed first, so none keeps a binding to an old model, then one new bound controller is
    /// built per model. For a null collection the emptied list is returned, so no rows are shown.
    /// </summary>
    private object RecreateControllers(ObservableCollection<LinkingColorModel> items)
    {
        foreach (var viewController in this.Controllers)
        {
            this.Unbind(viewController);
            viewController.Dispose();
        }

        this.Controllers.Clear();

        return items is not null ? items.Select(this.CreateAndBindController).ToList() : this.Controllers;
    }
    /// <summary>
    /// Values that are not a LinkingColorViewController are ignored; for a controller, unbinding
    /// precedes disposal, the same order RecreateControllers uses.
    /// </summary>
    private void UnbindAndDisposeController(object value)
    {
        if (value is not LinkingColorViewController controller)
        {
            return;
        }

        this.Unbind(controller);
        controller.Dispose();
    }
    /// <summary>
    /// Builds an initialized, populated controller for one model; the binding context is set only
    /// when the value is an IBindableEntity, so a null or other value yields an unbound controller.
    /// ScrollIntoView is called on every new controller, bringing a freshly appended row into
    /// sight.
    /// </summary>
    private LinkingColorViewController CreateAndBindController(object value = null)
    {
        LinkingColorViewController viewController = new(this.browser);
        viewController.Initialize();
        viewController.Populate();

        if (value is IBindableEntity item)
        {
            viewController.BindingContext = item;
        }

        viewController.ScrollIntoView();

        return viewController;
    }
}
