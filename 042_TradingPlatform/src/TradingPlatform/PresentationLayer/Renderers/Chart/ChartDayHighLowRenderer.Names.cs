// The type of a log entry that the file names LogLevel is the platform's LoggingLevel.
global using LogLevel = TradingPlatform.BusinessLayer.LoggingLevel;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The day high/low lines' names that their file reads and doesn't declare: the names of their texts and settings
    /// (each its own name), the empty text and the name they log under.
    /// </summary>
    public partial class ChartDayHighLowRenderer
    {
        private const string EmptyString = "";

        private const string logName = nameof(ChartDayHighLowRenderer);

        private const string HIGH = nameof(HIGH);
        private const string LOW = nameof(LOW);
        private const string PREVIOUS_HIGH = nameof(PREVIOUS_HIGH);
        private const string PREVIOUS_LOW = nameof(PREVIOUS_LOW);
        private const string PREVIOUS_CLOSE = nameof(PREVIOUS_CLOSE);
        private const string SETTLEMENT_PRICE = nameof(SETTLEMENT_PRICE);
        private const string PREVIOUS_SETTLEMENT_PRICE = nameof(PREVIOUS_SETTLEMENT_PRICE);
        private const string PRICE_LIMIT = nameof(PRICE_LIMIT);
        private const string OPEN = nameof(OPEN);

        private const string SEPARATOR_OPEN_PRICE = nameof(SEPARATOR_OPEN_PRICE);
        private const string SHOW_PRICE_LINE = nameof(SHOW_PRICE_LINE);
        private const string PREV_SETTLEMENT_PRICE_SHOW_PRICE_LINE = nameof(PREV_SETTLEMENT_PRICE_SHOW_PRICE_LINE);
        private const string SHOW_PRICE_RANGE = nameof(SHOW_PRICE_RANGE);

        private const string EXTRA_COMMANDS_GROUP = nameof(EXTRA_COMMANDS_GROUP);
        private const string LINE_OPTIONS = nameof(LINE_OPTIONS);
        private const string LINE_OPTIONS_2 = nameof(LINE_OPTIONS_2);
        private const string LINE_OPTIONS_3 = nameof(LINE_OPTIONS_3);
        private const string LINE_OPTIONS_4 = nameof(LINE_OPTIONS_4);
        private const string LINE_OPTIONS_5 = nameof(LINE_OPTIONS_5);
        private const string LINE_OPTIONS_7 = nameof(LINE_OPTIONS_7);
        private const string ALIGNMENT = nameof(ALIGNMENT);
        private const string ALIGNMENT_2 = nameof(ALIGNMENT_2);
        private const string ALIGNMENT_3 = nameof(ALIGNMENT_3);
        private const string ALIGNMENT_4 = nameof(ALIGNMENT_4);
        private const string ALIGNMENT_6 = nameof(ALIGNMENT_6);
        private const string ALIGNMENT_7 = nameof(ALIGNMENT_7);
    }
}
