/*
 * Registers the account details panel in the trading management group and connects it to linking
 * in the account scope only. When the toolbar account changes, the chosen account is published to
 * linked panels after the base handling runs. The linking state and its change event come straight
 * from the linking service registered in Initialize, so both rely on that registration.
 */
using System;
using System.Collections.Generic;
using AppResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace AccountDetailsPanel
{
    public class AccountDetailsPanel : AccountDetails, ILinkable
    {
        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = StringResources.쓵(),
            Title = loc.key(StringResources.쓷()),
            Group = PluginGroup.TradingManagement,
            ShortName = StringResources.쓒(),
            SortIndex = 10,
            HelpURL = StringResources.쓹(),
            CustomProperties = new Dictionary<string, object>()
            {
                { StringResources.쒢(), true },
                { StringResources.쓪(), true },
            },
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                AllowDrop = true,
                BrowserUsageType = BrowserUsageType.PluginThread
            },
        };

        public override void Initialize()
        {
            base.Initialize();
            // Limits this panel's linking to the account scope.
            RegisterService<LinkingPluginService>(x =>
            {
                x.AllowedScopes = new[]
                {
                    LinkingScope.Account
                };
            });
        }

        protected private override void ToolBarItemAccountValueChanged()
        {
            base.ToolBarItemAccountValueChanged();
            // Published after the base call, so the base handling completes before other panels
            // are told.
            this.PublishLinking(LinkingScope.Account, CurrentAccount);
        }

        public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

        /// <summary>
        /// Adding or removing a handler goes straight to the service, so handlers are held by the
        /// service rather than by the panel.
        /// </summary>
        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }
    }
}
