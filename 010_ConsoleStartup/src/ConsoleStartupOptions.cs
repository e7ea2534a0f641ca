using CommandLine;

namespace ConsoleStartup
{
    /// <summary>
    /// Parsed by CommandLineParser; both switches must be supplied or parsing fails with help text.
    /// </summary>
    public class ConsoleStartupOptions
    {
        /// <summary>
        /// Name of the connection setting that turns the quick backtesting mode on.
        /// </summary>
        public const string QUICK_BACKTESTING_MODE_NAME = "QuickBacktestingMode";

        [Option('a', "address", Required = true, HelpText =  "Set address to start listener at console")]
        public string SocketAddress { get; set; }

        /// <summary>
        /// Non-numeric port values fail parsing rather than defaulting to zero.
        /// </summary>
        [Option('p', "port", Required = true, HelpText = "Set port to start listener at console")]
        public int SocketPort { get; set; }
    }
}
