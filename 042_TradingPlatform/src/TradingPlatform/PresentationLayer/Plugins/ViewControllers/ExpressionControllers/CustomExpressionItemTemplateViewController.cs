/*
 * Renders the settings of one ICustomizable as SettingItemViewControllers inside a settings
 * container, flattening any setting groups. Assigning Customizable repopulates. Population clears
 * the earlier controllers and markup, then creates a controller for each Default-visibility leaf
 * item and tags items taken from a group with that group. When any controller changes,
 * Customizable.Settings is replaced with a one-element list holding that item or its group, and
 * the change is raised.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers;

public partial class CustomExpressionItemTemplateViewController : TemplateViewController
{
    #region Properties
    
    /// <summary>
    /// There is no equality guard, so each set sends an HTML update that adds or removes
    /// Config.FirstExpressionClass.
    /// </summary>
    public bool IsFirst
    {
        get => _isFirst;
        set
        {
            _isFirst = value;
            BindedObject.UpdateHtml(ElementId, _isFirst ? HtmlAction.AddClass : HtmlAction.RemoveClass,
                Config.FirstExpressionClass);
        }
    }

    /// <summary>
    /// Each assignment repopulates; assigning null only clears the rendered settings.
    /// </summary>
    public ICustomizable Customizable
    {
        get => _customizable;
        set
        {
            _customizable = value;
            Populate();
        }
    }
    
    #endregion

    #region Construction and Destruction

    public CustomExpressionItemTemplateViewController(IHtmlBindable bindedObject,
        string templateName,
        ExpressionContainerViewControllerConfig config,
        ICustomizable customizable = null,
        string parentId = null) : base(bindedObject, templateName, parentId)
    {
        Config = config;
        _customizable = customizable;

        ControllersCache = new List<SettingItemViewController>();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// A null Customizable or null Settings leaves the container empty after the clear.
    /// </summary>
    protected override void OnPopulate()
    {
        base.OnPopulate();
        ClearSettings();

        var settings = Customizable?.Settings;
        if (settings == null)
            return;

        PopulateSettings(settings);
    }

    /// <summary>
    /// Base disposal runs first, then the child controllers are released, then the element is
    /// removed from the page.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        ClearSettings();
        BindedObject.UpdateHtml(ElementId, HtmlAction.RemoveElement, string.Empty);
    }

    #endregion

    #region Methods

    protected virtual void PopulateSettings(IList<SettingItem> settings)
    {
        foreach (var settingItem in settings)
            PopulateSettings(settingItem);
    }

    #endregion

    #region Private methods

    protected readonly List<SettingItemViewController> ControllersCache;
    protected readonly ExpressionContainerViewControllerConfig Config;
    /// <summary>
    /// The controller is populated and subscribed before it is cached, so ClearSettings can later
    /// unsubscribe and dispose it.
    /// </summary>
    private SettingItemViewController CreateSettingItemController(SettingItem item)
    {
        SettingItemViewController controller =
            SettingItemViewController.CreateController(BindedObject, item, Settings_Id);
        controller.Populate();
        controller.ValueChanged += SettingItemController_ValueChanged;
        ControllersCache.Add(controller);
        return controller;
    }

    /// <summary>
    /// Uses Config's factory when it is set and returns a non-null id; otherwise uses ElementId +
    /// Inputs_Id.
    /// </summary>
    private string Settings_Id => Config.SettingsParentIdFactory?.Invoke(ElementId) ?? ElementId + Inputs_Id;

    /// <summary>
    /// Items whose VisibilityMode is not Default are skipped, and a skipped group skips its
    /// children too. In nested groups the innermost group becomes the tag, and a group whose Value
    /// is not a list gets a controller of its own.
    /// </summary>
    private void PopulateSettings(SettingItem item, SettingItemGroup parent = null)
    {
        if (item.VisibilityMode != VisibilityMode.Default)
            return;
        if (item is SettingItemGroup group 
                && item.Value is IList<SettingItem> settings)
        {
            foreach (var setting  in settings)
                PopulateSettings(setting, group);
        }
        else
        {
            var controller = CreateSettingItemController(item);
            if (parent != null)
                controller.Tag = parent;
        }
    }

    private void SettingItemController_ValueChanged(ViewController viewController)
    {
        if (viewController is not SettingItemViewController itemViewController)
            return;
        // Changing a leaf inside group G sets Settings to [G]; changing a top-level leaf sets
        // [leaf].
        Customizable.Settings = [itemViewController.Tag as SettingItemGroup ?? itemViewController.SettingItem];
        OnValueChanged(viewController);
    }

    private void ClearSettings()
    {
        BindedObject.UpdateHtml(Settings_Id, HtmlAction.SetInnerHtml, string.Empty);
        // Guards the call from Dispose and repeated clears; the list is emptied so that each
        // controller is disposed only once.
        if (ControllersCache != null)
        {
            foreach (SettingItemViewController controller in ControllersCache)
            {
                controller.ValueChanged -= SettingItemController_ValueChanged;
                controller.Dispose();
            }
            ControllersCache.Clear();
        }
    }
    
    #endregion
    
    #region Fields
    private bool _isFirst;
    private ICustomizable _customizable;
    #endregion
}
