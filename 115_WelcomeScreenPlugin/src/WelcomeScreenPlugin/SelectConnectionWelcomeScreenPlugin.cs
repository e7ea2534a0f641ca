/*
 * Shows a screen offering two preset connections, each tied to a workspace name, and reports the
 * chosen one to a caller. Populate stores a callback taken from the plugin parameters. Initialize
 * builds both choices, marks the first one checked in the page, selects it, and wires the Start
 * button and both connection elements to handlers. The connection handlers only change
 * SelectedConnection, while the Start handler queues the callback on the window's dispatcher and
 * then closes the window.
 */
namespace WelcomeScreenPlugin;

using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer;
using Localization;
/// <summary>
/// This class represents a plugin that create welcome screen
/// </summary>
public class SelectConnectionWelcomeScreenPlugin : Plugin
{
   
    internal const string HeaderLabel = "headerLabel"; 
    internal const string WelcomeTextLabel = "welcomeTextLabel"; 
    internal const string StartButton = "startButton"; 
    internal const string FirstConnectionInput = "connection1"; 
    internal const string FirstConnectionLabel = "connection1"; 
    internal const string SecondConnectionInput = "connection2"; 
    internal const string SecondConnectionLabel = "connection2";

    /// <summary>
    /// Only Populate sets this, and only when the parameter holds an Action&lt;ConnectionInfo,
    /// string&gt;. Otherwise it stays null, and Start then invokes nothing.
    /// </summary>
    private Action<ConnectionInfo, string> connectionCallback;
    private ConnectionElement firstConnection;
    private ConnectionElement secondConnection;
    /// <summary>
    /// Stays null until Initialize assigns the first connection. The page's checked state is set in
    /// the same method, so the page and this field start out in agreement.
    /// </summary>
    private ConnectionElement selectedConnection;
    /// <summary>
    /// Represents the selected connection included connection info and workspace name
    /// </summary>
    private ConnectionElement SelectedConnection
    {
        get { return selectedConnection; }
        set { selectedConnection = value; }
    }
    /// <summary>
    /// Specifies default size for the current <see cref="SelectConnectionWelcomeScreenPlugin"/>.
    /// </summary>
    public override Size DefaultSize => new Size(486, 396);

    /// <summary>
    /// Supplies the metadata the platform registers the window with: a standalone screen window
    /// with caching disabled and a visible header.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo()
        {
            Name = StringTable.SelectConnectionName(),
            Title = StringTable.Title(),
            TemplateName = StringTable.TemplateName(),
            FolderName = StringTable.FolderName(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowBehavior = NativeWindowBehavior.Standalone,
                CachingBehavior = CachingBehavior.Disabled,
                HeaderVisible = true
            }
        };
    }
    /// <summary>
    /// Initializes the current plugin:
    /// creates the connections and selects the first one;
    /// set handler for the javascript events using <see cref="IHtmlBindable.AddEventHandler(string, string, JavaScriptHandler, bool, string)"/>.
    /// </summary>
    public override void Initialize()
    {
        firstConnection = new ConnectionElement(StringTable.FirstVendorName(), StringTable.FirstWorkspaceName());
        secondConnection = new ConnectionElement(StringTable.SecondVendorName(), StringTable.SecondWorkspaceName());
        
        ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.FirstConnectionId(), HtmlAction.Checked, true.ToString());
        SelectedConnection = firstConnection;
        ((IHtmlBindable)Window.Browser).AddEventHandler(StringTable.StartButtonId(), StringTable.ClickEvent(), OnStartClicked, true, StringTable.HandlerKey());
        ((IHtmlBindable)Window.Browser).AddEventHandler(StringTable.FirstConnectionId(), StringTable.ConnectionEvent(), OnFirstConnectionSelected, true, StringTable.HandlerKey());
        ((IHtmlBindable)Window.Browser).AddEventHandler(StringTable.SecondConnectionId(), StringTable.ConnectionEvent(), OnSecondConnectionSelected, true, StringTable.HandlerKey());
    }

    /// <summary>
    /// Reads the connection callback from the parameters passed to
    /// <see cref="IPlugin.Populate(PluginParameters)"/>.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        // A null args, a missing parameter or a value of another type all fail the pattern match
        // and leave any earlier callback in place.
        if (args?.GetParam(StringTable.ConnectionCallbackParameter()) is Action<ConnectionInfo, string> action)
        {
            connectionCallback = action;
        }
    }
    /// <summary>
    /// Localizes the html content for the buttons.
    /// </summary>
    public override void Localize()
    {
        ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.HeaderLabelId(), HtmlAction.InnerText, loc._(StringTable.HeaderText(), dependency: StringTable.HeaderTextDependency()));
        ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.WelcomeTextLabelId(), HtmlAction.InnerText, loc._(StringTable.WelcomeText(), dependency: StringTable.HeaderTextDependency()));
        ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.FirstConnectionId(), HtmlAction.InnerText, loc._(StringTable.FirstConnectionText(), dependency: StringTable.HeaderTextDependency()));
        ((IHtmlBindable)Window.Browser).UpdateHtml(StringTable.SecondConnectionId(), HtmlAction.InnerText, loc._(StringTable.SecondConnectionText(), dependency: StringTable.HeaderTextDependency()));
    }
    /// <summary>
    /// Releases all resources used 
    /// <see cref="IPlugin.Dispose()"/>.
    /// </summary>
    public override void Dispose()
    {
        ((IHtmlBindable)Window.Browser).RemoveEventHandler(StringTable.StartButtonId(), StringTable.ClickEvent(), OnStartClicked);
    }

    /// <summary>
    /// The callback is queued through the window's dispatcher with InvokeAsync before the window is
    /// closed.
    /// </summary>
    private void OnStartClicked(string name, object args)
    {
        ((INativeDispatcher)Window).InvokeAsync(InvokeCallback);
        Window.Close();
    }

    private bool InvokeCallback()
    {
        // Passes the connection that is selected when this runs. Its ConnectionInfo is null if no
        // vendor name matched in ConnectionElement.
        connectionCallback?.InvokeSafely(SelectedConnection.ConnectionInfo, SelectedConnection.WorkspaceName);
        return true;
    }

    /// <summary>
    /// These selection handlers only reassign SelectedConnection; whichever fired last decides what
    /// InvokeCallback reports.
    /// </summary>
    private void OnFirstConnectionSelected(string name, object args)
    {
        SelectedConnection = firstConnection;
    }
    private void OnSecondConnectionSelected(string name, object args)
    {
        SelectedConnection = secondConnection;
    }
}
