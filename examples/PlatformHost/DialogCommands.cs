using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.OTP;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for dialogs: opens a dialog plug-in as its caller would (with the parameters and callbacks
    /// that the caller passes), then plays the user's part (clicks, typed text, keys) and prints what the callbacks
    /// receive and what the window shows. The dialogs name their parameter keys and element ids with their own string
    /// getters, so "@Getter" stands for what the module's getter of that name returns.
    /// </summary>
    public static class DialogCommands
    {
        public const string Usage = "dialog <plug-in> [@Key=value ...] [click=@Id] [input=@Id:text] [event=@Id:@Event[:arg]] [key=[Shift+|Alt+|Ctrl+]KEY] [bind=HOTKEY:KEYS] [wait=SECONDS] [select=|expand=|rightclick=TEXT|[CONTROL:]X,Y] [menu=ITEM] [choose=ITEM|SYMBOL] [answer=Yes|No...] [window=PLUG-IN] [reopen=1] [press=|move=|release=[CONTROL:]X,Y] [edit=TEXT] ...   open a dialog as its caller does and act as the user (\\: is a ':' inside an id)";

        /// <summary>
        /// dialog &lt;name&gt; then, in order: parameters (key=value, where the value is text, int:N, bool:B, list:a,b,
        /// action, action&lt;Type[,Type...]&gt;, renamable:Name, items:key=value;..., otp, textsetting:Name=Value, intsetting:Name=N, selectorsetting:Name=item,...,
        /// settingsof:PLUGIN, exportof:PLUGIN, tools:KEY, datepicker:Format[:Name=Period,...], filtermenu:value,..., numberfilter:Column, datefilter:Column, date:DATE, datetext:FORMAT:DATE,
        /// page:field=value|today;... (an event's object), symbols:NAME,..., timezones:ID,..., workspaces:NAME,..., operands:Type=Title,...; a message box's box.Property=value), general settings (setting=key:value), the file that the platform's file dialogs give (file=PATH), the versions that its update server offers (versions=V,...),
        /// licences=connect, and user actions (click=id, input=id:text, event=id:event[:arg], key=NativeKey with modifiers, wait=seconds of the UI loop, select/expand/rightclick=a row's or node's text, menu=text of an item of the context menu shown, choose=a drop-down's item, press/move/release=X,Y of a control, name=the name dialog's answer from there on).
        /// </summary>
        public static int Dialog(ModuleRegistry registry, string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var type = PresentationCommands.FindPlugin(registry, args[0]);
            if (type == null)
            {
                Console.Error.WriteLine($"dialog: no plug-in named '{args[0]}' is registered");
                return 1;
            }

            // The plug-ins that a dialog opens by name (pickers, the panel whose settings it edits) are registered as the platform has them.
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            // A message box is opened with its MessageBoxParameters (box.Property=value).
            var parameters = args.Any(a => a.StartsWith("box.")) ? new MessageBoxParameters { Callback = result => Console.WriteLine($"callback({result})") } : new PluginParameters();
            var actions = new List<(string Name, string Value)>();
            var given = new List<(string Key, string Value)>();
            Application.Instance.CommandSent += command => Console.WriteLine($"command: {command.GetType().Name}{(command is ApplicationCommandPlaySound s ? " " + s.SoundName : command is ApplicationCommandOpenPlugin o ? " " + o.Name : command is ApplicationCommandSetWorkspace w ? " " + w.WorkspaceId
                : command is ApplicationCommandExport e ? $" {e.ExporterName} {e.exporterParams.FilePath}: {e.exporterParams.exporterData.Columns.Count} columns, {e.exporterParams.exporterData.Rows.Count} rows" : string.Empty)}");
            foreach (string arg in args.Skip(1))
            {
                int i = arg.IndexOf('=');
                if (i <= 0)
                    throw new ArgumentException($"'{arg}' is not key=value");
                string key = arg.Substring(0, i), value = arg.Substring(i + 1);
                if (PresentationCommands.IsUserAction(arg) || key is "window" or "reopen" or "name")
                    actions.Add((key, value));
                else if (key.StartsWith("box."))
                    SetBoxProperty((MessageBoxParameters)parameters, key.Substring(4), value);
                else if (key == "setting")
                    Application.Instance.Settings.SetSettingValue(Resolve(type, value.Split(':')[0]), Value(type, value.Substring(value.IndexOf(':') + 1), Console.Out));
                else if (key == "file")
                    (Application.Instance.OpenFileDialog, Application.Instance.SaveFileDialog) = ((name, filter, folder) => value, (name, filter) => value);
                else if (key == "versions")
                    // the versions that the update server offers for an update to a chosen one
                    Application.Instance.UpdatesManager.AvailableVersionsForSpecificUpdate.AddRange(value.Split(',').Select(Version.Parse));
                else if (key == "licences" && value == "connect")
                    Core.Instance.Licences.ConnectToAuthServer();
                else
                    given.Add((key, value));
            }
            // the parameters that the caller hands the dialog, made each time it opens it
            void Give()
            {
                foreach (var (key, value) in given)
                    parameters[Resolve(type, key)] = Value(type, value, Console.Out);
            }
            Give();

            var timeZone = Core.Instance.TimeUtils.SelectedTimeZone;
            var window = NativeWindow.Open(type, parameters);
            // The platform exits by closing its windows in the application's context.
            Application.Instance.CommandSent += command => { if (command is ApplicationCommandExitApplication) window.Close(PluginClosingContext.Application); };
            var acting = window;
            foreach (var (name, value) in actions)
            {
                window.Pump();
                // reopen=1: the caller opens the dialog again, its parameters made again (what the module keeps shows; a
                // settingsof: plug-in is a new one, with its type's defaults)
                if (name == "reopen")
                {
                    Give();
                    acting = window = NativeWindow.Open(type, parameters);
                }
                // window=NAME: the user turns to a window that the platform opened for the dialog (by its plug-in's GetInfo
                // name or type), or back to the dialog's own
                else if (name == "window")
                    acting = value == args[0] ? window : OpenedWindow(value);
                // name=TEXT: what the user answers the platform's name dialog from here on
                else if (name == "name")
                    Application.Instance.NameDialog = proposed => value;
                else
                    Act(acting, acting.Plugin.GetType(), name, value);
            }
            window.Pump();
            window.Describe(Console.Out);
            foreach (var (message, title) in Application.Instance.Notifications.Errors)
                Console.WriteLine($"error notification: {message}{(title != null ? " (" + title + ")" : string.Empty)}");
            if (Core.Instance.TimeUtils.SelectedTimeZone != timeZone)
                Console.WriteLine("terminal time zone: " + Core.Instance.TimeUtils.SelectedTimeZone);
            if (window.ClipboardManager.Text != null)
                Console.WriteLine("clipboard: " + window.ClipboardManager.Text);
            // the update that the update server was asked for (the module asks it from a worker thread)
            if (args.Any(a => a.StartsWith("versions=")) && System.Threading.SpinWait.SpinUntil(() => Application.Instance.UpdatesManager.CurrentUpdateProcessVersion != null, 1000))
                Console.WriteLine("update asked: " + Application.Instance.UpdatesManager.CurrentUpdateProcessVersion);
            return 0;
        }

        private static void SetBoxProperty(MessageBoxParameters box, string name, string value)
        {
            var property = typeof(MessageBoxParameters).GetProperty(name) ?? throw new ArgumentException($"A message box has no {name}");
            var type = property.PropertyType;
            property.SetValue(box, type.IsEnum ? Enum.Parse(type, value, true) : type == typeof(bool) ? bool.Parse(value) : type == typeof(List<string>) ? value.Split(',').ToList() : value);
        }

        private static bool buttonHeld;

        /// <summary>One user action on the dialog's window. An id ends at its first ':' (a ':' written "\:" is part of it).</summary>
        public static void Act(NativeWindow window, Type pluginType, string action, string value)
        {
            int end = value.IndexOf(':');
            while (end > 0 && value[end - 1] == '\\')
                end = value.IndexOf(':', end + 1);
            string id = (end < 0 ? value : value.Substring(0, end)).Replace("\\:", ":"), rest = end < 0 ? null : value.Substring(end + 1);
            switch (action)
            {
                case "click":
                    // an element of the page (or its button with that text or tooltip), else an item of a native toolbar (or tab
                    // strip) with that text (or tooltip)
                    string clicked = Resolve(pluginType, id);
                    if (!window.Browser.RaiseEvent(clicked, "click") && !window.Browser.RaiseEvent(window.Browser.ViewControllers
                        .OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController>().FirstOrDefault(b => b.Text == clicked || b.Tooltip == clicked)?.ElementId ?? string.Empty, "click"))
                        window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>()
                            .SelectMany(t => t.Items).FirstOrDefault(i => i.Text == clicked || i.Tooltip == clicked)?.Click();
                    break;
                case "input":
                    window.Browser.RaiseEvent(Resolve(pluginType, id) + "_value", "input", rest ?? string.Empty);
                    window.Browser.RaiseEvent(Resolve(pluginType, id) + "_value", "change", rest ?? string.Empty);
                    break;
                case "event":
                    string[] parts = rest.Split(':', 2);
                    window.Browser.RaiseEvent(Resolve(pluginType, id), Resolve(pluginType, parts[0]), parts.Length > 1 ? Value(pluginType, parts[1], Console.Out) : null);
                    break;
                case "wait":
                    window.Run(TimeSpan.FromSeconds(double.Parse(value, CultureInfo.InvariantCulture)));
                    break;
                case "key":
                    PressKeys(window, pluginType, value);
                    break;
                case "bind":
                    // HOTKEY:KEYS: the user binds the plug-in's hotkey (by its type's name or its id) to keys in the platform's hotkey settings
                    var bound = Hotkeys(pluginType)?.FirstOrDefault(h => h.GetType().Name == id || h.Information?.Id == Resolve(pluginType, id)) ?? throw new ArgumentException($"{pluginType.Name} has no hotkey {id}");
                    var information = bound.Information ?? throw new ArgumentException($"{pluginType.Name}'s hotkey {id} is made without information (its id and keys): no key can be bound to it");
                    (information.Key, information.Modifiers) = Keys(rest);
                    break;
                case "drop":
                    // a symbol dragged from another panel onto the window: what the platform hands is an object naming it
                    window.Plugin.OnDragDrop(new NativeDragEventArgs(new object[] { new DraggedSymbol { CurrentSymbol = PresentationCommands.FindSymbol(value) } }));
                    break;
                case "rightclick" when value == "header":
                    // the window's header right-clicked: its plug-in's menu, begun by its services' (the link colours)
                    window.RightClickHeader();
                    break;
                case "select":
                case "expand":
                case "rightclick":
                    // a table row (by a cell's text) or a tree node (by its text) shown in the window, or [CONTROL:]X,Y: clicked
                    // (select), its collapser clicked (expand), or right-clicked (the code's context menu shows: menu= picks)
                    PointAt(window, action, rest == null ? null : id, Resolve(pluginType, rest ?? id));
                    break;
                case "choose":
                    // an item (by its text) of the window's drop-down that holds it, picked as the user picks it
                    var text = Resolve(pluginType, value);
                    var toolbarItems = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).ToList();
                    // the symbol lookup that a toolbar's symbol item shows: the symbol of that name picked in it
                    if (toolbarItems.OfType<ToolBarRendererSymbolItem>().FirstOrDefault(i => i.LookupShown) is { } lookup)
                    {
                        lookup.CurrentSymbol = PresentationCommands.FindSymbol(text);
                        break;
                    }
                    var combo = toolbarItems.OfType<ToolbarRendererComboBoxItem>()
                        .FirstOrDefault(c => c.Items.Any(i => i.Text == text)) ?? throw new ArgumentException($"No drop-down of the window has an item '{text}'");
                    combo.SelectedItem = combo.Items.First(i => i.Text == text);
                    break;
                case "press":
                case "move":
                case "release":
                    // the left mouse button at [CONTROL:]X,Y of the window's control of that id (else its first that is no toolbar)
                    var (control, point) = (Control(window, rest == null ? null : id), ParsePoint(rest ?? id));
                    // a toolbar places its items where it draws them: it is drawn (as it shows) before the user points at it
                    if (control.Renderer is ToolBarRenderer)
                        control.GetImage();
                    // a move between a press and its release drags with the button held
                    var args = new NativeMouseEventArgs(action == "move" && !buttonHeld ? NativeMouseButtons.None : NativeMouseButtons.Left, action == "move" ? 0 : 1, point.X, point.Y, 0);
                    buttonHeld = action == "press" || action == "move" && buttonHeld;
                    (action == "press" ? control.RaiseMouseDown : action == "move" ? control.RaiseMouseMove : (Action<NativeMouseEventArgs>)control.RaiseMouseUp)(args);
                    break;
                case "edit":
                    // the text that the user types into the table cell's editor that a click opened, and confirms
                    var edited = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Table.Table>()
                        .FirstOrDefault(t => t.EditingCell != null) ?? throw new ArgumentException("No table cell's editor is open");
                    edited.EditCell(edited.EditingRow, edited.EditingRow.Cells.IndexOf(edited.EditingCell), value);
                    break;
                case "answer":
                    // the message boxes open (a confirmation, an agreement) answered so by the user: Yes, No, Cancel...
                    foreach (var box in Application.Instance.Notifications.MessageBoxes)
                        Application.Instance.Notifications.Answer(box, Enum.Parse<MessageBoxResult>(value, true));
                    break;
                case "menu":
                    // an item (by its text) of the context menu that the window shows, else of the one the platform shows, else
                    // the platform's export menu of the plug-in (ExportDataItem)
                    // (or the first whose text starts so, where the rest of its text is hidden strings)
                    var shownItems = new[] { window.ContextMenu, Application.Instance.ContextMenu, new NativeContextMenu(new[] { window.Plugin?.ExportMenu }.Where(i => i != null).ToArray()) }
                        .Where(m => m != null).SelectMany(m => Items(m.Items)).ToList();
                    var item = shownItems.FirstOrDefault(i => i.Text == Resolve(pluginType, value)) ?? shownItems.FirstOrDefault(i => i.Text?.StartsWith(Resolve(pluginType, value)) == true);
                    if (item?.Enabled == false)
                        Console.WriteLine($"menu: {item.Text} is disabled");
                    else
                        item?.Click();
                    break;
            }
        }

        /// <summary>The window's rendering control of that id, else its first shown one that draws no plain toolbar.</summary>
        private static RenderingNativeControl Control(NativeWindow window, string id) =>
            window.RenderingControls.FirstOrDefault(c => id == null ? c.Visible && c.Renderer?.GetType() != typeof(ToolBarRenderer) : c.Id == id) ?? throw new ArgumentException($"The window has no control '{id}'");

        internal static System.Drawing.Point ParsePoint(string text)
        {
            string[] xy = text.Split(',');
            if (xy.Length != 2)
                throw new ArgumentException($"'{text}' is no point X,Y");
            return new System.Drawing.Point(int.Parse(xy[0], CultureInfo.InvariantCulture), int.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        /// <summary>The user points at a shown table row or tree node of that text, or at X,Y of a control, and clicks it
        /// (select), clicks its collapser (expand) or right-clicks it. A tree is laid out on a control tall enough for all
        /// its nodes while it is pointed at. A row or node that the window is still filling (a tree that its posted work
        /// rebuilds) is waited for.</summary>
        private static void PointAt(NativeWindow window, string action, string controlId, string target)
        {
            RenderingNativeControl control = null;
            var point = System.Drawing.Point.Empty;
            var size = System.Drawing.Size.Empty;
            if (System.Text.RegularExpressions.Regex.IsMatch(target, @"^\d+,\d+$"))
                (control, point) = (Control(window, controlId), ParsePoint(target));
            System.Threading.SpinWait.SpinUntil(() =>
            {
                window.Pump();
                foreach (var shown in control == null ? window.RenderingControls : Enumerable.Empty<RenderingNativeControl>())
                {
                    if (shown.Renderer is TradingPlatform.PresentationLayer.Renderers.Table.Table table
                        && table.RowsArray.ToArray().FirstOrDefault(r => r.Visible && r.Cells.Any(c => c.FormattedValue == target)) is { } row)
                        (control, point) = (shown, table.PointOf(row));
                    else if (shown.Renderer is TradingPlatform.PresentationLayer.Renderers.GDI.Tree.Tree tree && !tree.SuspendDrawing && Shown(tree.Nodes).FirstOrDefault(n => n.Text == target) is { } node)
                    {
                        (control, size) = (shown, shown.Size);
                        shown.Size = new System.Drawing.Size(size.Width, 5000);
                        shown.GetImage();
                        var rectangle = action == "expand" ? node.CollapserRectangle : node.TextRectangle;
                        point = new System.Drawing.Point(rectangle.X + 2, rectangle.Y + rectangle.Height / 2);
                    }
                    else
                        continue;
                    break;
                }
                return control != null;
            }, TimeSpan.FromSeconds(10));
            if (control == null)
                throw new ArgumentException($"The window shows no row or node '{target}'");
            var button = action == "rightclick" ? NativeMouseButtons.Right : NativeMouseButtons.Left;
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.None, 0, point.X, point.Y, 0));
            control.RaiseMouseDown(new NativeMouseEventArgs(button, 1, point.X, point.Y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(button, 1, point.X, point.Y, 0));
            if (!size.IsEmpty)
                control.Size = size;
        }

        private static IEnumerable<TradingPlatform.PresentationLayer.Renderers.GDI.Tree.TreeNode> Shown(IEnumerable<TradingPlatform.PresentationLayer.Renderers.GDI.Tree.TreeNode> nodes) =>
            nodes.Where(n => n.Visible).SelectMany(n => n.Collapsed ? new[] { n } : Shown(n.Nodes).Prepend(n));

        /// <summary>A menu's items and their submenus' items.</summary>
        private static IEnumerable<NativeMenuItem> Items(IEnumerable<NativeMenuItem> items) =>
            items?.SelectMany(i => Items(i.Items).Prepend(i)) ?? Enumerable.Empty<NativeMenuItem>();

        /// <summary>Keys pressed together (Shift+D2, Alt+D1, Ctrl+C, Enter): the platform runs the plug-in's hotkey of those
        /// keys (its type's Hotkeys) unless an open window blocks hotkeys, and hands any other key to the plug-in.</summary>
        private static void PressKeys(NativeWindow window, Type pluginType, string keys)
        {
            var (key, modifiers) = Keys(keys);
            if (Hotkeys(pluginType)?.FirstOrDefault(h => h.Matches(key, modifiers)) is Hotkey hotkey && !Application.Instance.HotkeysBlocked)
                hotkey.Action(window.Plugin);
            else
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(key, modifiers));
        }

        /// <summary>The open window, last opened, that the platform opened for a plug-in of that GetInfo name or type.</summary>
        public static NativeWindow OpenedWindow(string name) =>
            Application.Instance.OpenedWindows.LastOrDefault(w => !w.IsClosed && (w.Plugin.Name == name || w.Plugin.GetType().Name == name))
                ?? throw new ArgumentException($"No window of '{name}' is open");

        private static (NativeKey Key, NativeModifierKeys Modifiers) Keys(string keys)
        {
            string[] names = keys.Split('+');
            return (Enum.Parse<NativeKey>(names[^1], true), names[..^1].Aggregate(NativeModifierKeys.None, (all, name) => all | Enum.Parse<NativeModifierKeys>(name, true)));
        }

        /// <summary>The hotkeys that the plug-in's type offers (its static Hotkeys).</summary>
        private static IEnumerable<Hotkey> Hotkeys(Type pluginType) =>
            pluginType.GetProperty("Hotkeys", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as IEnumerable<Hotkey>;

        /// <summary>"@Getter" gives what the plug-in module's string getter of that name returns ("@Getter+text" adds the
        /// text to it); other text stays.</summary>
        public static string Resolve(Type pluginType, string text)
        {
            if (string.IsNullOrEmpty(text) || text[0] != '@')
                return text;
            int plus = text.IndexOf('+');
            if (plus > 0)
                return Resolve(pluginType, text.Substring(0, plus)) + text.Substring(plus + 1);
            string name = text.Substring(1);
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var type in pluginType.Assembly.GetTypes())
            {
                if (type.GetMethod(name, statics, Type.EmptyTypes) is MethodInfo method && method.ReturnType == typeof(string))
                    return (string)method.Invoke(null, null);
                if (type.GetProperty(name, statics) is PropertyInfo property && property.PropertyType == typeof(string))
                    return (string)property.GetValue(null);
            }
            throw new ArgumentException($"The module of {pluginType.Name} has no string getter {name}");
        }

        /// <summary>A parameter's value as the caller passes it; callbacks print what they receive.</summary>
        public static object Value(Type pluginType, string text, System.IO.TextWriter output)
        {
            int i = text.IndexOf(':');
            string kind = i < 0 ? text : text.Substring(0, i), rest = i < 0 ? string.Empty : text.Substring(i + 1);
            switch (kind)
            {
                case "int":
                    return int.Parse(rest, CultureInfo.InvariantCulture);
                case "bool":
                    return bool.Parse(rest);
                case "list":
                    return rest.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
                case "action":
                    return new Action(() => output.WriteLine("callback()"));
                case "renamable":
                    return new Renamable { Name = rest };
                case "items":
                    return rest.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(row => row.Split('=', 2)).Select(kv => new DealTicketItem { Key = kv[0], FormattedValue = kv.Length > 1 ? kv[1] : string.Empty }).ToList();
                case "datepicker":
                    // FORMAT[:NAME=PERIOD,...]: the presets of the current period that a caller hands (DAY1: today's)
                    string[] picker = rest.Split(':', 2);
                    return new TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerParams
                    {
                        Format = Enum.Parse<TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerPluginFormat>(picker[0], true),
                        Ranges = (picker.Length > 1 ? picker[1].Split(',') : Array.Empty<string>()).Select(p => p.Split('='))
                            .ToDictionary(p => p[0], p => new TradingPlatform.BusinessLayer.Utils.DateTimeRange((Period)typeof(Period).GetField(p[1]).GetValue(null), TradingPlatform.BusinessLayer.Utils.DateTimeRangeType.Current)),
                        RangeSelector = new TradingPlatform.BusinessLayer.Utils.DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow),
                        Callback = picked => output.WriteLine($"callback({picked.RangeSelector})"),
                    };
                case "filtermenu":
                    return new TableStringFilterMenu
                    {
                        Items = rest.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(key => new TableStringFilterMenuItem { Key = key, IsChecked = true }).ToList(),
                        ItemCheckedChanged = item => output.WriteLine($"callback({item.Key} {(item.IsChecked ? "checked" : "unchecked")})"),
                        ClearRequested = () => output.WriteLine("callback(clear)"),
                    };
                case "numberfilter":
                    var numbers = new TableNumberFilterMenu { ColumnName = rest };
                    numbers.ValueChanged = () => output.WriteLine($"callback({numbers.MoreEqualThan} - {numbers.LessThan})");
                    return numbers;
                case "datefilter":
                    var dates = new TableDateFilterMenu { ColumnName = rest };
                    dates.ValueChanged = () => output.WriteLine($"callback({dates.StartDate:u} - {dates.EndDate:u})");
                    return dates;
                case "operands":
                    // the platform's expression operands of those types, titled as given (Type=Title,...)
                    return rest.Split(',').Select(o => o.Split('=', 2)).Select(o =>
                    {
                        var constructor = FindType(pluginType, o[0]).GetConstructors()[0];
                        var operand = (TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands.CustomOperand)constructor.Invoke(constructor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray());
                        operand.Title = o[1];
                        return operand;
                    }).ToList();
                case "settingsof":
                    // the settings of a plug-in opened by its name, as the platform hands them to its settings screen
                    return new PluginSettingsMerger(NativeWindow.Open(Application.Instance.FindPlugin(rest) ?? throw new ArgumentException($"settingsof: no plug-in has the GetInfo name '{rest}'"), null).Plugin);
                case "generalsettingsof":
                    // a plug-in's general settings (its type's GeneralSettings), as the platform hands them to its settings screen
                    return new GeneralSettingsOf(Application.Instance.FindPlugin(rest) ?? throw new ArgumentException($"generalsettingsof: no plug-in has the GetInfo name '{rest}'"));
                case "exportof":
                    // the data of a plug-in opened by its name, as the platform's export menu hands it to its export screen
                    return typeof(Plugin).GetMethod("GetExportData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(NativeWindow.Open(Application.Instance.FindPlugin(rest), null).Plugin, null);
                case "tools":
                    // the platform's plug-in list as the control center hands it to its side bar, each marked with the custom
                    // property named (the key that the side bar reads is its own; the modules' GetInfo keys are hidden strings)
                    return Application.Instance.PluginsAndTemplates.Select(info => { info.CustomProperties[rest] = true; return info; }).ToList();
                case "textsetting":
                    return new SettingItemString(rest.Split('=', 2)[0], rest.Substring(rest.IndexOf('=') + 1));
                case "intsetting":
                    return new SettingItemInteger(rest.Split('=', 2)[0], int.Parse(rest.Substring(rest.IndexOf('=') + 1), CultureInfo.InvariantCulture));
                case "selectorsetting":
                    // a selector setting over the items given, the first one picked
                    return new SettingItemSelectorLocalized(rest.Split('=', 2)[0], null, rest.Substring(rest.IndexOf('=') + 1).Split(',').Select(item => new SelectItem(item, item)).ToList());
                case "alertmonitor":
                    // a new alert monitor's parameters, as the alerts manager's Add menu hands them to the monitor screen
                    return TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc.AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(
                        Enum.Parse<TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitorType>(rest));
                case "date":
                    return DateTime.Parse(rest, CultureInfo.InvariantCulture);
                case "datetext":
                    // a date as the page writes it, in the format given (e.g. the one that a module's getter gives)
                    return DateTime.Parse(rest.Substring(rest.IndexOf(':') + 1), CultureInfo.InvariantCulture).ToString(Resolve(pluginType, rest.Split(':')[0]), CultureInfo.InvariantCulture);
                case "page":
                    // the object that the page hands with an event (its fields as text)
                    IDictionary<string, object> fields = new System.Dynamic.ExpandoObject();
                    // (today: the terminal's date as the page writes it, in its short date format)
                    foreach (var field in rest.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('=', 2)))
                        fields[field[0]] = field[1] != "today" ? field[1] : Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow)
                            .ToString(Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern, Core.Instance.TimeUtils.CultureInfo);
                    return fields;
                case "symbols":
                    // the connected connection's symbols of those names
                    return rest.Split(',').Select(name => PresentationCommands.FindSymbol(name)).ToList();
                case "timezones":
                    return rest.Split(',').Select(id => id == "UTC" ? new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.UTC, TimeZoneInfo.Utc) : new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.TimeZoneInfo, TimeZoneInfo.FindSystemTimeZoneById(id))).ToList();
                case "workspaces":
                    // the workspaces by name (the first is the active one), as the control center lists them
                    return rest.Split(',').Select((name, index) => new WorkspaceManagerItem(name, name, index == 0)).ToList();
                case "otp":
                    var holder = new OTPHolder();
                    holder.Callback = () => output.WriteLine($"callback(OTPValue={holder.OTPValue ?? "null"})");
                    return holder;
            }
            if (kind.StartsWith("action<") && kind.EndsWith(">"))
            {
                var argTypes = kind.Substring(7, kind.Length - 8).Split(',').Select(name => FindType(pluginType, name)).ToArray();
                var print = typeof(DialogCommands).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                    .Single(m => m.Name == nameof(Printer) && m.GetGenericArguments().Length == argTypes.Length).MakeGenericMethod(argTypes);
                return print.Invoke(null, new object[] { output });
            }
            return Resolve(pluginType, text);
        }

        private static Action<T> Printer<T>(System.IO.TextWriter output) =>
            value => output.WriteLine($"callback({Describe(value)})");

        private static Action<T1, T2> Printer<T1, T2>(System.IO.TextWriter output) =>
            (first, second) => output.WriteLine($"callback({Describe(first)}, {Describe(second)})");

        private static Action<T1, T2, T3> Printer<T1, T2, T3>(System.IO.TextWriter output) =>
            (first, second, third) => output.WriteLine($"callback({Describe(first)}, {Describe(second)}, {Describe(third)})");

        /// <summary>A value as a callback prints it: its name, its items, or the properties of an object that has no text of its own.</summary>
        private static object Describe(object value, bool properties = true) => value switch
        {
            null or string => value,
            System.Collections.IEnumerable items => string.Join(", ", items.Cast<object>().Select(item => Describe(item, false))),
            _ when value.GetType().GetProperty("Name") is PropertyInfo name => name.GetValue(value),
            _ when properties && value.ToString() == value.GetType().ToString() => "{" + string.Join(", ", value.GetType().GetProperties().Select(p => $"{p.Name}={Describe(p.GetValue(value), false)}")) + "}",
            _ => value,
        };

        /// <summary>A type by its name: a platform's or the plug-in module's own, or a generic collection of one (IList&lt;Symbol&gt;).</summary>
        private static Type FindType(Type pluginType, string name) => name switch
        {
            "int" => typeof(int),
            "string" => typeof(string),
            "object" => typeof(object),
            "DateTime" => typeof(DateTime),
            _ when name.EndsWith('>') => typeof(List<>).Assembly.GetType($"System.Collections.Generic.{name.Substring(0, name.IndexOf('<'))}`1")
                .MakeGenericType(FindType(pluginType, name.Substring(name.IndexOf('<') + 1).TrimEnd('>'))),
            _ => AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("TradingPlatform")).Prepend(pluginType.Assembly)
                .SelectMany(a => a.GetTypes()).First(t => t.Name == name),
        };

        /// <summary>The general settings that a plug-in's type keeps for all its windows.</summary>
        private sealed class GeneralSettingsOf : ICustomizable
        {
            private readonly PropertyInfo property;

            public GeneralSettingsOf(Type pluginType) => this.property = pluginType.GetProperty("GeneralSettings", BindingFlags.Public | BindingFlags.Static)
                ?? throw new ArgumentException($"{pluginType.Name} has no general settings");

            public IList<SettingItem> Settings { get => (IList<SettingItem>)this.property.GetValue(null); set => this.property.SetValue(null, value); }
        }

        private sealed class DraggedSymbol : ICurrentSymbol
        {
            public Symbol CurrentSymbol { get; set; }
        }
    }
}
