/*
 * Drives one row of a simulator panel by tying a symbol picker and two buttons to a SymbolItem and
 * a shared ConnectionControl. The constructor builds the child controllers, each with an element
 * id made from the row's own id. OnInitialize then subscribes to connection-state and symbol
 * events and wires the button clicks, OnPopulate fills the children and applies the current state,
 * and Dispose undoes every subscription. The symbol selection is kept in step both ways between
 * the picker and the item, and the Open button raises a context menu whose entries open plugins
 * with the simulated symbol.
 */
using SimulationEnvironmentControls.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingSimulatorPanel.Controllers
{
    /// <summary>
    /// Child controllers are created in the constructor but only become active after Initialize and
    /// Populate run through the base lifecycle overrides below.
    /// </summary>
    internal sealed class SymbolRowViewController : TemplateViewController
    {
        private readonly ConnectionControl connectionControl;
        private readonly SymbolLookupViewController symbolLookup;
        private readonly ButtonViewController openButton;
        private readonly ButtonViewController startButton;
        private readonly SymbolItem symbolItem;

        public SymbolRowViewController(IHtmlBindable bindedObject, string elementId, SymbolItem item, ConnectionControl connectControl)
         : base(bindedObject, Resources.StringTable.TemplateName(), elementId)
        {
            connectionControl = connectControl;
            symbolItem = item;
            // The picker's id is the row id plus a suffix, so the children of different rows get
            // distinct HTML ids; it offers only spread symbols from Demo, Rt1 and RtSp
            // connections.
            symbolLookup = new SymbolLookupViewController(base.BindedObject, base.ElementId + Resources.StringTable.SymbolLookupSuffix())
            {
                Filtration = new SymbolLookupViewControllerFiltration
                {
                    FiltrationType = SymbolLookupViewControllerFiltrationType.ByDefinedValues,
                    SymbolTypelist = new List<SymbolType> { SymbolType.Spread },
                    ConnectionTypelist = new List<ConnectionType>
                    {
                        ConnectionType.Demo,
                        ConnectionType.Rt1,
                        ConnectionType.RtSp
                    }
                }
            };
            openButton = new ButtonViewController(base.BindedObject, base.ElementId + Resources.StringTable.OpenButtonSuffix());
            startButton = new ButtonViewController(base.BindedObject, base.ElementId + Resources.StringTable.StartButtonSuffix());
        }

        /// <summary>
        /// Deletes the row's HTML element first and then disposes, which detaches this row from the
        /// shared connection control and the item.
        /// </summary>
        public void Remove()
        {
            base.BindedObject.UpdateHtml(base.ElementId, HtmlAction.Remove, string.Empty);
            Dispose();
        }

        public override void Focus()
        {
            // Uses a null-conditional call, so focusing does nothing if the picker is absent.
            symbolLookup?.Focus();
        }

        public override void Localize()
        {
            base.Localize();
            symbolLookup.Localize();
            // The two captions are child elements addressed by suffix and get their localized text
            // through an attribute update rather than a rebuild.
            base.BindedObject.UpdateHtml(base.ElementId + Resources.StringTable.FirstCaptionSuffix(), HtmlAction.UpdateAttribute, loc._(Resources.StringTable.FirstCaptionKey(), null, Resources.StringTable.LocalizationGroup()));
            base.BindedObject.UpdateHtml(base.ElementId + Resources.StringTable.SecondCaptionSuffix(), HtmlAction.UpdateAttribute, loc._(Resources.StringTable.SecondCaptionKey(), null, Resources.StringTable.LocalizationGroup()));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The shared connection control calls UpdateState on every state change until Dispose
            // removes the handler.
            connectionControl.AddStateChangedHandler(UpdateState);
            symbolItem.SymbolChanged += OnItemSymbolChanged;
            symbolLookup.Initialize();
            symbolLookup.ValueChanged += OnSymbolLookupValueChanged;
            // The picker starts out showing whatever symbol the item already holds.
            symbolLookup.SelectedSymbol = symbolItem.Symbol;
            openButton.Initialize();
            openButton.Click += OnOpenButtonClick;
            startButton.Initialize();
            startButton.Click += OnStartButtonClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            symbolLookup.Populate();
            openButton.Populate();
            startButton.Populate();
            // Applies the state once here, because the handler registered in OnInitialize only
            // runs on later changes.
            UpdateState();
        }

        public override void Dispose()
        {
            // Each subscription made in OnInitialize is removed here, so the shared connection
            // control and the item no longer reference this row.
            connectionControl.RemoveStateChangedHandler(UpdateState);
            symbolItem.SymbolChanged -= OnItemSymbolChanged;
            symbolLookup.ValueChanged -= OnSymbolLookupValueChanged;
            symbolLookup.Dispose();
            openButton.Click -= OnOpenButtonClick;
            openButton.Dispose();
            startButton.Click -= OnStartButtonClick;
            startButton.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Maps the connection state to control states. Starting disables the picker, shows Open
        /// disabled and hides Start. Running does the same but enables Open. Any other state
        /// enables the picker, hides Open and shows Start, and leaves Open's Enabled flag as it
        /// was.
        /// </summary>
        private void UpdateState()
        {
            switch (connectionControl.State)
            {
                case ConnectionState.Starting:
                    symbolLookup.Enabled = false;
                    openButton.Visible = true;
                    openButton.Enabled = false;
                    startButton.Visible = false;
                    break;
                case ConnectionState.Running:
                    symbolLookup.Enabled = false;
                    openButton.Visible = true;
                    openButton.Enabled = true;
                    startButton.Visible = false;
                    break;
                default:
                    symbolLookup.Enabled = true;
                    openButton.Visible = false;
                    startButton.Visible = true;
                    break;
            }
        }

        private void OnItemSymbolChanged()
        {
            // The equality check stops an echo: a pick in the lookup writes the item, the item
            // raises SymbolChanged, and this handler then finds the two equal and returns.
            if (symbolLookup == null || symbolItem.Symbol == symbolLookup.SelectedSymbol)
            {
                return;
            }

            symbolLookup.SelectedSymbol = symbolItem.Symbol;
        }

        private void OnSymbolLookupValueChanged(ViewController sender)
        {
            // Writes the picker's choice into the item. If the picker is null, the item's symbol
            // is set to null.
            symbolItem.Symbol = symbolLookup?.SelectedSymbol;
        }

        private void OnStartButtonClick(object sender, EventArgs e)
        {
            // Hands the whole item to the connection control, which is expected to raise the state
            // changes that UpdateState reacts to.
            connectionControl.Start(symbolItem);
        }

        private void OnOpenButtonClick(object sender, EventArgs e)
        {
            // No menu is shown unless the connection control yields a simulated symbol for this
            // item.
            Symbol symbol = connectionControl?.GetSimulatedSymbol(symbolItem);
            if (symbol == null)
            {
                return;
            }

            Rectangle bounds = Bounds;
            // The menu is placed at the row's centre using integer division; for example, X=10
            // with Width=200 gives 10+100=110.
            Point position = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            // Sends a command to open the context-menu plugin with nine entries: eight plugin
            // entries and one account entry, all bound to the same simulated symbol.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = Resources.StringTable.ContextMenuPluginName(),
                Parameters = new PluginParameters(Resources.StringTable.ContextMenuParameterKey(), new NativeContextMenu()
                {
                    Position = position,
                    Items = new List<NativeMenuItem>
                    {
                        CreateMenuItem(Resources.StringTable.MenuPluginName1(), loc._(Resources.StringTable.MenuPluginTitle1(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName2(), loc._(Resources.StringTable.MenuPluginTitle2(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName3(), loc._(Resources.StringTable.MenuPluginTitle3(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName4(), loc._(Resources.StringTable.MenuPluginTitle4(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName5(), loc._(Resources.StringTable.MenuPluginTitle5(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName6(), loc._(Resources.StringTable.MenuPluginTitle6(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName7(), loc._(Resources.StringTable.MenuPluginTitle7(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.MenuPluginName8(), loc._(Resources.StringTable.MenuPluginTitle8(), null, Resources.StringTable.LocalizationGroup()), symbol),
                        CreateMenuItem(Resources.StringTable.AccountPluginName(), loc._(Resources.StringTable.AccountPluginTitle(), null, Resources.StringTable.LocalizationGroup()), symbol)
                    }
                })
            });
        }

        /// <summary>
        /// Each entry captures its plugin name and the symbol. Choosing it opens that plugin with
        /// the symbol passed as a parameter.
        /// </summary>
        private NativeMenuItem CreateMenuItem(string pluginName, string header, Symbol symbol)
        {
            return new NativeMenuItem
            {
                Text = header,
                Action = delegate
                {
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = pluginName,
                        Parameters = new PluginParameters().Add(Resources.StringTable.SymbolParameterKey(), symbol),
                        CommandCallback = delegate(IPlugin p)
                        {
                            // Only the account plugin gets extra setup here; the other plugins
                            // receive just the symbol parameter.
                            if (p.Name == Resources.StringTable.AccountPluginName())
                            {
                                if (p is ICurrentAccount currentAccount)
                                {
                                    // When the opened plugin exposes ICurrentAccount, its account
                                    // is set to the symbol's default account, which is looked up
                                    // with a null argument.
                                    currentAccount.CurrentAccount = symbol.GetDefaultAccount(null);
                                }
                            }
                        }
                    });
                }
            };
        }
    }
}
