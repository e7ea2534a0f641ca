/*
 * Stores the notification centre's settings and turns them into a tree of SettingItem objects and
 * back through ICustomizable.Settings. The getter builds three top-level groups: general popup
 * options, the default category's settings, and one nested group for each custom category, with
 * duplicate and remove actions. The setter reads a tree of the same shape, matching items by the
 * same names the getter gave them, and raises CategorySettingsChanged for each category it
 * updates. The add, duplicate and remove callbacks change CustomCategories directly and return a
 * category name.
 */
namespace NotificationCenter;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using NotificationCenterPlugin;
using TradingPlatform.BusinessLayer;

internal sealed class NotificationCenterSettings : ICustomizable
{
    #region Properties

    public NotificationCategorySettings DefaultCategory { get; set; }
    /// <summary>
    /// Must be a mutable collection, because the callbacks add to it and remove from it. The
    /// constructor creates a List, and the setter replaces it with a new sorted List.
    /// </summary>
    public ICollection<NotificationRule> CustomCategories { get; set; }
    public bool EnableNotifications { get; set; }
    public bool ShowPopup { get; set; }
    /// <summary>
    /// The editor limits this to 1–10. The default is 5.
    /// </summary>
    public int MaxPopupsCount { get; set; }
    /// <summary>
    /// Edited in whole seconds from 1 to 10. The getter truncates through (int)TotalSeconds, so 2.7
    /// s shows as 2.
    /// </summary>
    public TimeSpan HidePopupDelay { get; set; }
    public PopupsPlacement PopupsPosition { get; set; }

    #endregion

    #region Events

    /// <summary>
    /// Raised by the Settings setter with the category whose Settings were just replaced: once for
    /// the default category and once for each custom category item.
    /// </summary>
    public event EventHandler<NotificationCategorySettings> CategorySettingsChanged;

    #endregion

    #region ICustomizable Members

