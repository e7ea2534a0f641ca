// Stand-in for the trading platform's API: the link colours (which the user may add, rename, recolour and remove) and
// the value each colour shares per scope
// (Application.Instance.Linking).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models
{
    public partial class LinkingManager
    {
        private readonly Dictionary<(LinkingColor, LinkingScope), object> states = new Dictionary<(LinkingColor, LinkingScope), object>();

        private readonly List<LinkingColor> colors = new List<LinkingColor>
        {
            new LinkingColor("Red", Color.FromArgb(222, 62, 62)),
            new LinkingColor("Green", Color.FromArgb(38, 166, 91)),
            new LinkingColor("Blue", Color.FromArgb(0, 122, 204)),
            new LinkingColor("Yellow", Color.FromArgb(230, 190, 40)),
            new LinkingColor("Purple", Color.FromArgb(150, 80, 200)),
        };

        public LinkingColor[] AllColors => this.colors.ToArray();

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

        public void AddLinkingColor(string name, Color color) => this.colors.Add(new LinkingColor(name, color));

        public void UpdateLinkingColor(string id, string name, Color color)
        {
            var linkingColor = this.colors.First(c => c.Id == id);
            linkingColor.Name = name;
            this.UpdateColor(linkingColor, color);
        }

        public void RemoveLinkingColor(string id)
        {
            var linkingColor = this.colors.First(c => c.Id == id);
            this.colors.Remove(linkingColor);
            this.RemoveColor(linkingColor);
        }

        public void RemoveColor(LinkingColor color)
        {
            foreach (var scope in this.AllScopes)
                this.states.Remove((color, scope));
            this.ColorRemoved?.Invoke(this, new LinkingEventArgs { LinkingColor = color });
        }
    }
}
