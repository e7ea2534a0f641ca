// Stand-in for the trading platform's API: the link colours and the value each colour shares per scope
// (Application.Instance.Linking).
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models
{
    public partial class LinkingManager
    {
        private readonly Dictionary<(LinkingColor, LinkingScope), object> states = new Dictionary<(LinkingColor, LinkingScope), object>();

        public LinkingColor[] AllColors { get; } =
        {
            new LinkingColor("Red", Color.FromArgb(222, 62, 62)),
            new LinkingColor("Green", Color.FromArgb(38, 166, 91)),
            new LinkingColor("Blue", Color.FromArgb(0, 122, 204)),
            new LinkingColor("Yellow", Color.FromArgb(230, 190, 40)),
            new LinkingColor("Purple", Color.FromArgb(150, 80, 200)),
        };

        public LinkingScope[] AllScopes { get; } = { LinkingScope.Symbol, LinkingScope.Account, LinkingScope.OrderParameters };

        /// <summary>Raised when a colour's value for a scope changes.</summary>
        public event EventHandler<LinkingParametersEventArgs> StateChanged;

        public event EventHandler<LinkingEventArgs> ColorUpdated;

        public event EventHandler<LinkingEventArgs> ColorRemoved;

        public bool TryGetLinkingState(LinkingColor color, LinkingScope scope, out object argument) =>
            this.states.TryGetValue((color, scope), out argument);

        public void UpdateLinkingState(LinkingColor color, LinkingScope scope, object argument)
        {
            this.states[(color, scope)] = argument;
            this.StateChanged?.Invoke(this, new LinkingParametersEventArgs { LinkingColor = color, LinkingScope = scope, Argument = argument });
        }

        public void UpdateColor(LinkingColor color, Color newColor)
        {
            color.Color = newColor;
            this.ColorUpdated?.Invoke(this, new LinkingEventArgs { LinkingColor = color });
        }

        public void RemoveColor(LinkingColor color)
        {
            foreach (var scope in this.AllScopes)
                this.states.Remove((color, scope));
            this.ColorRemoved?.Invoke(this, new LinkingEventArgs { LinkingColor = color });
        }
    }
}
