namespace VolumeAnalysisPlugin.PluginTypes
{
    /// <summary>
    /// The volume-analysis editors' element ids, texts and style overrides (time histogram, step profile), defined nowhere
    /// in the repo: each gives its own name.
    /// </summary>
    internal static class Resources
    {
        internal const string Enabled = nameof(Enabled);
        internal const string Settings = nameof(Settings);
        internal const string ShowPoC = nameof(ShowPoC);
        internal const string ShowVA = nameof(ShowVA);
        internal const string Source = nameof(Source);
        internal const string StepBase = nameof(StepBase);
        internal const string StepKoef = nameof(StepKoef);
        internal const string StepProfile = nameof(StepProfile);
        internal const string TimeHistogram = nameof(TimeHistogram);
        internal const string Visible = nameof(Visible);

        internal static class Html
        {
            internal const string Overrides = nameof(Overrides);
        }
    }
}