    /// <summary>
    /// Each get builds a new tree from the current values. The top-level names a.j.쒻(), a.j.쒎() and
    /// a.j.쓔() must match the cases in the setter, or edits to that group are ignored.
    /// </summary>
    public IList<SettingItem> Settings
    {
        get
        {
            // Properties
            var generalPropertiesGroup = new SettingItemVisualGroup(loc._(a.j.쒻(), part:a.j.쒗()), 0);
            var categoryPropertiesGroup = new SettingItemVisualGroup(loc._(a.j.쒳(), part:a.j.쒗()), 1);
            // The add button on this group calls OnAddCategory, with debounced applying.
            var customCategoriesGroup = new SettingItemVisualGroup(loc._(a.j.쒴(), part:a.j.쒗()), 2)
            {
                SecondActionInfo = new GroupActionInfo(OnAddCategory)
                {
                    Tooltip = a.j.쒸(),
                    ManualChangesApplyingType = ManualChangesApplyingType.Debounce
                },
                CollapseBehaviour = SettingsGroupCollapseBehaviour.GroupItemCollapse,
            };

            // Each SelectItem holds a PopupsPlacement value. The setter unboxes that value as int
            // to restore PopupsPosition.
            var popupsPositionItems = new List<SelectItem>
            {
                new(a.j.쒋(), PopupsPlacement.TopLeft),
                new(a.j.쒆(), PopupsPlacement.TopRight),
                new(a.j.쒱(), PopupsPlacement.BottomLeft),
                new(a.j.쓩(), PopupsPlacement.BottomRight)
            };

            var noneGroup = new SettingItemSeparatorGroup(string.Empty, 0);
            var generalGroup = new SettingItemSeparatorGroup(string.Empty, 10);
            var generalSubGroup = new SettingItemSeparatorGroup(loc._(a.j.쒳(), part:a.j.쒗()), 20);

            var generalSettings = new List<SettingItem>
            {
                new SettingItemBoolean(a.j.쒅(), EnableNotifications)
                {
                    VisualGroup = generalPropertiesGroup,
                    SeparatorGroup = noneGroup
                },
                new SettingItemBoolean(a.j.쓡(), ShowPopup)
                {
                    VisualGroup = generalPropertiesGroup,
                    VisibilityMode = VisibilityMode.Enabled
                },
                new SettingItemInteger(a.j.쓭(), MaxPopupsCount)
                {
                    VisualGroup = generalPropertiesGroup,
                    Minimum = 1,
                    Maximum = 10,
                    SeparatorGroup = generalGroup,
                    SortIndex = 22
                },
                new SettingItemInteger(a.j.쒖(), (int)HidePopupDelay.TotalSeconds)
                {
                    VisualGroup = generalPropertiesGroup,
                    Minimum = 1,
                    Maximum = 10,
                    SeparatorGroup = generalGroup,
                    SortIndex = 24
                },
                new SettingItemSelectorLocalized(a.j.쓶(), popupsPositionItems.FirstOrDefault(IsCurrentPopupsPosition), popupsPositionItems)
                {
                    VisualGroup = generalPropertiesGroup,
                    SeparatorGroup = generalGroup,
                    SortIndex = 26
                },
            };

            var categoryGeneralGroupSettings = new List<SettingItem>();

            // The default category's own items are reused, and their VisualGroup and
            // SeparatorGroup are overwritten. The six names checked below go to generalSubGroup,
            // and every other item goes to generalGroup.
            foreach (var settingItem in DefaultCategory.Settings)
            {
                settingItem.VisualGroup = generalPropertiesGroup;

                if (settingItem.Name == a.j.쒐() ||
                    settingItem.Name == a.j.쓌() ||
                    settingItem.Name == a.j.쓷())
                {
                    settingItem.SeparatorGroup = generalSubGroup;
                }
                else if (settingItem.Name == a.j.쓘() ||
                    settingItem.Name == a.j.쓜() ||
                    settingItem.Name == a.j.쓒())
                {
                    settingItem.SeparatorGroup = generalSubGroup;
                }
                else
                {
                    settingItem.SeparatorGroup = generalGroup;
                }

                categoryGeneralGroupSettings.Add(settingItem);
            }

            var customSettingItems = new List<SettingItem>();

            // Each custom category becomes a visual group nested under customCategoriesGroup and
            // titled with its Name. Both actions carry the category Id in Tag, which the callbacks
            // use to find the category again.
            foreach (var customCategory in this.CustomCategories)
            {
                var containerGroup = new SettingItemVisualGroup(
                    loc._(customCategory.Name, part: a.j.쒗()),
                    0, customCategoriesGroup)
                {
                    FirstActionInfo = new GroupActionInfo(OnDuplicateCategory)
                    {
                        Tag = customCategory.Id,
                        IconType = IconType.Accept,
                        NeedActionConfirmation = false,
                        Tooltip = loc._(a.j.쓂(), part: a.j.쒗())
                    },
                    SecondActionInfo = new GroupActionInfo(OnRemoveCategory)
                    {
                        Tag = customCategory.Id,
                        IconType = IconType.StaticRemove,
                        NeedActionConfirmation = true,
                        ConfirmationText = loc._(a.j.쒽(), part: a.j.쒗()),
                        Tooltip = loc._(a.j.쓨(), part: a.j.쒗()),
                        ManualChangesApplyingType = ManualChangesApplyingType.NoDebounce
                    }
                };

                var settings = customCategory.Settings;

                foreach (var setting in settings)
                {
                    setting.VisualGroup = containerGroup;
                }

                // The group item is named by the category Id, so the setter can match it back to
                // its NotificationRule.
                customSettingItems.Add(new SettingItemGroup(customCategory.Id, settings)
                {
                    VisualGroup = containerGroup
                });
            }

            var commonGroupTabList = new List<SettingItem>();

            commonGroupTabList.Add(new SettingItemGroup(a.j.쒻(), generalSettings)
            {
                VisualGroup = generalPropertiesGroup
            });

            commonGroupTabList.Add(new SettingItemGroup(a.j.쒎(), categoryGeneralGroupSettings)
            {
                VisualGroup = categoryPropertiesGroup
            });

            // Lets the custom categories group appear even when there are no custom categories.
            commonGroupTabList.Add(new SettingItemGroup(a.j.쓔(), customSettingItems)
            {
                VisualGroup = customCategoriesGroup,
                AllowCreateEmptyGroup = true
            });

            return commonGroupTabList;
        }
        set
        {
            // Items with names not handled below are ignored. The casts expect the shapes the
            // getter produced (List<SettingItem>, bool, int, SelectItem) and throw
            // InvalidCastException on any other shape.
            foreach (var item in value)
            {
                switch (item.Name)
                {
                    case var property when property == a.j.쒻():
                        foreach (var innerItem in (List<SettingItem>)item.Value)
                        {
                            switch (innerItem.Name)
                            {
                                case var inner when inner == a.j.쒅():
                                    EnableNotifications = (bool)innerItem.Value;
                                    break;
                                case var inner when inner == a.j.쓡():
                                    ShowPopup = (bool)innerItem.Value;
                                    break;
                                case var inner when inner == a.j.쓭():
                                    MaxPopupsCount = (int)innerItem.Value;
                                    break;
                                case var inner when inner == a.j.쒖():
                                    // Rebuilt from whole seconds, so the delay is always a whole
                                    // number of seconds after an edit.
                                    HidePopupDelay = TimeSpan.FromSeconds((int)innerItem.Value);
                                    break;
                                case var inner when inner == a.j.쓶():
                                    PopupsPosition = (PopupsPlacement)(int)((SelectItem)innerItem.Value).Value;
                                    break;
                            }
                        }
                        break;
                    case var property when property == a.j.쒎():
                        // Replaces the default category's settings entirely, then notifies
                        // listeners.
                        DefaultCategory.Settings = (List<SettingItem>)item.Value;
                        CategorySettingsChanged?.Invoke(this, DefaultCategory);
                        break;
                    case var property when property == a.j.쓔():
                        foreach (var innerItem in (List<SettingItem>)item.Value)
                        {
                            // Matched by Id. An Id with no match creates a new NotificationRule
                            // with that Id. Its name is the a.j.쓓() prefix plus the current count;
                            // for example, 3 existing categories give suffix 3.
                            var category = CustomCategories.FirstOrDefault(r => r.Id == innerItem.Name);

                            if (category == null)
                            {
                                category = new NotificationRule(innerItem.Name)
                                {
                                    Name = $"{a.j.쓓()}{this.CustomCategories.Count}"
                                };

                                this.CustomCategories.Add(category);
                            }

                            category.Settings = (List<SettingItem>)innerItem.Value;

                            CategorySettingsChanged?.Invoke(this, category);
                        }

                        // Reorders by SortIndex into a new List. Categories missing from value are
                        // kept, because this setter never removes any.
                        CustomCategories = CustomCategories.OrderBy(r => r.SortIndex).ToList();

                        break;
                }
            }
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// The collections are created before SetDefaults, which writes colours and the sound path into
    /// DefaultCategory.
    /// </summary>
    public NotificationCenterSettings()
    {
        CustomCategories = new List<NotificationRule>();
        DefaultCategory = new NotificationCategorySettings();
        SetDefaults();
    }

    private void SetDefaults()
    {
        EnableNotifications = true;
        ShowPopup = true;
        MaxPopupsCount = 5;
        HidePopupDelay = TimeSpan.FromSeconds(3);
        PopupsPosition = PopupsPlacement.BottomRight;

        // All three colours are fully opaque (alpha 255).
        DefaultCategory.AccentColor = Color.FromArgb(255, 7, 130, 160);
        DefaultCategory.PopupBackColor = Color.FromArgb(255, 0, 86, 108);
        DefaultCategory.PopupTextColor = Color.FromArgb(255, 255, 255, 255);
        DefaultCategory.SoundPath = a.j.쓫();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Compares the boxed item value with PopupsPosition through IComparable, so the value must be
    /// a PopupsPlacement for CompareTo to succeed.
    /// </summary>
    private bool IsCurrentPopupsPosition(SelectItem item)
    {
        return ((IComparable)item.Value).CompareTo(this.PopupsPosition) == 0;
    }

    /// <summary>
    /// Returns null when no category has the given Id. Otherwise it adds a rule built from the
    /// original through the NotificationRule constructor, gives it a fresh name and returns that
    /// name.
    /// </summary>
    private string DuplicateCategory(string tag)
    {
        var categoryToDuplicate = this.CustomCategories.FirstOrDefault(r => r.Id == tag);

        if (categoryToDuplicate == null)
        {
            return null;
        }

        // The suffix is the count before adding; for example, 2 categories give suffix 2.
        var duplicate = new NotificationRule(categoryToDuplicate)
        {
            Name = $"{a.j.쓓()}{this.CustomCategories.Count}"
        };

        this.CustomCategories.Add(duplicate);

        return duplicate.Name;
    }

    private string CreateCategory()
    {
        var custom = new NotificationRule()
        {
            Name = $"{a.j.쓓()}{this.CustomCategories.Count}"
        };

        this.CustomCategories.Add(custom);

        return custom.Name;
    }

    /// <summary>
    /// Tag holds the category Id that the Settings getter put there.
    /// </summary>
    private string OnDuplicateCategory(object actionInfo)
    {
        return DuplicateCategory(((GroupActionInfo)actionInfo).Tag.ToString());
    }

    /// <summary>
    /// Returns the name of the category that is last after removal. It returns null when the Id is
    /// not found or the list becomes empty.
    /// </summary>
    private string RemoveCategory(string tag)
    {
        var categoryToRemove = this.CustomCategories.FirstOrDefault(r => r.Id == tag);

        if (categoryToRemove == null)
        {
            return null;
        }

        this.CustomCategories.Remove(categoryToRemove);

        return this.CustomCategories.LastOrDefault()?.Name;
    }

    /// <summary>
    /// The action info is not used; a new category is always created.
    /// </summary>
    private string OnAddCategory(object actionInfo)
    {
        return CreateCategory();
    }

    private string OnRemoveCategory(object actionInfo)
    {
        return RemoveCategory(((GroupActionInfo)actionInfo).Tag.ToString());
    }
    #endregion
}
