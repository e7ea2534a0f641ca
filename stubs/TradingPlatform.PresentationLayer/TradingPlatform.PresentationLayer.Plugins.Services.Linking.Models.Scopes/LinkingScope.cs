// Stand-in for the trading platform's API: what linked panels share (the symbol, the account, order parameters).
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes
{
    public abstract partial class LinkingScope
    {
        public static readonly LinkingScope Symbol = new SymbolLinkingScope();
        public static readonly LinkingScope Account = new AccountLinkingScope();
        public static readonly LinkingScope OrderParameters = new OrderParametersLinkingScope();

        protected LinkingScope()
        {
        }

        protected LinkingScope(string id, bool isEnabledByDefault)
        {
            this.Id = id;
            this.IsEnabledByDefault = isEnabledByDefault;
        }

        public virtual string Id { get; }
        public virtual string Name => this.Id;
        public virtual bool IsEnabledByDefault { get; }

        public override string ToString() => this.Name;
    }
}
