// Stand-in for the trading platform's API: a window's HTML browser view. It keeps each element's state as the
// plug-in sets it, and raises the handlers that the plug-in added when an element's event is raised.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser : IHTMLNativeControl
    {
        private readonly Dictionary<(string Id, string Event), List<JavaScriptHandler>> handlers = new();

        public SortedDictionary<string, HtmlElementState> Elements { get; } = new SortedDictionary<string, HtmlElementState>(StringComparer.Ordinal);

        /// <summary>The view controllers bound to this view (they add themselves when made, and leave when disposed).</summary>
        public List<ViewControllers.ViewController> ViewControllers { get; } = new List<ViewControllers.ViewController>();

        public HtmlElementState this[string elementId] => this.Elements.TryGetValue(elementId, out var state) ? state : null;

        public void UpdateHtml(string elementId, HtmlAction action, object value = null)
        {
            // Plug-ins update their view from worker threads too.
            lock (this.Elements)
                this.Update(elementId, action, value);
        }

        private void Update(string elementId, HtmlAction action, object value)
        {
            elementId ??= string.Empty;
            string name = action.ToString();
            string text = value is bool b ? b.ToString().ToLowerInvariant() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            if (name.StartsWith("Remove", StringComparison.OrdinalIgnoreCase) && (name.EndsWith("Element") || name.EndsWith("Node") || name == "Remove") || name == "Delete" || name == "Dispose")
            {
                this.Elements.Remove(elementId);
                return;
            }

            var state = this.GetOrAdd(elementId);
            if (name.Contains("Class", StringComparison.OrdinalIgnoreCase) && !name.StartsWith("Set") && !name.StartsWith("Replace") && !name.StartsWith("Write"))
            {
                foreach (string cls in (text ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (name.StartsWith("Remove", StringComparison.OrdinalIgnoreCase))
                        state.Classes.Remove(cls);
                    else
                        state.Classes.Add(cls);
                }
            }
            else if (name is "SetClass" or "SetCssClass" or "ReplaceClasses" or "WriteClass" or "setClass" or "Class")
            {
                state.Classes.Clear();
                foreach (string cls in (text ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    state.Classes.Add(cls);
            }
            else if (name == "Hide" && bool.TryParse(text, out bool shown))
                state.Visible = shown;
            else if (name.StartsWith("Hide") || name is "Invisible")
                state.Visible = false;
            else if (name.StartsWith("Show") || name is "Visible" or "SetVisible" or "SetVisibility")
            {
                state.Visible = name.StartsWith("Show") || !string.Equals(text, "false", StringComparison.OrdinalIgnoreCase);
                // what the page is given with it (a script, a display value) is kept as the last value of that action
                if (name == "Show" && !string.IsNullOrEmpty(text))
                    state.Values[name] = text;
            }
            else if (name is "Clear" or "Empty" or "Erase" or "removeChildren")
                state.Values.Clear();
            else
                state.Values[name] = text;
        }

        public void InsertTemplate(string templateName, string elementId, object data, HtmlInsertPosition position)
        {
            // under the lock that UpdateHtml takes: plug-ins insert rows from worker threads too
            lock (this.Elements)
                this.GetOrAdd(elementId ?? string.Empty).Template = templateName;
        }

        public void AddEventHandler(string elementId, string eventName, JavaScriptHandler handler, bool throwOnError = false, string target = null, bool stopPropagation = false)
        {
            var key = (elementId, eventName.ToLowerInvariant());
            if (!this.handlers.TryGetValue(key, out var list))
                this.handlers[key] = list = new List<JavaScriptHandler>();
            list.Add(handler);
        }

        public void AddEventHandler(string elementId, JavaScriptEvent eventType, JavaScriptHandler handler, bool throwOnError = false, string target = null, bool stopPropagation = false) =>
            this.AddEventHandler(elementId, eventType.ToString(), handler, throwOnError, target, stopPropagation);

        public void RemoveEventHandler(string elementId, string eventName, JavaScriptHandler handler)
        {
            if (this.handlers.TryGetValue((elementId, eventName.ToLowerInvariant()), out var list))
                list.Remove(handler);
        }

        public void RemoveEventHandler(string elementId, JavaScriptEvent eventType, JavaScriptHandler handler) =>
            this.RemoveEventHandler(elementId, eventType.ToString(), handler);

        /// <summary>What the user does in the view: raises the handlers added for that element and event.</summary>
        public bool RaiseEvent(string elementId, string eventName, object args = null)
        {
            if (!this.handlers.TryGetValue((elementId, eventName.ToLowerInvariant()), out var list) || list.Count == 0)
                return false;
            foreach (var handler in list.ToList())
                handler(elementId, args);
            return true;
        }

        private HtmlElementState GetOrAdd(string elementId)
        {
            if (!this.Elements.TryGetValue(elementId, out var state))
                this.Elements[elementId] = state = new HtmlElementState();
            return state;
        }
    }
}
