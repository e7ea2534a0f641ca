using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using ThemesManager = global::ThemesManagerScreen.ThemesManagerScreen;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The themes manager (012) opened from its GetInfo() in a stand-in window. Its page binds the view model through
    /// hidden strings (which give their own names here), so the test presses the view model's commands, as its buttons
    /// would. Only InfoColor is edited: other tests read the selected theme's other colours.
    /// </summary>
    public class ThemesManagerTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static object ViewModel(NativeWindow window) => typeof(ThemesManager).GetField("viewModel", Members).GetValue(window.Plugin);

        private static object Get(object viewModel, string property) => viewModel.GetType().GetProperty(property, Members).GetValue(viewModel);

        private static void Press(object viewModel, string command, object parameter = null) => ((ICommand)Get(viewModel, command)).Execute(parameter);

        private static void Answer(MessageBoxResult result) =>
            Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), result);

        /// <summary>Changes the InfoColor of the colours shown, as the user's colour picker does.</summary>
        private static void EditInfoColor(NativeWindow window, object viewModel, Color color)
        {
            var item = ((IList<SettingItem>)Get(viewModel, "ColorsSettings")).Single(s => s.Name == "InfoColor");
            item.Value = color;
            Press(viewModel, "ColorChangedCommand", new SettingItemViewController(window.Browser, item));
        }

        [Fact]
        public void EditingAShippedThemeSavesItAsTheUsersOwnAndDeletesIt()
        {
            var window = Open<ThemesManager>();
            var viewModel = ViewModel(window);
            Assert.True((bool)Get(viewModel, "IsWarningVisible"));

            // Proceed: the shipped theme is edited as a temporary copy, which the platform shows meanwhile.
            Press(viewModel, "ProceedCommand");
            Assert.False((bool)Get(viewModel, "IsWarningVisible"));
            var copy = (ITheme)Get(viewModel, "SelectedTheme");
            Assert.Equal(ThemeType.Example, copy.Type);
            Assert.Same(copy, Application.Instance.Themes.SelectedTheme);
            Assert.False((bool)Get(viewModel, "IsDeleteAllowed"));

            EditInfoColor(window, viewModel, Color.Orchid);
            Assert.Equal(Color.Orchid.ToArgb(), Application.Instance.Themes.SelectedTheme.InfoColor.ToArgb());
            Assert.True((bool)Get(viewModel, "IsAnyChanges"));
            Assert.NotEqual(Color.Orchid.ToArgb(), Theme.Dark.InfoColor.ToArgb());

            // Save as new asks the platform for the rename plug-in; the name it returns makes the user's theme.
            ApplicationCommandOpenPlugin rename = null;
            Action<ApplicationCommand> sent = c => rename = c as ApplicationCommandOpenPlugin ?? rename;
            Application.Instance.CommandSent += sent;
            try
            {
                Press(viewModel, "SaveAsNewCommand");
            }
            finally
            {
                Application.Instance.CommandSent -= sent;
            }
            var input = rename.Parameters.Values.OfType<IRenamable>().Single();
            string error = null;
            Assert.False(input.IsNameAllowed(Theme.Dark.Name, ref error));
            input.Name = "Mine " + Guid.NewGuid().ToString("N");
            rename.Parameters.Values.OfType<Action<IRenamable>>().Single()(input);

            var mine = Application.Instance.Themes.AvailableThemes.Single(t => t.Name == input.Name);
            Assert.Equal(ThemeType.User, mine.Type);
            Assert.Equal(Color.Orchid.ToArgb(), mine.InfoColor.ToArgb());
            Assert.Same(mine, Application.Instance.Themes.SelectedTheme);
            Assert.True((bool)Get(viewModel, "IsDeleteAllowed"));
            Assert.Contains(((IEnumerable<ITheme>)Get(viewModel, "AllThemes")), t => t == mine);

            // Delete asks first; Yes deletes it and the platform's theme is edited again.
            Press(viewModel, "DeleteCommand");
            Answer(MessageBoxResult.Yes);
            Assert.DoesNotContain(Application.Instance.Themes.AvailableThemes, t => t == mine);
            Assert.Equal(Theme.Dark.Name, ((ITheme)Get(viewModel, "SelectedTheme")).Name);

            // Nothing left unsaved: closing doesn't ask, and the platform's own theme is selected again.
            ((INativeWindow)window).Close(PluginClosingContext.ClosedByUser);
            SyteNoFixture.WaitFor(() => window.IsClosed);
            Assert.Same(Theme.Dark, Application.Instance.Themes.SelectedTheme);
        }

        [Fact]
        public void ClosingWithUnsavedChangesAsksAndOnlyYesDropsThem()
        {
            var window = Open<ThemesManager>();
            var viewModel = ViewModel(window);
            Press(viewModel, "ProceedCommand");
            var copy = (ITheme)Get(viewModel, "SelectedTheme");
            EditInfoColor(window, viewModel, Color.Olive);

            // Closing asks; No keeps the window and the edits.
            ((INativeWindow)window).Close(PluginClosingContext.ClosedByUser);
            Assert.False(window.IsClosed);
            Answer(MessageBoxResult.No);
            Assert.False(window.IsClosed);
            Assert.Same(copy, Application.Instance.Themes.SelectedTheme);

            // Discard asks too, and puts the colours back.
            Press(viewModel, "DiscardCommand");
            Answer(MessageBoxResult.Yes);
            Assert.Equal(Theme.Dark.InfoColor.ToArgb(), copy.InfoColor.ToArgb());
            Assert.False((bool)Get(viewModel, "IsAnyChanges"));

            // Yes drops the edits: the platform's own theme is selected again and the window hides.
            EditInfoColor(window, viewModel, Color.Olive);
            ((INativeWindow)window).Close(PluginClosingContext.ClosedByUser);
            Answer(MessageBoxResult.Yes);
            SyteNoFixture.WaitFor(() => window.IsClosed);
            Assert.Same(Theme.Dark, Application.Instance.Themes.SelectedTheme);
            Assert.True((bool)Get(viewModel, "IsWarningVisible"));
        }
    }
}
