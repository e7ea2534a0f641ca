/*
 * Builds the settings screen for a single customizable object. It turns that object's setting
 * items into a sidebar of groups and a settings list. Populate gathers the items by visual group,
 * or by logical group when there are no visual groups, and puts ungrouped items into one shared
 * group. It then sorts the root groups, creates a view controller for each and selects one, which
 * pushes that group's items into the container view controller. While the container reports
 * pending manual edits, every path that would leave the current view (closing, switching groups,
 * group actions) first asks whether to apply or discard them. Apply and cancel buttons, a footer
 * template menu and value-change handlers write the changes back to the customizable object.
 */
namespace SettingsScreenPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Input;
    using App.Text;
    using SettingsScreen.ViewControllers;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// Lifecycle is the constructor, then Initialize (creates the browser-bound controllers and
    /// buttons), then Populate, which may run many times, then Dispose.
    /// </summary>
    public class SettingsScreenPlugin : Plugin
    {
        /// <summary>
        /// The object whose Settings are shown and edited, taken from the "customizable" plugin
        /// parameter on each Populate; it stays null when none is passed.
        /// </summary>
        private ICustomizable customizable;
        /// <summary>
        /// Remembered only so the BeforeDispose subscription can be removed again when another
        /// merger arrives or when this plugin is disposed.
        /// </summary>
        private IPlugin customizablePlugin;
        /// <summary>
        /// Maps each group to the items shown when that group is selected; keys are visual groups
        /// or logical groups, depending on which CollectItems pass filled it.
        /// </summary>
        private Dictionary<ISettingsGroup, IList<SettingItem>> groupItems;
        private SettingItemContainerViewController containerViewController;
        private List<SettingsGroupViewController> groupViewControllers;
        private List<SettingItemViewController> itemViewControllers;
        /// <summary>
        /// Items with no group; Populate gathers them under one shared group, and that list
        /// instance itself may be stored in groupItems.
        /// </summary>
        private List<SettingItem> singleItems;
        private SettingsGroupViewController selectedGroup;

        private ButtonViewController resetButton;
        private ButtonViewController applyButton;
        private ButtonViewController cancelButton;

        private FooterPanel footerPanel;

        private const string plugin_groupsContainer = "groups_container";
        private const string plugin_settingsContainer = "settings_container";
        private const string plugin_sidebarFooter = "sidebar_footer";

        /// <summary>
        /// Localized key whose text titles the shared group for ungrouped items; the same text is
        /// also used to find an existing group with that title.
        /// </summary>
        private static readonly string loc_restoreDefaults = TradingPlatform.BusinessLayer.loc.key(StringTable.DefaultGroupKey());
        private bool screenFooterVisibility;

        public static PluginInfo GetInfo()
        {
            // The window only resizes vertically and has no maximize button, which matches the
            // width lock set in Initialize.
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = StringTable.PluginTitle(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Center,
                    ResizeMode = NativeResizeMode.Vertical,
                    AllowMaximizeButton = false
                }
            };
        }

        /// <summary>
        /// Used when the sidebar of groups is shown (two or more groups); DefaultMiniSize, 232
        /// pixels narrower, is used when it is hidden.
        /// </summary>
        public override Size DefaultSize => new Size(804, 486);

        public Size DefaultMiniSize => new Size(572, 486);

        private SettingsGroupViewController SelectedGroup
        {
            get => this.selectedGroup;
            // Moves the Selected flag from the old controller to the new one, then shows the items
            // stored for the new group; an equal value returns early, so reselecting the same
            // group does not reload the list.
            set
            {
                if (this.selectedGroup == value)
                    return;
                if (this.selectedGroup != null)
                    this.selectedGroup.Selected = false;
                this.selectedGroup = value;
                if (this.selectedGroup != null)
                    this.selectedGroup.Selected = true;

                // When the group has no entry in groupItems, source stays null and ShowSettings
                // receives null; ToList hands the container a copy, so later changes to the stored
                // list do not touch it.
                this.groupItems.TryGetValue(this.SelectedGroup.SettingsGroup, out var source);

                this.ShowSettings(source?.ToList());
            }
        }

        private bool ScreenFooterVisibility
        {
            get => this.screenFooterVisibility;
            // Keeps the flag and the sidebar footer in the page in step; every write sends an HTML
            // update even if the value is unchanged.
            set
            {
                this.screenFooterVisibility = value;
                this.Window.Browser.UpdateHtml(StringTable.SidebarId(), value ? HtmlAction.Show : HtmlAction.Hide, StringTable.SidebarFooterSelector());
            }
        }

        public SettingsScreenPlugin()
        {
            this.groupItems = new Dictionary<ISettingsGroup, IList<SettingItem>>();
            this.groupViewControllers = new List<SettingsGroupViewController>();
            this.itemViewControllers = new List<SettingItemViewController>();
            this.singleItems = new List<SettingItem>();
        }

        /// <summary>
        /// Must run before Populate, because Populate and the handlers use the container view
        /// controller and the buttons created here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Subscribed so closing the window with pending manual edits can be stopped and turned
            // into a prompt.
            this.Window.ClosingNative += this.Window_ClosingNative;

            this.Window.DisableWidthResizing = true;
            this.Window.MinHeight = 474;

            this.containerViewController = new SettingItemContainerViewController(this.Window.Browser, StringTable.SettingsContainerId());
            this.containerViewController.PendingForApplyingItemsChanged += this.PendingForApplyingItemsChanged;
            this.containerViewController.ValueChanged += this.ContainerViewController_ValueChanged;
            // A value changed through a relation to another item is written back the same way as a
            // direct edit.
            this.containerViewController.SettingItemValueChangedByRelation += this.RestoreSetting;
            this.resetButton = new ButtonViewController(this.Window.Browser, StringTable.ResetButtonId());

            this.resetButton.Initialize();
            this.resetButton.Click += this.ResetButton_Click;
            // The reset button is created and hidden, and its click handler does nothing.
            this.resetButton.Visible = false;

            this.applyButton = new ButtonViewController(this.Window.Browser, StringTable.ApplyButtonId());

            this.applyButton.Initialize();
            this.applyButton.Click += this.ApplyButton_Click;

            this.cancelButton = new ButtonViewController(this.Window.Browser, StringTable.CancelButtonId());

            this.cancelButton.Initialize();
            this.cancelButton.Click += this.CancelButton_Click;

            this.footerPanel = new FooterPanel(this.Window.Browser);
            this.footerPanel.Initialize();
            this.footerPanel.Populate();
            // Both footer buttons raise the panel's single Click, so either one opens the template
            // menu.
            this.footerPanel.Click += this.ShowTemplateMenu;
        }

        /// <summary>
        /// Rebuilds the whole screen from args; it is also called again by group actions and by
        /// applying a template, with args holding the customizable object, the selected group name,
        /// title and command.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            this.Clear();
            // Old group controllers are disposed in Clear, and their markup is removed here so the
            // rebuilt sidebar does not stack on the old one.
            this.Window.Browser.UpdateHtml(StringTable.GroupsContainerId(), HtmlAction.Clear, string.Empty);

            this.customizable = args?.GetParam(StringTable.CustomizableParam()) as ICustomizable;
            this.UpdateFooterVisibility();
            string selectedGroupName = args?.GetParam(StringTable.SelectedGroupParam()) as string;

            ICommand command = null;
            if (this.customizable != null)
            {
                // Unsubscribing from the previous merger's plugin first means only one
                // BeforeDispose handler stays attached when Populate runs again.
                if (this.customizable is PluginSettingsMerger merger)
                {
                    if (this.customizablePlugin != null)
                        this.customizablePlugin.BeforeDispose -= this.PluginSettingsMerger_BeforeDispose;
                    this.customizablePlugin = merger.Plugin;
                    this.customizablePlugin.BeforeDispose += this.PluginSettingsMerger_BeforeDispose;
                }

                var allSettingItems = this.customizable.Settings;

                // Runs before collecting, so items have their visual groups in place when
                // CollectItems reads VisualGroup.
                if (this.customizable is ICustomizableVisualGroups storage)
                    storage.ProcessSettingsVisualGroups(allSettingItems);

                // First pass keys by visual group. If that yields no groups, every visible item
                // went to singleItems, so the list is cleared and a second pass keys by logical
                // Group instead.
                this.CollectItems(allSettingItems, true);

                if (this.groupItems.Count == 0)
                {
                    this.singleItems.Clear();
                    this.CollectItems(allSettingItems, false);
                }

                // Only root groups get a sidebar entry; for example, keys B (parent A) and A both
                // resolve to A, and A is added once.
                var groups = new List<ISettingsGroup>();
                foreach (var group in this.groupItems.Keys)
                {
                    var root = this.ResolveRootGroup(group);

                    if (!groups.Contains(root))
                        groups.Add(root);
                }

                // Ungrouped items go into an existing root group whose text equals the shared
                // title, or into a new visual group with that title. Items are reassigned to the
                // group only when it is new.
                if (this.singleItems.Count > 0)
                {
                    var generic = groups.FirstOrDefault(a => a.Text == loc._(loc_restoreDefaults, null, StringTable.LocalizationContext()));

                    if (generic == null)
                    {
                        generic = new SettingItemVisualGroup(loc._(loc_restoreDefaults, null, StringTable.LocalizationContext()), 0, null);
                        foreach (var spec in this.singleItems)
                            spec.VisualGroup = generic;
                        groups.Add(generic);
                    }

                    // If no entry exists, the singleItems list itself becomes the value, so a
                    // later singleItems.Clear also empties that entry.
                    if (this.groupItems.TryGetValue(generic, out var single))
                        single.AddRange(this.singleItems);
                    else
                        this.groupItems.Add(generic, this.singleItems);
                }

                // OrderBy is stable, so groups with equal SortIndex keep the order in which they
                // were found.
                groups = groups.OrderBy(a => a.SortIndex).ToList();

                SettingsGroupViewController selected = null;

                foreach (var group in groups)
                {
                    var groupViewController = new SettingsGroupViewController(this.Window.Browser, StringTable.GroupsContainerId(), group, null);
                    groupViewController.Initialize();
                    groupViewController.Populate();
                    groupViewController.Localize();
                    groupViewController.AddClickHandler(this.GroupViewController_Click);
                    // Group actions rebuild the screen. The group name is stored in args so the
                    // rebuilt screen selects it again, and pending edits are first applied,
                    // discarded or asked about, according to the action's
                    // ManualChangesApplyingType.
                    groupViewController.AddGroupActionHandler((info, groupName) =>
                    {
                        if (!string.IsNullOrEmpty(groupName))
                            args?.Add(StringTable.SelectedGroupParam(), groupName);

                        if (this.containerViewController.PendingForApplyingItems.Count > 0)
                        {
                            switch (info.ManualChangesApplyingType)
                            {
                                case ManualChangesApplyingType.Apply:
                                    this.containerViewController.ApplyChangesForManualItems(false);
                                    break;
                                case ManualChangesApplyingType.Cancel:
                                    this.containerViewController.CancelChangesForManualItems();
                                    break;
                                case ManualChangesApplyingType.Ask:
                                    // The Ask case rebuilds only inside the message box callback
                                    // and returns at once, so the screen is not rebuilt before the
                                    // user answers.
                                    this.ShowUnsavedChangesMessage(result =>
                                    {
                                        if (result == MessageBoxResult.Yes)
                                            this.containerViewController.ApplyChangesForManualItems(false);
                                        else
                                            this.containerViewController.CancelChangesForManualItems();
                                        this.Populate(args);
                                    });
                                    return;
                            }
                        }
                        this.Populate(args);
                    });

                    // The outcome depends only on the number of groups; for example, a single
                    // group hides the sidebar and sets the 572x486 size, while two or more show it
                    // and use 804x486. It is repeated for each group but gives the same result
                    // every time.
                    if (groups.Count < 2)
                    {
                        this.Window.Browser.UpdateHtml(StringTable.SidebarId(), HtmlAction.Hide, StringTable.SidebarGroupsSelector());
                        this.Window.Size = this.DefaultMiniSize;
                    }
                    else
                    {
                        this.Window.Browser.UpdateHtml(StringTable.SidebarId(), HtmlAction.Show, StringTable.SidebarGroupsSelector());
                        this.Window.Size = this.DefaultSize;
                    }
                    this.groupViewControllers.Add(groupViewController);

                    // When several controllers match the name, the last match wins; with no match
                    // the first controller is selected below.
                    var found = groupViewController.FindGroup(selectedGroupName);
                    if (found != null)
                        selected = found;

                    if (group is ISettingsGroupCollapseBehaviour behaviour && behaviour.CollapseBehaviour == SettingsGroupCollapseBehaviour.Collapsed)
                        groupViewController.Collapsed = true;
                }

                // With no groups, both sides are null; Clear already set the field to null, so the
                // setter returns early instead of looking up a null group.
                this.SelectedGroup =
                    selected ??
                    this.groupViewControllers.FirstOrDefault();

                this.SelectedGroup?.Reveal();

                if (groups.Count == 0)
                    this.ShowSettings(null);

                // The container is given every item, not only the shown group's, so it has all
                // settings available alongside the current group's list.
                this.containerViewController.AllAvailableSettings = allSettingItems;
            }

            // Assigned on every call, so a Populate without a title clears a title set earlier.
            this.CustomTitle = args?.GetParam(StringTable.CustomTitleParam()) as string;

            if (args?.TryGetValue<ICommand>(StringTable.CommandParam(), out command) ?? false)
                this.containerViewController.Command = command;

            this.Window.Browser.UpdateHtml(StringTable.SettingsContainerId(), HtmlAction.InsertBefore, StringTable.SettingsContainerContent());
        }

        /// <summary>
        /// Resets the state Populate rebuilds. The selection field is cleared directly, bypassing
        /// the setter, which would otherwise try to load items for a null group. The footer is
        /// hidden until UpdateFooterVisibility decides again.
        /// </summary>
        private void Clear()
        {
            this.groupItems.Clear();
            foreach (var controller in this.groupViewControllers)
                controller.Dispose();
            this.groupViewControllers.Clear();
            this.selectedGroup = null;
            this.singleItems.Clear();

            this.ScreenFooterVisibility = false;
        }

        /// <summary>
        /// Walks the item tree recursively. Items whose text the localization marks hidden are
        /// skipped. A group item is flattened into its children unless it is empty and allows empty
        /// groups, in which case it is kept as an item itself. Items that do not allow
        /// visualization are dropped.
        /// </summary>
        private void CollectItems(IList<SettingItem> structure, bool useVisualGroups = true)
        {
            if (structure == null)
                return;

            foreach (var spec in structure)
            {
                if (loc.IsHidden(spec.Text, null, StringTable.LocalizationContext()))
                    continue;

                if (spec.Type == SettingItemType.Group)
                {
                    // Assumes a group item's Value is a List of SettingItem and the item is a
                    // SettingItemGroup; the hidden and visualization checks for a group do not
                    // stop its children from being walked.
                    if (((List<SettingItem>)spec.Value).Count != 0 || !((SettingItemGroup)spec).AllowCreateEmptyGroup)
                    {
                        this.CollectItems(spec.Value as IList<SettingItem>, useVisualGroups);
                        continue;
                    }
                }

                if (!spec.IsVisualizationAllowed)
                    continue;

                ISettingsGroup key = useVisualGroups
                    ? spec.VisualGroup
                    : spec.Group;

                if (key != null)
                {
                    if (this.groupItems.TryGetValue(key, out var list))
                        list.Add(spec);
                    else
                        this.groupItems.Add(key, new List<SettingItem> { spec });
                }
                else
                    this.singleItems.Add(spec);
            }
        }

        /// <summary>
        /// Follows ParentGroup links to the top; for example, C with parent B with parent A returns
        /// A, and a group without a parent returns itself.
        /// </summary>
        private ISettingsGroup ResolveRootGroup(ISettingsGroup group)
        {
            if (group.ParentGroup != null)
                return this.ResolveRootGroup(group.ParentGroup);
            return group;
        }

        public override void Localize()
        {
            base.Localize();
            this.groupViewControllers.ForEach(x => x.Localize());
        }

        /// <summary>
        /// Clear runs first so group controllers are disposed while the browser-bound container
        /// still exists; the merger subscription is removed so a later dispose of that plugin does
        /// not call back here.
        /// </summary>
        public override void Dispose()
        {
            this.Clear();

            this.Window.ClosingNative -= this.Window_ClosingNative;

            this.containerViewController.Dispose();
            this.resetButton.Dispose();

            if (this.footerPanel != null)
            {
                this.footerPanel.Click -= this.ShowTemplateMenu;
                this.footerPanel.Dispose();
            }

            if (this.customizablePlugin != null)
                this.customizablePlugin.BeforeDispose -= this.PluginSettingsMerger_BeforeDispose;

            base.Dispose();
        }

        /// <summary>
        /// Closing is cancelled and a prompt shown instead; the callback closes the window itself
        /// after the user chooses.
        /// </summary>
        private void Window_ClosingNative(NativeCancelEventArgs obj)
        {
            if (this.containerViewController.PendingForApplyingItems.Count > 0)
            {
                this.ShowUnsavedChangesMessage(this.ClosingMessageBox_Callback);
                obj.Cancel = true;
            }
        }

        /// <summary>
        /// Yes applies and No discards the pending edits before the window is closed again; Cancel
        /// leaves the window open with edits intact.
        /// </summary>
        private void ClosingMessageBox_Callback(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.Yes:
                    this.containerViewController.ApplyChangesForManualItems(false);
                    this.Window.Close(PluginClosingContext.Default);
                    return;
                case MessageBoxResult.No:
                    this.containerViewController.CancelChangesForManualItems();
                    this.Window.Close(PluginClosingContext.Default);
                    return;
                case MessageBoxResult.Cancel:
                    return;
            }
        }

        /// <summary>
        /// A sender that is not a group controller is ignored. With pending edits the switch waits
        /// for the prompt, and Cancel keeps the current group.
        /// </summary>
        private void GroupViewController_Click(ViewController sender, EventArgs args)
        {
            if (!(sender is SettingsGroupViewController controller))
                return;

            if (this.containerViewController.PendingForApplyingItems.Count > 0)
            {
                this.ShowUnsavedChangesMessage(result =>
                {
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            this.containerViewController.ApplyChangesForManualItems(false);
                            this.SelectGroup(controller);
                            return;
                        case MessageBoxResult.No:
                            this.containerViewController.CancelChangesForManualItems();
                            this.SelectGroup(controller);
                            return;
                        case MessageBoxResult.Cancel:
                            return;
                    }
                });
                return;
            }
            this.SelectGroup(controller);
        }

        /// <summary>
        /// When the controller asks for auto-collapse, every click toggles its collapsed state,
        /// even if the group was already selected.
        /// </summary>
        private void SelectGroup(SettingsGroupViewController controller)
        {
            this.SelectedGroup = controller;
            if (controller.IsNeedAutoCollapse)
                this.SelectedGroup.Collapsed = !this.SelectedGroup.Collapsed;
        }

        /// <summary>
        /// Passing null leaves the settings list empty.
        /// </summary>
        private void ShowSettings(IList<SettingItem> settings)
        {
            this.containerViewController.OwnerPlugin = this;
            this.containerViewController.Settings = settings;
        }

        /// <summary>
        /// Only item view controllers carry a setting item, so other senders are ignored.
        /// </summary>
        private void ContainerViewController_ValueChanged(ViewController sender)
        {
            if (!(sender is SettingItemViewController itemViewController))
                return;

            this.RestoreSetting(itemViewController.SettingItem);
        }

        /// <summary>
        /// Writes one changed item back by giving the customizable object a one-element list
        /// holding the item rebuilt within its group nesting. The assignment runs under the
        /// ManualChange reason. Assumes customizable is set, which holds once Populate has shown
        /// items from it.
        /// </summary>
        private void RestoreSetting(TradingPlatform.BusinessLayer.SettingItem obj)
        {
            var restoredSetting = obj.RestoreGroupsNesting();
            obj.InvokeActionWithReason(SettingItemValueChangingReason.ManualChange, () => this.customizable.Settings = new List<SettingItem> { restoredSetting });
        }

        private void PendingForApplyingItemsChanged()
        {
            // While edits are pending, the apply panel is shown in place of the settings list, and
            // the footer is hidden. With nothing pending the settings list is shown again. The
            // footer is not shown again from here; the apply and cancel buttons do that.
            if (this.containerViewController.PendingForApplyingItems.Count > 0)
            {
                this.Window.Browser.UpdateHtml(StringTable.SettingsContainerId(), HtmlAction.Hide, StringTable.SettingsListSelector());
                this.Window.Browser.UpdateHtml(StringTable.ApplyPanelId(), HtmlAction.Show, StringTable.ApplyPanelSelector());
                this.ScreenFooterVisibility = false;
            }
            else
            {
                this.Window.Browser.UpdateHtml(StringTable.ApplyPanelId(), HtmlAction.Hide, StringTable.ApplyPanelSelector());
                this.Window.Browser.UpdateHtml(StringTable.SettingsContainerId(), HtmlAction.Show, StringTable.SettingsListSelector());
            }
        }

        /// <summary>
        /// Applying or cancelling leads to PendingForApplyingItemsChanged, which never shows the
        /// footer again, so these handlers show it again through UpdateFooterVisibility.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            this.containerViewController?.ApplyChangesForManualItems(false);
            this.UpdateFooterVisibility();
        }

        private void ResetButton_Click(object sender, EventArgs e)
        {
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.containerViewController?.CancelChangesForManualItems();
            this.UpdateFooterVisibility();
        }

        /// <summary>
        /// The template menu is built only for objects that can save templates. An object that can
        /// only be set as default has that done at once with no menu, and an object that supports
        /// neither does nothing.
        /// </summary>
        private void ShowTemplateMenu()
        {
            if (this.customizable != null)
            {
                ISaveAsTemplate customizable = this.customizable as ISaveAsTemplate;
                ISetAsDefault setAsDefault;
                if (customizable == null)
                {
                    setAsDefault = this.customizable as ISetAsDefault;
                    if (setAsDefault == null)
                        return;
                }
                else
                {
                    var contextMenu = new NativeContextMenu(Array.Empty<NativeMenuItem>())
                    {
                        Items = new List<NativeMenuItem>
                        {
                            new NativeMenuItem
                            {
                                // The menu assumes an object that can save templates can also be
                                // set as default.
                                Text = loc._(StringTable.SetAsDefaultText(), null, StringTable.LocalizationContext()),
                                Action = item => ((ISetAsDefault)customizable).SetAsDefault()
                            },
                            new NativeMenuItem
                            {
                                Text = loc._(StringTable.SaveAsTemplateText(), null, StringTable.LocalizationContext()),
                                Action = item => customizable.SaveAsTemplate()
                            }
                        }
                    };
                    // Each saved template gets a submenu to apply, rename or remove it, and each
                    // item carries its template in Tag.
                    if (customizable.AvailableTemplates.Length != 0)
                    {
                        contextMenu.Items.Add(new NativeMenuSeparator());
                        foreach (var availableTemplate in customizable.AvailableTemplates)
                        {
                            contextMenu.Items.Add(new NativeMenuItem
                            {
                                Text = availableTemplate.Name,
                                Items = new List<NativeMenuItem>
                                {
                                    new NativeMenuItem
                                    {
                                        Text = loc._(StringTable.ApplyTemplateText(), null, StringTable.LocalizationContext()),
                                        Tag = availableTemplate,
                                        Action = item =>
                                        {
                                            // After applying, the screen is rebuilt through the
                                            // window's dispatcher with fresh parameters holding
                                            // only the object and title. The selected group name
                                            // and command from the earlier call are not passed on,
                                            // so the first group is selected.
                                            if (!(item.Tag is IChartObjectTemplate template))
                                                return;

                                            customizable.ApplyTemplate(template);
                                            ((INativeDispatcher)this.Window).Invoke(() => this.Populate(new PluginParameters()
                                                .Add(StringTable.CustomizableParam(), customizable)
                                                .Add(StringTable.CustomTitleParam(), this.CustomTitle)));
                                        }
                                    },
                                    new  NativeMenuItem
                                    {
                                        Text = loc._(StringTable.RenameTemplateText(), null, StringTable.LocalizationContext()),
                                        Tag = availableTemplate,
                                        Action = item =>
                                        {
                                            if (item.Tag is IChartObjectTemplate template)
                                                customizable.RenameTemplate(template);
                                        }
                                    },
                                    new NativeMenuItem
                                    {
                                        Text = loc._(StringTable.RemoveTemplateText(), null, StringTable.LocalizationContext()),
                                        Tag = availableTemplate,
                                        Action = item =>
                                        {
                                            if (item.Tag is IChartObjectTemplate template)
                                                customizable.RemoveTemplate(template);
                                        }
                                    }
                                }
                            });
                        }
                    }
                    this.ShowContextMenu(contextMenu);
                    return;
                }
                setAsDefault.SetAsDefault();
            }
        }

        /// <summary>
        /// The three buttons map to apply (Yes), discard (No) and stay (Cancel) in every callback
        /// passed here.
        /// </summary>
        private void ShowUnsavedChangesMessage(MessageBoxCallback callback)
        {
            var messageBoxParameters = new MessageBoxParameters()
            {
                Message = loc._(StringTable.UnsavedChangesMessage(), null, StringTable.LocalizationContext()),
                Buttons = MessageBoxButton.YesNoCancel,
                Callback = callback
            };
            Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
        }

        /// <summary>
        /// With no customizable object the footer keeps its current state, which Clear has set to
        /// hidden.
        /// </summary>
        private void UpdateFooterVisibility()
        {
            if (this.customizable == null)
                return;

            // The footer is shown only when the object supports setting as default or saving
            // templates, the two actions the footer menu offers.
            this.ScreenFooterVisibility = this.customizable is ISetAsDefault || this.customizable is ISaveAsTemplate;
        }

        /// <summary>
        /// Closes this screen when the plugin whose settings it edits is being disposed, so no
        /// edits are made to a disposed plugin.
        /// </summary>
        private void PluginSettingsMerger_BeforeDispose(Plugin obj)
        {
            this.OnWindowClose();
        }

        /// <summary>
        /// Wraps the two footer buttons and forwards clicks from either as one Click event with no
        /// arguments.
        /// </summary>
        private class FooterPanel
        {
            private ButtonViewController menuButton;
            private ButtonViewController templateButton;
            private IHTMLNativeControl browser;

            public event Action Click;

            public FooterPanel(IHTMLNativeControl browser)
            {
                this.browser = browser;
                this.menuButton = new ButtonViewController(browser, StringTable.FooterMenuButtonId());
                this.templateButton = new ButtonViewController(browser, StringTable.FooterTemplateButtonId());
                this.templateButton.Click += this.TemplateButton_Click;
                this.menuButton.Click += this.MenuButton_Click;
            }

            internal void Initialize()
            {
                this.menuButton.Initialize();
                this.templateButton.Initialize();
            }

            internal void Populate()
            {
                this.menuButton.Populate();
                this.templateButton.Populate();
            }

            /// <summary>
            /// Handlers are removed before disposal so a disposed button cannot raise Click into
            /// the panel.
            /// </summary>
            internal void Dispose()
            {
                if (this.templateButton != null)
                {
                    this.templateButton.Click -= this.TemplateButton_Click;
                    this.templateButton.Dispose();
                }
                if (this.menuButton != null)
                {
                    this.menuButton.Click -= this.MenuButton_Click;
                    this.menuButton.Dispose();
                }
            }

            private void MenuButton_Click(object sender, EventArgs e)
            {
                this.Click?.Invoke();
            }

            private void TemplateButton_Click(object sender, EventArgs e)
            {
                this.Click?.Invoke();
            }
        }
    }
}
