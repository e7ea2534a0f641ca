/*
 * Checks that ConsoleStartupOptions survives being written out as a command line by the
 * CommandLine library's parser and read back, and that parsing rejects arguments whose port is
 * absent or not a number.
 */
using CommandLine;
using ConsoleStartup;
using Xunit;

namespace Program.Tests
{
    public class ConsoleStartupTests
    {
        [Fact]
        public void OptionsRoundTripThroughTheCommandLineTheConsoleIsStartedWith()
        {
            var options = new ConsoleStartupOptions { SocketAddress = "127.0.0.1", SocketPort = 50123 };

            // The formatted line is split on single spaces below, which works only because neither
            // the address nor the port contains a space.
            string commandLine = Parser.Default.FormatCommandLine(options);
            var parsed = Parser.Default.ParseArguments<ConsoleStartupOptions>(commandLine.Split(' '));

            var value = Assert.IsType<Parsed<ConsoleStartupOptions>>(parsed).Value;
            Assert.Equal("127.0.0.1", value.SocketAddress);
            Assert.Equal(50123, value.SocketPort);
        }

        [Fact]
        public void MissingOrNonNumericPortFailsParsing()
        {
            // Both calls must come back as NotParsed: the first has no -p at all, and the second
            // has a -p value that cannot be read as a number.
            Assert.IsType<NotParsed<ConsoleStartupOptions>>(new Parser().ParseArguments<ConsoleStartupOptions>(new[] { "-a", "127.0.0.1" }));
            Assert.IsType<NotParsed<ConsoleStartupOptions>>(new Parser().ParseArguments<ConsoleStartupOptions>(new[] { "-a", "127.0.0.1", "-p", "x" }));
        }
    }
}
