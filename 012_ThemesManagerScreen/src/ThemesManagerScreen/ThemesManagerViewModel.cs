/*
 * View model behind a theme editor screen, starting with a warning shown; proceeding loads the
 * themes from the application theme service and selects the current one, swapping predefined
 * themes for temporary editable copies. Colour edits are pushed to the selected theme at once
 * through UpdateTheme, while a snapshot of the colours taken at selection is kept so IsAnyChanges
 * can compare the two. Apply, discard, save-as-new and delete then commit or roll back those
 * edits, each through the theme service. The isLoading flag keeps the selection handler quiet
 * while LoadThemes fills the state, and Deactivate hands the selection back and shows the warning
 * again.
 */
namespace ThemesManagerScreen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.BusinessLayer.DataBinding.Commands;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    
    partial class ThemesManagerViewModel : BindableEntity
    {
        /// <summary>
        /// While true, Reload does nothing; it is set by the constructor and by Deactivate, and
        /// cleared only by the proceed command once themes are loaded.
        /// </summary>
        [Bindable("warning")]
        bool IsWarningVisible
        {
            get => isWarningVisible;
            set
            {
                SetValue(ref isWarningVisible, value);
            }
        }

        [Bindable("items")]
        ITheme[] AllThemes
        {
            get => allThemes;
            set
            {
                SetValue(ref allThemes, value);
            }
        }

        /// <summary>
        /// The selection handler runs only when SetValue reports a change and no load is in
        /// progress, so LoadThemes can fill the state without the handler also pushing the
        /// selection back to the theme service.
        /// </summary>
        [Bindable("selectedItem")]
        ITheme SelectedTheme
        {
            get => selectedTheme;
            set
            {
                if (!SetValue(ref selectedTheme, value) || isLoading)
                    return;

                OnSelectedThemeChanged();
            }
        }

        /// <summary>
        /// A name that differs from the selected theme's name counts as an unsaved change on its
        /// own, so each edit re-evaluates IsAnyChanges.
        /// </summary>
        [Bindable("name")]
        string ThemeName
        {
            get => themeName;
            set
            {
                if (!SetValue(ref themeName, value))
                    return;

                UpdateIsAnyChanges();
            }
        }

        [Bindable("settings")]
        IList<SettingItem> ColorsSettings
        {
            get => colorsSettings;
            set
            {
                SetValue(ref colorsSettings, value);
            }
        }

        /// <summary>
        /// A change of this flag chains into UpdateIsApplyChangesAllowed, so apply availability
        /// follows it.
        /// </summary>
        [Bindable("isAnyChanges")]
        public bool IsAnyChanges
        {
            get => isAnyChanges;
            private set
            {
                if (!SetValue(ref isAnyChanges, value))
                    return;

                UpdateIsApplyChangesAllowed();
            }
        }

        [Bindable("isDeleteAllowed")]
        bool IsDeleteAllowed
        {
            get => isDeleteAllowed;
            set
            {
                SetValue(ref isDeleteAllowed, value);
            }
        }

        [Bindable("isApplyChangesAllowed")]
        bool IsApplyChangesAllowed
        {
            get => isApplyChangesAllowed;
            set
            {
                SetValue(ref isApplyChangesAllowed, value);
            }
        }

        [Bindable("proceedCommand")]
        ICommand ProceedCommand => proceedCommand;

        [Bindable("closeCommand")]
        ICommand CloseCommand => closeCommand;

        [Bindable("changedCommand")]
        ICommand ColorChangedCommand => colorChangedCommand;

        [Bindable("deleteCommand")]
        ICommand DeleteCommand => deleteCommand;

        [Bindable("saveCommand")]
        ICommand SaveAsNewCommand => saveAsNewCommand;

        [Bindable("applyCommand")]
        ICommand ApplyCommand => applyCommand;

        [Bindable("discardCommand")]
        ICommand DiscardCommand => discardCommand;

        /// <summary>
        /// Snapshot of the colours taken when a theme is selected or applied; ColorsContainer is
        /// compared against it to detect edits, and discard and save-as-new write it back to the
        /// theme.
        /// </summary>
        IThemeColorsContainer OriginalColorsContainer
        {
            get => originalColorsContainer;
            set
            {
                originalColorsContainer = value;
                UpdateIsAnyChanges();
            }
        }

        /// <summary>
        /// Working colours; assigning also republishes the container's Settings to the bound list,
        /// so the value must not be null.
        /// </summary>
        IThemeColorsContainer ColorsContainer
        {
            get => colorsContainer;
            set
            {
                colorsContainer = value;
                ColorsSettings = colorsContainer.Settings;
                UpdateIsAnyChanges();
            }
        }

        readonly ICommand proceedCommand;
        readonly ICommand closeCommand;
        readonly ICommand colorChangedCommand;
        readonly ICommand deleteCommand;
        readonly ICommand saveAsNewCommand;
        readonly ICommand applyCommand;
        readonly ICommand discardCommand;

        bool isWarningVisible;

        ITheme[] allThemes;

        ITheme selectedTheme;

        string themeName;

        IList<SettingItem> colorsSettings;

        /// <summary>
        /// True only inside LoadThemes; read by the SelectedTheme setter.
        /// </summary>
        bool isLoading;

        bool isAnyChanges;

        bool isDeleteAllowed;

        bool isApplyChangesAllowed;

        IThemeColorsContainer originalColorsContainer;

        IThemeColorsContainer colorsContainer;

        /// <summary>
        /// The close command runs the given action directly; the add and delete handlers subscribed
        /// here ignore events until AllThemes has first been loaded.
        /// </summary>
        public ThemesManagerViewModel(Action<object> closeAction)
        {
            proceedCommand = new BindingCommand(OnProceed);
            closeCommand = new BindingCommand(closeAction);
            colorChangedCommand = new BindingCommand(OnColorChanged);
            deleteCommand = new BindingCommand(OnDelete);
            saveAsNewCommand = new BindingCommand(OnSaveAsNew);
            applyCommand = new BindingCommand(OnApply);
            discardCommand = new BindingCommand(OnDiscard);

            Application.Instance.Themes.ThemeAdded += OnThemeAdded;
            Application.Instance.Themes.ThemeDeleted += OnThemeDeleted;

            IsWarningVisible = true;
        }

        /// <summary>
        /// Themes are loaded here only after the user has proceeded past the warning since
        /// construction or the last Deactivate.
        /// </summary>
        public void Reload()
        {
            if (IsWarningVisible)
                return;

            LoadThemes();
        }

        void LoadThemes()
        {
            try
            {
                // The finally block resets this flag even if one of the calls below throws.
                isLoading = true;

                AllThemes = Application.Instance.Themes.AvailableThemes.ToArray();

                // A predefined current theme is replaced by a temporary copy so that edits never
                // reach it.
                SelectedTheme = ToEditableTheme(Application.Instance.Themes.SelectedTheme);
                ThemeName = SelectedTheme.Name;
                // GetColorsContainer is called once for each container, so the snapshot and the
                // working colours are not one shared reference.
                OriginalColorsContainer = SelectedTheme.GetColorsContainer();
                ColorsContainer = SelectedTheme.GetColorsContainer();

                // An Example-type theme is made the application's selected theme as well.
                if (SelectedTheme?.Type == ThemeType.Example)
                    Application.Instance.Themes.SelectedTheme = SelectedTheme;

                UpdateIsDeleteAllowed();
            }
            finally
            {
                isLoading = false;
            }
        }

        /// <summary>
        /// Errors are only logged; the finally block always clears the selection, whose handler
        /// returns at once on null, and shows the warning, so Reload stays idle until the user
        /// proceeds again.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (SelectedTheme?.Type == ThemeType.Example)
                    Application.Instance.Themes.SelectedTheme = Application.Instance.Themes.AvailableThemes.FirstOrDefault(HasSelectedThemeName);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                SelectedTheme = null;
                IsWarningVisible = true;
            }
        }

        void OnProceed(object parameter)
        {
            LoadThemes();
            IsWarningVisible = false;
        }

        void OnColorChanged(object parameter)
        {
            // Only a SettingItemViewController carrying a SettingItem is handled; any other
            // parameter, null included, is ignored.
            if (!(parameter as SettingItemViewController is SettingItemViewController { SettingItem: SettingItem settingItem }))
                return;

            // Only the changed item is sent, and the theme is updated immediately rather than on
            // Apply; the snapshot is left as it was, which is what discard and save-as-new restore
            // from.
            ColorsContainer.Settings = new List<SettingItem>() { settingItem };

            Application.Instance.Themes.UpdateTheme(SelectedTheme,
                new ThemeParameters()
                {
                    ColorsContainer = ColorsContainer,
                });

            UpdateIsAnyChanges();
        }

        void OnDelete(object parameter)
        {
            // Only User themes can be deleted; the deletion itself waits for confirmation in
            // OnDeleteConfirmed.
            if (SelectedTheme?.Type != ThemeType.User)
                return;

            Application.Instance.Notifications.ShowConfirmation($"{loc._("Delete", default, LocalizationGroup)} {SelectedTheme.Name}?", OnDeleteConfirmed);
        }

        void OnSaveAsNew(object parameter)
        {
            // Opens the rename plugin, marked with this instance's hash code, with the name
            // prefilled, e.g. "Dark" becomes "Dark copy (New)" with the localized word; the plugin
            // passes the chosen name to OnSaveAsNewConfirmed.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = RenamePluginName,
                Marker = GetHashCode().ToString(),
                Parameters = new PluginParameters(RenameItemParameter,
                        new ThemeNameInput()
                        {
                            Name = $"{SelectedTheme?.Name} copy ({loc._("New", default, LocalizationGroup)})",
                        })
                    .Add(RenameTitleParameter, loc._("Save As", default, LocalizationGroup))
                    .Add(RenameButtonParameter, loc._("OK", default, LocalizationGroup))
                    .Add(RenameCallbackParameter, new Action<IRenamable>(OnSaveAsNewConfirmed))
            });
        }

        void OnApply(object parameter)
        {
            // Only User themes are applied. Colours already reached the theme through
            // OnColorChanged, so applying only renames when needed and then re-snapshots both
            // containers.
            if (SelectedTheme?.Type != ThemeType.User)
                return;

            if (ThemeName != SelectedTheme.Name)
            {
                Application.Instance.Themes.UpdateTheme(SelectedTheme,
                    new ThemeParameters()
                    {
                        Name = ThemeName,
                    });

                // The list is rebuilt so the combo shows the new name, and ThemeName is reread
                // from the theme so it matches what UpdateTheme stored.
                UpdateAllThemes();
                ThemeName = SelectedTheme.Name;
            }

            OriginalColorsContainer = SelectedTheme.GetColorsContainer();
            ColorsContainer = SelectedTheme.GetColorsContainer();
        }

        void OnDiscard(object parameter)
        {
            // The confirmation is shown only when there is something to discard.
            if (!IsAnyChanges)
                return;

            Application.Instance.Notifications.ShowConfirmation(loc._("Discard?", default, LocalizationGroup), OnDiscardConfirmed);
        }

        /// <summary>
        /// Reassigning SelectedTheme below re-enters the setter; for a predefined pick the nested
        /// call handles the temporary copy, and once ToEditableTheme returns the same theme
        /// SetValue reports no change and the nesting stops.
        /// </summary>
        void OnSelectedThemeChanged()
        {
            if (SelectedTheme == null)
                return;

            SelectedTheme = ToEditableTheme(SelectedTheme);
            Application.Instance.Themes.SelectedTheme = SelectedTheme;
            ThemeName = SelectedTheme.Name;
            OriginalColorsContainer = SelectedTheme.GetColorsContainer();
            ColorsContainer = SelectedTheme.GetColorsContainer();

            UpdateIsDeleteAllowed();
            UpdateIsApplyChangesAllowed();
        }

        void OnThemeAdded(object sender, ThemesEventArgs e)
        {
            // Both handlers ignore events until the first load, and rebuild the whole list from
            // AvailableThemes instead of adding or removing the event's theme.
            if (AllThemes == null || e.Theme == null)
                return;

            UpdateAllThemes();
        }

        void OnThemeDeleted(object sender, ThemesEventArgs e)
        {
            if (AllThemes == null || e.Theme == null)
                return;

            UpdateAllThemes();
        }

        ITheme ToEditableTheme(ITheme theme)
        {
            // Predefined themes are swapped for a temporary theme built from their parameters;
            // every other type is returned as it is, and a null theme throws since Type is read
            // directly.
            return theme.Type != ThemeType.Predefined
                ? theme
                : Application.Instance.Themes.GetTemporaryTheme(new ThemeParameters(theme));
        }

        void UpdateAllThemes()
        {
            AllThemes = Application.Instance.Themes.AvailableThemes.ToArray();
        }

        void UpdateIsAnyChanges()
        {
            // With no selection, any non-null ThemeName counts as a change, since the selected
            // name is then null.
            IsAnyChanges = !object.Equals(OriginalColorsContainer, ColorsContainer) || ThemeName != SelectedTheme?.Name;
        }

        void UpdateIsDeleteAllowed()
        {
            IsDeleteAllowed = SelectedTheme?.Type == ThemeType.User;
        }

        void UpdateIsApplyChangesAllowed()
        {
            // Apply is offered only for User themes with pending changes.
            IsApplyChangesAllowed = IsAnyChanges && SelectedTheme?.Type == ThemeType.User;
        }

        bool HasSelectedThemeName(ITheme theme)
        {
            // Used by Deactivate before the selection is cleared, so SelectedTheme is still set
            // here.
            return theme.Name == SelectedTheme.Name;
        }

        void OnDeleteConfirmed(MessageBoxResult result)
        {
            // Any result other than No deletes; the selection then follows the theme service's new
            // selected theme, made editable, and the setter pushes it back to the service.
            if (result == MessageBoxResult.No)
                return;

            Application.Instance.Themes.DeleteTheme(SelectedTheme);
            SelectedTheme = ToEditableTheme(Application.Instance.Themes.SelectedTheme);
        }

        void OnSaveAsNewConfirmed(IRenamable renamable)
        {
            ITheme previousTheme = null;
            IThemeColorsContainer previousColorsContainer = null;

            // Only a User theme is restored afterwards, since only it kept the colour edits that
            // OnColorChanged pushed to it.
            if (SelectedTheme?.Type == ThemeType.User)
            {
                previousTheme = SelectedTheme;
                previousColorsContainer = OriginalColorsContainer;
            }

            // The new theme takes the working colours and the Urls of the old selection, read in
            // the initializer before the assignment, and becoming the selection runs
            // OnSelectedThemeChanged.
            SelectedTheme = Application.Instance.Themes.AddTheme(new ThemeParameters()
            {
                Name = renamable.Name,
                ColorsContainer = ColorsContainer,
                Urls = SelectedTheme.Urls,
            });

            // The previous User theme gets back its name, its pre-edit snapshot and its Urls, so
            // the edits live on only in the copy.
            if (previousTheme != null && previousColorsContainer != null)
            {
                Application.Instance.Themes.UpdateTheme(previousTheme,
                    new ThemeParameters()
                    {
                        Name = previousTheme.Name,
                        ColorsContainer = previousColorsContainer,
                        Urls = previousTheme.Urls,
                    });
            }
        }

        void OnDiscardConfirmed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.No)
                return;

            // The original colours are pushed back to the theme only if they differ, and the
            // working container is then reloaded from the theme; the name is reset in either case.
            if (SelectedTheme is not null)
            {
                if (!object.Equals(OriginalColorsContainer, ColorsContainer))
                {
                    Application.Instance.Themes.UpdateTheme(SelectedTheme,
                        new ThemeParameters()
                        {
                            ColorsContainer = OriginalColorsContainer,
                        });
                    ColorsContainer = SelectedTheme.GetColorsContainer();
                }

                ThemeName = SelectedTheme.Name;
            }
        }

        /// <summary>
        /// Passed to the rename plugin as the item to rename; IsNameAllowed refuses any name
        /// already used by an available theme, compared with a case-sensitive ==, and fills error
        /// with a localized message joined by NameExistsSeparator.
        /// </summary>
        class ThemeNameInput : IRenamable
        {
            public string Name { get; set; }

            public bool IsNameAllowed(string name, ref string error)
            {
                if (Application.Instance.Themes.AvailableThemes.Any(theme => theme.Name == name))
                {
                    error = $"{loc._("Name", default, LocalizationGroup)} {name}{NameExistsSeparator}{loc._("It already exists in another theme.", default, LocalizationGroup)}";
                    return false;
                }

                return true;
            }
        }
    }
}
