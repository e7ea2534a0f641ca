namespace DealTicketDetailInfoPlugin;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;

using Resources;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;


/// <summary>
/// Implements a Deal Ticket detail values displayer. 
/// Displays the deal ticket values as a list of key/value pairs. To do so it inserts dynamically in the displayed HTML template the number of required rows.
/// </summary>
public sealed class DealTicketDetailInfoPlugin : Plugin
{
    #region Fields

    private ButtonViewController closeButton;
    private ButtonViewController copyButton;
    private string copySource;

    #endregion

    #region Static methods

    /// <summary>
    /// It is represented as static method returning the plugin info object.
    /// It is used to register plugin by its name and type inside the Trading Platform core. 
    /// </summary>
    /// <returns>Plugin info object.</returns>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = StringTable.PluginName(),
            Title = StringTable.PluginTitle(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen) { HeaderVisible = true },
        };
    }

    #endregion

    #region Properties

    /// <summary>
    /// Represents the desired default plugin size.
    /// </summary>
    public override Size DefaultSize => new(341, 100);

    #endregion

    #region Methods

    /// <summary>
    /// Always run after constructor. Used to initialize plugin.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        this.closeButton = new ButtonViewController(this.Window.Browser, StringTable.CloseButtonId());
        this.closeButton.Initialize();
        this.closeButton.Click += this.OnCloseButtonClicked;

        this.copyButton = new ButtonViewController(this.Window.Browser, StringTable.CopyButtonId());
        this.copyButton.Initialize();
        this.copyButton.Click += this.OnCopyButtonClicked;
    }

    /// <summary>
    /// Used for populate plugin UI by data.
    /// </summary>
    /// <param name="args">Input arguments for populating plugin.</param>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);
        // Caption text is kept so an empty summary string can fall back to it; stays empty when no
        // caption is passed.
        var txt = string.Empty;
        if (args?.GetParam(StringTable.CaptionParam()) is string s)
        {
            txt = s;
            this.Window.Browser.UpdateHtml(StringTable.HeaderElementId(), HtmlAction.SetInnerHtml, txt);
        }
        // The summary is cleared on every populate so text from an earlier call does not linger.
        this.Window.Browser.UpdateHtml(StringTable.SummaryElementId(), HtmlAction.SetInnerHtml, string.Empty);

        // A non-empty item list is shown as rows; an empty list or any other value falls through
        // to the summary branch.
        if (args?.GetParam(StringTable.ItemsParam()) is IList<DealTicketItem> Items && Items.Any())
        {
            var sb = new StringBuilder();
            for (int i = 0; i < Items.Count; i++)
            {
                // Each row is inserted at the start of the container, so rows appear in reverse
                // order on screen while the copy text keeps list order.
                this.Window.Browser.InsertTemplate(StringTable.RowTemplateId(), StringTable.RowIdPrefix() + i.ToString(), null, HtmlInsertPosition.AfterBegin);
                // Name and value cells are addressed by the row id plus a suffix, so the template
                // must hold elements with those suffixed ids.
                this.Window.Browser.UpdateHtml(StringTable.RowIdPrefix() + i.ToString() + StringTable.NameSuffix(), HtmlAction.SetInnerHtml, Items[i].Key);
                this.Window.Browser.UpdateHtml(StringTable.RowIdPrefix() + i.ToString() + StringTable.ValueSuffix(), HtmlAction.SetInnerHtml, Items[i].FormattedValue);
                sb.Append($"{Items[i].Key}{StringTable.Separator()}{Items[i].FormattedValue}{StringTable.LineEnd()}");
            }
            // Copy text is only replaced when a list or a summary string arrives; otherwise the
            // previous copy text stays.
            this.copySource = sb.ToString();
            this.Window.Browser.UpdateHtml(StringTable.PanelElementId(), HtmlAction.RemoveClass, StringTable.HiddenClass());
        }
        else
        {
            string Text = args?.GetParam(StringTable.ItemsParam()) as string;
            if (Text != null)
            {
                // Only an empty string is replaced by the caption; the summary shown is the copy
                // text.
                if (string.IsNullOrEmpty(Text))
                {
                    Text = txt;
                }
                this.copySource = Text;
                this.Window.Browser.UpdateHtml(StringTable.DetailsSummaryElementId(), HtmlAction.SetInnerHtml, Text);
                // Hides the row panel so only the summary text shows.
                this.Window.Browser.UpdateHtml(StringTable.PanelElementId(), HtmlAction.AddClass, StringTable.HiddenClass());
            }
        }
        this.closeButton.Populate();
        this.copyButton.Populate();

        // Runs last so the window is sized after all rows and texts are in place.
        AutoSizeWindowToHTMLContent();
    }

    /// <summary>
    /// Always run before plugin disposes. Execute logic of 'destructor'.
    /// </summary>
    public override void Dispose()
    {
        if (this.closeButton != null)
        {
            this.closeButton.Dispose();
            // Handlers are removed so the disposed controllers no longer call back into this
            // plugin.
            this.closeButton.Click -= this.OnCloseButtonClicked;
        }
        if (this.copyButton != null)
        {
            this.copyButton.Dispose();
            this.copyButton.Click -= this.OnCopyButtonClicked;
        }
        base.Dispose();
    }

    /// <summary>
    ///  Event raised when the user clicks the copy button. Copies the collected details to the clipboard on an STA thread.
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void OnCopyButtonClicked(object sender, EventArgs e)
    {
        // The text is captured here so the copy thread uses the value current at click time.
        var text = this.copySource;
        Thread thread = new(() => this.CopyTextToClipboard(text));
        // Clipboard access needs a single-threaded apartment; the thread is set to STA before it
        // starts where the system has apartments (Windows); elsewhere the thread runs as it is.
        thread.TrySetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    private void CopyTextToClipboard(string text)
    {
        this.Window.ClipboardManager.SetTextToClipboard(text);
    }

    private void OnCloseButtonClicked(object sender, EventArgs e)
    {
        this.Window.Close();
    }

    #endregion
}
