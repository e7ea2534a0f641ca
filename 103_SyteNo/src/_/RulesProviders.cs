using TradingPlatform.BusinessLayer.Integration;

namespace 쑻
{
    /// <summary>Gives a connection's message rules.</summary>
    interface 쑻쒌
    {
        IList<MessageRule> 쒵(CancellationToken token);
    }
}

namespace SyteNo
{
    /// <summary>The rules provider that Connect picks by server: each gives the list of one of the providers in 쑻.</summary>
    abstract class RulesProviderBase
    {
        private readonly 쑻.쑻쒌 provider;

        protected RulesProviderBase(쑻.쑻쒌 provider) => this.provider = provider;

        public IList<MessageRule> Get(CancellationToken token) => this.provider.쒵(token);
    }

    class RulesDefaultProvider : RulesProviderBase
    {
        public RulesDefaultProvider() : base(new 쑻.MessageRulesProvider()) { }
    }

    class RulesProviderTop : RulesProviderBase
    {
        public RulesProviderTop() : base(new 쑻.ExtendedMessageRulesProvider()) { }
    }

    class RulesProviderFtTarde : RulesProviderBase
    {
        public RulesProviderFtTarde() : base(new 쑻.NonRoutedMessageRulesProvider()) { }
    }

    class RulesProviderPaper : RulesProviderBase
    {
        public RulesProviderPaper() : base(new 쑻.DemoMessageRulesProvider()) { }
    }
}
