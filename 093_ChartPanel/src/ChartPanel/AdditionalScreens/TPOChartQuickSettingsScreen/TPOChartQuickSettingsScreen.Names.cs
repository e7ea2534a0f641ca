namespace ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen
{
    /// <summary>
    /// The quick-settings screen's lost names: its template, folder, localization context and the css classes of its
    /// shown and hidden panels give their own names; its chart's parameter is the key that the TPO panel hands it under.
    /// </summary>
    public partial class TPOChartQuickSettingsScreen
    {
        private const string HTML_NAME = nameof(HTML_NAME);

        private const string HTML_FOLDER = nameof(HTML_FOLDER);

        private const string HTML_CONTEXT = nameof(HTML_CONTEXT);

        private const string HTML_CSS_CLASS_ACTIVE_MODE = nameof(HTML_CSS_CLASS_ACTIVE_MODE);

        private const string HTML_CSS_CLASS_INACTIVE_MODE = nameof(HTML_CSS_CLASS_INACTIVE_MODE);

        private static string TPO_CHART_CONTENT_ARG_ID => a.bj.쓛();
    }
}
