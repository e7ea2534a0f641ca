/*
 * Button whose show setting is tied to a parent button's show setting, named from the parent id.
 * Turning the parent on or off copies that value into this button's toggle, and the toggle is
 * shown disabled rather than hidden.
 */
using System;
using System.Collections.Generic;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;

namespace OrderEntryPanel.Business.ButtonActions;

public class RelatedButtonAction : ButtonAction
{
    private readonly string _parentId;

    public override IList<SettingItem> Settings
    {
        get
        {
            IList<SettingItem> settingsWithParent = base.Settings;
            // The pattern match skips the linking if the base list has no item under this button's
            // setting name.
            if (settingsWithParent.GetItemByName(SettingsShowName) is { } selfShow)
            {
                var showParentItemName = $"{_parentId}Show";
                // Reacts to both true and false on the parent toggle, so every change of the
                // parent is forwarded.
                selfShow.Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                        { { showParentItemName, new object[] { true, false } } }, 
                    ShowParentRelationHandler);
                selfShow.VisibilityMode = VisibilityMode.Disable;
            }
            return settingsWithParent;
        }
        set => base.Settings = value;
    }
  
    protected RelatedButtonAction(string id, string parentId, Action<object> action)
        : base(id, action)
    {
        _parentId = parentId;
    }

    /// <summary>
    /// Copies the parent's new value into the dependent toggle; returning true accepts the relation
    /// update.
    /// </summary>
    private bool ShowParentRelationHandler(SettingItemRelationParameters e)
    {
        e.DependentItem.Value = e.ChangedItem.Value;
        return true;
    }
}
