/*
 * Shows every synthetic from Core.Instance as a card in a browser-hosted screen and keeps the
 * cards in step with the core. Initialize must run before Populate: it creates both dictionaries
 * and the three buttons and subscribes to the core's add, remove and update events. Populate then
 * builds one card per synthetic, and Dispose drops the core subscriptions and disposes the cards.
 * Each card reports remove, rename, collapse, context-menu and clone requests through callbacks
 * attached in CreateViewController and detached in Unsubscribe. Cards are keyed by synthetic id,
 * and collapsedStates keeps each id's collapse flag when the cards are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SyntheticsScreenPlugin
{
    public class SyntheticsScreenPlugin : Plugin
    {
        /// <summary>
        /// Static metadata for the host: the window is a fixed-size screen with a visible header
        /// and AutoRelease caching, listed in the Data group with sort index 50.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.쒵(),
                Title = loc.key(StringTable.쓢()),
                ShortName = StringTable.쓀(),
                SortIndex = 50,
                Group = PluginGroup.Data,
                HelpURL = StringTable.쓴(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    ResizeMode = NativeResizeMode.NoResize,
                    CachingBehavior = CachingBehavior.AutoRelease,
                    HeaderVisible = true,
                },
                CustomProperties = new()
                {
                    [StringTable.쒇()] = true,
                },
            };
        }

        private const string ContentHolderTagId = "ContentWrapper";
        private const string CreateTagId = "create";
        /// <summary>
        /// Used only as the default for GetUniqueName's baseName.
        /// </summary>
        private const string DefaultSyntheticName = "New synthetic";
        private const string NoFoundTagId = "noFoundBlock";
        private const string CreateNoFoundBtnTagId = "CreateFromNoFoundBlock";

        /// <summary>
        /// The card shown for each synthetic, keyed by Synthetic.Id; only the first card made for
        /// an id is stored here.
        /// </summary>
        private Dictionary<string, Controllers.SyntheticCardController> viewControllers;
        /// <summary>
        /// Collapse flag per synthetic id. ClearViewControllers leaves it intact, so a rebuild
        /// through PopulateViewControllers restores each card's earlier collapsed or expanded
        /// state.
        /// </summary>
        private Dictionary<string, bool> collapsedStates;
        private ButtonViewController createButton;
        private ButtonViewController openAllButton;
        private ButtonViewController createFromNoFoundButton;

        /// <summary>
        /// Fixed at 922 by 436 because GetInfo sets the window to NoResize.
        /// </summary>
        public override Size DefaultSize => new Size(922, 436);

        #region Overrides of Plugin

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();

            this.viewControllers = new Dictionary<string, Controllers.SyntheticCardController>();
            this.collapsedStates = new Dictionary<string, bool>();

            this.createButton = new(Window.Browser, StringTable.쑻());
            this.createButton.Initialize();
            this.createButton.Click += CreateButtonOnClick;

            this.openAllButton = new(Window.Browser, StringTable.쒁());
            this.openAllButton.Initialize();
            this.openAllButton.Click += OpenAllButtonOnClick;

            this.createFromNoFoundButton = new(Window.Browser, StringTable.쓺());
            this.createFromNoFoundButton.Initialize();
            // Shares the create handler, so the button in the empty-list block adds a synthetic
            // exactly as the main create button does.
            this.createFromNoFoundButton.Click += CreateButtonOnClick;

            Core.Instance.SyntheticAdded += OnSyntheticAdded;
            Core.Instance.SyntheticRemoved += OnSyntheticRemoved;
            Core.Instance.SyntheticUpdated += OnSyntheticUpdated;
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // Detached before the cards are disposed, so a core event arriving during teardown
            // cannot reach a disposed card.
            Core.Instance.SyntheticAdded -= OnSyntheticAdded;
            Core.Instance.SyntheticRemoved -= OnSyntheticRemoved;
            Core.Instance.SyntheticUpdated -= OnSyntheticUpdated;

            this.ClearViewControllers();

            base.Dispose();
        }

        #region Overrides of Plugin

        /// <inheritdoc />
        public override void Populate(PluginParameters? args = null)
        {
            base.Populate(args);
            this.Window.Browser.UpdateHtml(StringTable.쓠(), HtmlAction.TurnOn, StringTable.쒤());
            // Builds the cards before UpdateNoFoundState runs, so the empty-list block and the
            // create button reflect the real card count.
            this.PopulateViewControllers(Core.Instance.Synthetics);

            this.createButton.Populate();
            this.createFromNoFoundButton.Populate();
            this.UpdateNoFoundState();
        }

        /// <inheritdoc />
        public override ConnectionDependency GetConnectionStateDependency()
        {
            // Merges the dependent connection ids of all core synthetics, with duplicates removed,
            // and requires all of them to be connected. With no synthetics the id array is empty.
            return new()
            {
                Behavior = ConnectionDependencyBehavior.AllDependentConnectionsMustBeConnected,
                DependentConnectionsIds = Core.Instance.Synthetics
                    .SelectMany(s => s.GetConnectionStateDependency().DependentConnectionsIds)
                    .Distinct()
                    .ToArray(),
            };
        }

        #endregion

        /// <inheritdoc />
        public override void Localize()
        {
            base.Localize();

            foreach (var item in this.viewControllers)
            {
                item.Value.Localize();
            }

            this.Window.Browser.UpdateHtml(StringTable.쓖(), HtmlAction.ChangeClassToHidden, loc.@_(StringTable.쓯(), prefix: StringTable.쒉()));
            this.Window.Browser.UpdateHtml(StringTable.쒊(), HtmlAction.ChangeClassToHidden, loc.@_(StringTable.쓏(), prefix: StringTable.쒉()));
            this.createButton.Tooltip = loc.@_(StringTable.쒹(), prefix: StringTable.쒉());
            this.createButton.Text = loc.@_(StringTable.쒜(), prefix: StringTable.쒉());
            this.createFromNoFoundButton.Text = loc.@_(StringTable.쒌(), prefix: StringTable.쒉());
            this.UpdateTitle();
        }

        #endregion

        private void OnSyntheticRemoved(Synthetic synthetic)
        {
            // Removes the card from the page if one is tracked. Dictionary.Remove is a no-op for
            // an unknown id, so an event for a synthetic already removed through
            // RemoveViewController does nothing more here.
            if (this.viewControllers.TryGetValue(synthetic.Id, out var value))
            {
                value.Remove();
            }

            this.viewControllers.Remove(synthetic.Id);
            this.UpdateNoFoundState();
        }

        private void OnSyntheticAdded(Synthetic synthetic)
        {
            // Skips ids that already have a card, such as one made by the create or clone
            // handlers, so the same synthetic never gets a second card.
            if (!this.viewControllers.ContainsKey(synthetic.Id))
            {
                this.CreateViewController(synthetic);
                this.UpdateNoFoundState();
            }
        }

        private void OnSyntheticUpdated(Synthetic synthetic)
        {
            if (this.viewControllers.TryGetValue(synthetic.Id, out var value))
            {
                // Only the existing card is refreshed; an update for an id without a card is
                // ignored.
                value.Reload();
            }
        }

        private void CreateButtonOnClick(object? sender, EventArgs e)
        {
            // The new synthetic gets the next free numbered name and a Multiplier price modifier.
            // Its card is created through Window.Invoke.
            var newSyntheticContainer = new Synthetic(this.GetUniqueName(StringTable.쒿()), SyntheticPriceModifierType.Multiplier);
            this.Window.Invoke(() => this.CreateViewController(newSyntheticContainer));
        }

        private void OnRemoveRequested(bool isExisting, Controllers.SyntheticCardController card)
        {
            // A card whose synthetic is not yet existing is removed at once without asking; only
            // an existing one needs a Yes in the confirmation box.
            if (!isExisting)
            {
                this.RemoveViewController(card);
                this.UpdateNoFoundState();
                return;
            }

            var parameters = new MessageBoxParameters
            {
                Message = string.Format(loc.@_(StringTable.쓮(), prefix: StringTable.쒉()), card.Synthetic.Name),
                Buttons = MessageBoxButton.YesNo,
                Callback = result =>
                {
                    if (result == MessageBoxResult.Yes)
                    {
                        this.RemoveViewController(card);
                    }
                },
            };

            Application.Instance.Notifications.ShowMessageBox(parameters, this.ID);
        }

        /// <summary>
        /// Rebuilds every card from the given list. When exactly one card results, it is expanded,
        /// overriding any stored collapse state.
        /// </summary>
        private void PopulateViewControllers(List<Synthetic> synthetics)
        {
            this.ClearViewControllers();
            this.Window.Browser.UpdateHtml(StringTable.쑾(), HtmlAction.ChangeClassToHidden, string.Empty);
            foreach (var synthetic in synthetics)
            {
                this.CreateViewController(synthetic);
            }

            if (this.viewControllers.Count == 1)
            {
                this.viewControllers.First().Value.IsCollapsed = false;
            }
        }

        private Controllers.SyntheticCardController CreateViewController(Synthetic synthetic)
        {
            // Each card is initialized and populated before the five callbacks are attached. A
            // remembered collapse flag is applied afterwards, so the flag written to
            // collapsedStates for a known id equals the restored value.
            var viewController = new Controllers.SyntheticCardController(this.Window.Browser, synthetic, StringTable.쑾());
            viewController.Initialize();
            viewController.Populate();

            viewController.SubscribeRemoveRequested(this.OnRemoveRequested);
            viewController.SubscribeNameChanged(this.OnNameChanged);
            viewController.SubscribeCollapsedChanged(this.OnCollapsedChanged);
            viewController.SubscribeContextMenuRequested(this.OnContextMenuRequested);
            viewController.SubscribeCloneRequested(this.OnCloneRequested);
            if (this.collapsedStates.TryGetValue(viewController.Synthetic.Id, out var isCollapsed))
            {
                viewController.IsCollapsed = isCollapsed;
            }

            // For a new id, the card's current collapse flag becomes the stored default. The
            // no-found state is refreshed whether or not the card was registered.
            if (!this.viewControllers.ContainsKey(synthetic.Id))
            {
                this.viewControllers.Add(synthetic.Id, viewController);
                this.collapsedStates[synthetic.Id] = viewController.IsCollapsed;
            }

            this.UpdateNoFoundState();
            return viewController;
        }

        private void OnCollapsedChanged(Controllers.SyntheticCardController card)
        {
            // Only ids already tracked are updated, so a collapse change on a card that was
            // removed or never registered adds no entry.
            if (this.collapsedStates.ContainsKey(card.Synthetic.Id))
            {
                this.collapsedStates[card.Synthetic.Id] = card.IsCollapsed;
            }
        }

        private void OnNameChanged(string name, Controllers.SyntheticCardController card)
        {
            // The name argument is not read; duplicates are found by comparing card.Text against
            // every other card's Text using exact ordinal string equality. Example: with cards A1
            // and A2, renaming A2 to A1 puts the error on A2 alone; renaming it to A3 afterwards
            // clears the error on every card.
            foreach (var item in this.viewControllers)
            {
                if (ReferenceEquals(item.Value, card) || item.Value.Text != card.Text)
                {
                    continue;
                }

                card.ErrorMessage = loc.@_(StringTable.쓎(), prefix: StringTable.쒉());
                card.OnUpdate();
                return;
            }

            foreach (var item in this.viewControllers)
            {
                item.Value.ErrorMessage = string.Empty;
                item.Value.OnUpdate();
            }
        }

        private void OnContextMenuRequested(Controllers.SyntheticCardController card)
        {
            // Eight items, each opening a different plugin with this card's synthetic passed as
            // its Symbol parameter.
            this.ShowContextMenu(new(Array.Empty<NativeMenuItem>())
            {
                Items = new List<NativeMenuItem>
                {
                    this.CreateOpenPluginForSymbolItem(StringTable.쓤(), loc.@_(StringTable.쒮(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쒏(), loc.@_(StringTable.쒥(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쒀(), loc.@_(StringTable.쒍(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쑽(), loc.@_(StringTable.쓈(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쓛(), loc.@_(StringTable.쓸(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쒄(), loc.@_(StringTable.쒓(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쒦(), loc.@_(StringTable.쓧(), prefix: StringTable.쒉()), card.Synthetic),
                    this.CreateOpenPluginForSymbolItem(StringTable.쓗(), loc.@_(StringTable.쒷(), prefix: StringTable.쒉()), card.Synthetic),
                },
            });
        }

        private void OpenAllButtonOnClick(object? sender, EventArgs e)
        {
            if (this.viewControllers.Count == 0)
            {
                return;
            }

            // Collects the synthetics of all tracked cards in dictionary enumeration order. The
            // menu items capture this array, so cards added after the menu opens are not included.
            var connections = this.viewControllers.Values.Select(x => x.Synthetic).ToArray();
            this.ShowContextMenu(new(Array.Empty<NativeMenuItem>())
            {
                Items = new List<NativeMenuItem>
                {
                    this.CreateOpenPluginForSymbolsItem(StringTable.쓝(), loc.@_(StringTable.쒙(), prefix: StringTable.쒉()), connections),
                    this.CreateOpenPluginForSymbolsItem(StringTable.쓍(), loc.@_(StringTable.쓞(), prefix: StringTable.쒉()), connections),
                    this.CreateOpenPluginForSymbolsItem(StringTable.쓐(), loc.@_(StringTable.쓄(), prefix: StringTable.쒉()), connections),
                },
            });
        }

        private void OnCloneRequested(Controllers.SyntheticCardController card)
        {
            // The copy is built from the source synthetic under a fresh numbered name. A group
            // name, when present, is carried over by RenameGroup.
            var newSyntheticContainer = new Synthetic(this.GetUniqueName(StringTable.쒿()), card.Synthetic);
            if (card.Synthetic.Group is not null)
            {
                newSyntheticContainer.RenameGroup(card.Synthetic.Group.GroupName);
            }

            this.Window.Invoke(() => this.CreateViewController(newSyntheticContainer));
        }

        /// <summary>
        /// The action runs only when the item is chosen and sends an open-plugin command carrying
        /// the whole symbol array under one parameter key.
        /// </summary>
        private NativeMenuItem CreateOpenPluginForSymbolsItem(string pluginName, string text, Symbol[] symbols) => new()
        {
            Text = text,
            Action = _ =>
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = pluginName,
                    Parameters = new PluginParameters().Add(StringTable.쒶(), symbols),
                });
            },
        };

        /// <summary>
        /// Same as the array version but passes a single symbol under a different parameter key.
        /// </summary>
        private NativeMenuItem CreateOpenPluginForSymbolItem(string pluginName, string text, Symbol symbol) => new()
        {
            Text = text,
            Action = _ =>
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = pluginName,
                    Parameters = new PluginParameters().Add(StringTable.쒛(), symbol),
                });
            },
        };

        /// <summary>
        /// Counts up from 1 until no tracked card's synthetic has baseName plus the number as its
        /// name. Example: with X1 and X2 present it returns X3; with only X2 present it returns X1.
        /// Synthetics without a card are not checked.
        /// </summary>
        private string GetUniqueName(string baseName = DefaultSyntheticName)
        {
            var suffix = 1;
            // A miss yields a default KeyValuePair whose Value is null, which ends the loop.
            while (this.viewControllers.FirstOrDefault(x => x.Value.Synthetic.Name == baseName + suffix).Value is not null)
            {
                suffix++;
            }

            return baseName + suffix;
        }

        private void UpdateNoFoundState()
        {
            // With no cards, the element is switched to its empty-list state and the main create
            // button is hidden, leaving the button inside the empty-list block as the way to add
            // one.
            if (!this.viewControllers.Any())
            {
                this.Window.Browser.UpdateHtml(StringTable.쒲(), HtmlAction.TurnOn, StringTable.쒤());
                this.createButton.Visible = false;
                return;
            }

            this.Window.Browser.UpdateHtml(StringTable.쒲(), HtmlAction.TurnOn, StringTable.쒟());
            this.createButton.Visible = true;
        }

        private void RemoveViewController(Controllers.SyntheticCardController card)
        {
            // The entries are removed before Core.Instance.RemoveSynthetic is called. If the core
            // then raises SyntheticRemoved, OnSyntheticRemoved finds no card and does not remove
            // it a second time.
            this.viewControllers.Remove(card.Synthetic.Id);
            this.collapsedStates.Remove(card.Synthetic.Id);
            this.Unsubscribe(card);
            card.Remove();
            Core.Instance.RemoveSynthetic(card.Synthetic);
        }

        private void ClearViewControllers()
        {
            // Each card is detached before disposal so its callbacks can no longer reach this
            // plugin. The dictionary is cleared only after the loop, because removing entries
            // while enumerating would throw.
            foreach (var viewController in this.viewControllers.Values)
            {
                this.Unsubscribe(viewController);
                viewController.Dispose();
            }

            this.viewControllers.Clear();
        }

        /// <summary>
        /// Must detach exactly the five callbacks attached in CreateViewController; if one is left
        /// attached, a removed or disposed card can still call back into this plugin.
        /// </summary>
        private void Unsubscribe(Controllers.SyntheticCardController card)
        {
            card.UnsubscribeRemoveRequested(this.OnRemoveRequested);
            card.UnsubscribeNameChanged(this.OnNameChanged);
            card.UnsubscribeCollapsedChanged(this.OnCollapsedChanged);
            card.UnsubscribeContextMenuRequested(this.OnContextMenuRequested);
            card.UnsubscribeCloneRequested(this.OnCloneRequested);
        }
    }
}
