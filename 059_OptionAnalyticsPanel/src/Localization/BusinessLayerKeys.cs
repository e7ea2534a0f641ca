namespace TradingPlatform.BusinessLayer.Localization
{
    /// <summary>
    /// Hidden localization keys (their table is not in the repo): each gives its own name.
    /// </summary>
    internal static class Keys
    {
        internal const string 옐왓앍욥융옉옄욥 = nameof(옐왓앍욥융옉옄욥);
        internal const string 옐욢옍옛옍욤욚옏융옗욜용 = nameof(옐욢옍옛옍욤욚옏융옗욜용);
        internal const string 옐읾옗욢용욕욣옊옘옖옗옙응 = nameof(옐읾옗욢용욕욣옊옘옖옗옙응);
        internal const string 옓예옊옒옌옌영옉옘옐 = nameof(옓예옊옒옌옌영옉옘옐);
        internal const string 옓예옊옒옌옌영옉옙옖옣 = nameof(옓예옊옒옌옌영옉옙옖옣);
        internal const string 옓예옊옒옌옌영옉옪옑 = nameof(옓예옊옒옌옌영옉옪옑);
        internal const string 용옌옌옇융옳욖옊 = nameof(용옌옌옇융옳욖옊);
    }
}
