// Stand-in for the backtesting console that the console connection (049) starts: listens where its options say.
using System.Threading;
using CommandLine;
using ConsoleStartup;

namespace BacktestingConsole
{
    public static class Program
    {
        public static int Main(string[] args) => Parser.Default.ParseArguments<ConsoleStartupOptions>(args).MapResult(options =>
        {
            using var server = new BacktestingConsoleServer(options.SocketAddress, options.SocketPort);
            server.Stopped.Wait();
            return 0;
        }, _ => 2);
    }
}
