namespace g
{
    /// <summary>
    /// Getters of the folder's hidden strings that the repo lacks: each gives its own name, so that keys stay
    /// distinct and stable (the encoded table they stood for is not here).
    /// </summary>
    internal static class og
    {
        internal static string 좃좠() => nameof(좃좠);
        internal static string 좃죈() => nameof(좃죈);
        internal static string 좑좀() => nameof(좑좀);
        internal static string 좑좌() => nameof(좑좌);
        internal static string 좑좑() => nameof(좑좑);
        internal static string 좑좚() => nameof(좑좚);
        internal static string 좑좛() => nameof(좑좛);
        internal static string 좑죉() => nameof(좑죉);
        internal static string 좑죛() => nameof(좑죛);
        internal static string 좑죝() => nameof(좑죝);
        internal static string 좑죠() => nameof(좑죠);
        internal static string 좑죡() => nameof(좑죡);
        internal static string 좑죰() => nameof(좑죰);
        internal static string 좑죵() => nameof(좑죵);
        internal static string 죙() => nameof(죙);
        internal static string 죡죖() => nameof(죡죖);
        internal static string 죱() => nameof(죱);
    }
}
