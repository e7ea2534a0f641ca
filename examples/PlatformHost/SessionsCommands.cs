/*
 * Adds a custom sessions template built from the session= arguments to the platform. It then opens
 * three screens, each found among the modules by type name. The first is the manager, with no
 * parameters. The second is the template editor on the new template, whose action writes edits
 * back through CustomSessions.Edit. The third is the assignment screen for a new assignment of the
 * template, whose action adds it to the platform's assignments. The user actions are played only
 * on the assignment screen. Then every template and assignment the platform holds is printed.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PlatformHost
{
    /// <summary>
    /// The custom sessions screens (077) on the platform's templates: adds the template named (its sessions given as
    /// HH:MM-HH:MM), opens the manager, the template editor on it and the assignment editor for a new assignment of it, as
    /// the manager opens them (their names and parameter keys are the module's getters), plays the user's part on the
    /// assignment editor (click= event=) and prints the windows and the platform's assignments.
    /// </summary>
    public static class SessionsCommands
    {
        public const string Usage = "sessions [template=NAME] [session=HH:MM-HH:MM ...] [event=ID:change:VALUE click=ID ...]   the custom sessions manager and editors";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            var actions = args.Where(PresentationCommands.IsUserAction).ToList();
            // Every other argument must contain '=', and keys must not repeat, or ToDictionary
            // throws.
            var options = args.Where(a => !PresentationCommands.IsUserAction(a) && !a.StartsWith("session=")).ToDictionary(a => a.Split('=', 2)[0], a => a.Split('=', 2)[1]);
            // For example, session=09:30-16:00 gives a session named 09:30-16:00 that opens at
            // 9:30, closes at 16:00 and is active on all seven days.
            var sessions = args.Where(a => a.StartsWith("session=")).Select(a => a.Substring(8).Split('-')).Select(t => new CustomSession
            {
                IsActive = true, Name = string.Join("-", t), OpenOffset = TimeSpan.Parse(t[0]), CloseOffset = TimeSpan.Parse(t[1]), Days = Enum.GetValues<DayOfWeek>(),
            }).ToArray();
            // The template is named "Template" unless template= gives a name.
            var template = new CustomSessionsContainer((options.TryGetValue("template", out string name) ? name : "Template"), null, sessions, null);
            // The sessions are recalculated in the template's time zone, so the container must
            // exist first. The OpenTime and CloseTime printed as UTC below come from this step.
            foreach (var session in sessions)
                session.RecalculateOpenCloseTime(template.TimeZone.TimeZoneInfo);
            Core.Instance.CustomSessions.Add(template);

            var manager = PresentationCommands.FindPlugin(registry, "CustomSessionsManagerScreen.CustomSessionsManagerScreen");
            Open(manager, null).Describe(Console.Out);
            var editor = PresentationCommands.FindPlugin(registry, "CustomSessionsManagerScreen.CustomSessionsContainerScreen.CustomSessionsContainerScreen");
            var editorWindow = Open(editor, new PluginParameters()
                .Add(DialogCommands.Resolve(editor, "@쒙"), "Edit Custom Session Template")
                .Add(DialogCommands.Resolve(editor, "@쒮"), template)
                .Add(DialogCommands.Resolve(editor, "@쓄"), new Action<CustomSessionsContainer>(edited => Core.Instance.CustomSessions.Edit(template.Id, edited))));
            editorWindow.Describe(Console.Out);
            // The editor window is closed with the application-closing context once it has been
            // described.
            editorWindow.Close(PluginClosingContext.Application);

            var assign = PresentationCommands.FindPlugin(registry, "CustomSessionsManagerScreen.CustomSessionsAssignmentScreen.CustomSessionsAssignmentScreen");
            var window = Open(assign, new PluginParameters()
                .Add(DialogCommands.Resolve(assign, "@CustomSessionsAssignmentArgsTitleKey"), "Create Template Assignment")
                .Add(DialogCommands.Resolve(assign, "@CustomSessionsAssignmentArgsAssignmentKey"), new CustomSessionsAssignment(template.Id, null, null, null))
                .Add(DialogCommands.Resolve(assign, "@CustomSessionsAssignmentArgsActionKey"), new Action<CustomSessionsAssignment>(Core.Instance.CustomSessions.Assignments.Add)));
            // Each action is split at its first '=' only. For example, event=ID:change:VALUE keeps
            // its colons in the value.
            foreach (string action in actions)
                DialogCommands.Act(window, assign, action.Substring(0, action.IndexOf('=')), action.Substring(action.IndexOf('=') + 1));
            // Pump lets the work queued by the actions run before the window is described.
            window.Pump();
            window.Describe(Console.Out);
            foreach (var container in Core.Instance.CustomSessions)
                Console.WriteLine($"template {container.Name}: {string.Join(", ", container.Sessions.Select(s => $"{s.Name} UTC {s.OpenTime:hh\\:mm}-{s.CloseTime:hh\\:mm}"))}");
            foreach (var assignment in Core.Instance.CustomSessions.Assignments)
                Console.WriteLine($"assignment: {assignment.SessionsContainer?.Name} -> connection {assignment.Connection?.Name ?? "all"}, exchange {assignment.ExchangeId ?? "all"}, symbol {assignment.SymbolId ?? "all"}{(assignment.IsActive ? string.Empty : " (inactive)")}");
            return 0;
        }

        /// <summary>
        /// Each screen's type is registered with the application before NativeWindow opens it.
        /// </summary>
        private static NativeWindow Open(Type type, PluginParameters parameters)
        {
            Application.Instance.RegisterPlugin(type);
            return NativeWindow.Open(type, parameters);
        }
    }
}
