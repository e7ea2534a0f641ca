/*
 * Renders one search-result row for a symbol. OnPopulate writes the symbol's name with the matched
 * part in bold and sets the row's title to the symbol's description. The row starts collapsed. The
 * first time it is expanded, the Collapsed setter builds one small plugin icon per given plugin,
 * each bound to this symbol, inside the row's tools container. Dispose releases those icons before
 * the base dispose.
 */
namespace SideBarPlugin.ViewControllers
{
    using System.Collections.Generic;
    using System.Net;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// One symbol found by a search, under its connection: its name with the searched text highlighted; expanded, it shows
    /// the icons of the tools that open for a symbol, each opening its tool for this one.
    /// </summary>
    internal class SymbolRowController : CollapsableViewController
    {
        private const string NameSuffix = "_name";
        private const string ToolsSuffix = "_tools";
        private readonly Symbol symbol;
        private readonly string filterName;
        private readonly IList<IPluginInfoBase> plugins;
        private readonly List<PluginIconSmallViewController> tools = new List<PluginIconSmallViewController>();

        public SymbolRowController(IHtmlBindable bindedObject, Symbol symbol, string parentId, string filterName, IList<IPluginInfoBase> plugins)
            : base(bindedObject, "쓖쓢", parentId)
        {
            this.symbol = symbol;
            // A null filter becomes empty, so SplitID always receives a string.
            this.filterName = filterName ?? string.Empty;
            this.plugins = plugins;
            // Sets the base field directly rather than the property, so no tools are built during
            // construction.
            this.collapsed = true;
        }

        public IReadOnlyList<PluginIconSmallViewController> Tools => this.tools;

        public override bool Collapsed
        {
            get => base.Collapsed;
            set
            {
                base.Collapsed = value;
                // Tools are built on the first expand only. With an empty plugin list nothing is
                // ever added, so each later expand runs ShowTools again and it has no effect.
                if (!value && this.tools.Count == 0)
                    this.ShowTools();
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            var name = new SplitID(this.symbol.Name, this.filterName);
            // Each part is HTML-encoded on its own and only the <b> tags remain as markup, so a
            // name holding "<" or "&" shows as plain text.
            this.BindedObject.UpdateHtml(this.ElementId + NameSuffix, HtmlAction.SetInnerHtml,
                WebUtility.HtmlEncode(name.Preffix) + "<b>" + WebUtility.HtmlEncode(name.HighLight) + "</b>" + WebUtility.HtmlEncode(name.Suffix));
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.Title, this.symbol.Description ?? string.Empty);
        }

        private void ShowTools()
        {
            foreach (var plugin in this.plugins)
            {
                // Each icon is placed in this row's tools container and is given this symbol, so
                // it acts for this row's symbol.
                var tool = new PluginIconSmallViewController(this.BindedObject, plugin, nameof(PluginIconSmallViewController), this.ElementId + ToolsSuffix)
                {
                    Symbol = this.symbol,
                };
                // Initialize runs before Populate, and the icon is kept so that Dispose can
                // release it.
                tool.Initialize();
                tool.Populate();
                this.tools.Add(tool);
            }
        }

        public override void Dispose()
        {
            foreach (var tool in this.tools)
                tool.Dispose();
            // Clearing after disposal leaves the list holding no disposed icons.
            this.tools.Clear();
            base.Dispose();
        }
    }
}
