using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using StrategyManagerPanel;
using StrategyManagerPanel.AdditionalScreens;
using StrategyManagerPanel.Management;
using StrategyManagerPanel.Service;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using ß;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the strategy manager (061), whose panel class is not in the repo: connects a vendor, creates
    /// the manager as its panel would, over the platform's strategies made from the script named (count= of them; the
    /// inputs are set on the first), then runs the panel's jobs in the order given and prints what its tables show.
    /// </summary>
    public static class StrategyManagerCommands
    {
        public const string Usage = "strategies <vendor> [data=FILE] [Setting=value ...] strategy=STRATEGY [count=N] [strategy.Input=value ...] JOB ...   the strategy manager over the platform's strategies; JOBs in order: list, start=ROW|all, stop=ROW|all, wait=SECONDS, delete=ROW, copy=ROW, paste=ROW, save=ROW:CATEGORY, load=ROW:CATEGORY, logs=ROW, metrics=ROW, mode=metrics|logs[,...] (ROW: the name a row shows)";

        private static readonly string[] JobNames = { "list", "start", "stop", "wait", "delete", "copy", "paste", "save", "load", "logs", "metrics", "mode" };

        private static bool IsJob(string arg) => JobNames.Contains(arg.Split('=')[0]);

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(1).Where(a => !IsJob(a)));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            options.Remove("strategy", out string strategyName);
            int count = options.Remove("count", out string countText) ? int.Parse(countText, CultureInfo.InvariantCulture) : 1;
            var inputs = options.Where(o => o.Key.StartsWith("strategy.")).ToDictionary(o => o.Key.Substring(9), o => o.Value);
            foreach (string key in inputs.Keys)
                options.Remove("strategy." + key);

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            var manager = new StrategyManager();
            var rows = new List<StrategyManagerItem>();
            manager.StrategyAdded += rows.Add;
            manager.StrategyRemoved += row => rows.Remove(row);
            try
            {
                var type = registry.Find("strategy", strategyName);
                var info = Core.Instance.Strategies.All.First(i => i.Type == type);
                for (int i = 0; i < count; i++)
                    manager.CreateStrategy(info);
                ConnectionCommands.SetInputs(rows[0].Strategy, inputs, connection);
                Jobs(manager, rows, args.Skip(1).Where(IsJob), Console.Out);
                return 0;
            }
            finally
            {
                manager.StopAll();
                SpinWait.SpinUntil(() => !manager.HasWorkingStrategies, TimeSpan.FromSeconds(5));
                ((IDisposable)manager).Dispose();
                connection.Disconnect();
            }
        }

        /// <summary>The panel's jobs on the manager's rows, in order, as the user asks for them.</summary>
        internal static void Jobs(StrategyManager manager, IList<StrategyManagerItem> rows, IEnumerable<string> jobs, TextWriter output)
        {
            var mode = new StrategyManagerModeControl();
            StrategyManagerItem Row(string name) => rows.FirstOrDefault(r => r.CustomStrategyName == name) ?? throw new ArgumentException($"No strategy row named '{name}'");
            foreach (string job in jobs)
            {
                string[] parts = job.Split('=', 2);
                string value = parts.Length > 1 ? parts[1] : null;
                switch (parts[0])
                {
                    case "list":
                        foreach (var row in rows.Select(r => new StrategyRow(r)))
                            output.WriteLine("row: " + string.Join(" | ", row.ColumnsDefinition.Select((c, i) => $"{c.Name}={row.GetCellValue(i).Item1}")));
                        break;
                    case "start":
                    case "stop":
                        var targets = value == "all" ? rows.ToList() : new List<StrategyManagerItem> { Row(value) };
                        bool starting = parts[0] == "start";
                        if (value == "all" && starting)
                            manager.StartAll();
                        else if (value == "all")
                            manager.StopAll();
                        else
                            output.WriteLine($"{parts[0]} {value}: {(starting ? targets[0].Start() : targets[0].Stop())}");
                        SpinWait.SpinUntil(() => targets.All(t => t.IsRunning == starting), TimeSpan.FromSeconds(5));
                        foreach (var target in targets)
                            output.WriteLine($"{target.CustomStrategyName}: {target.Strategy.State} {target.CurrentActiveActionText}");
                        break;
                    case "wait":
                        Thread.Sleep(TimeSpan.FromSeconds(double.Parse(value, CultureInfo.InvariantCulture)));
                        break;
                    case "delete":
                        StrategyManager.DeleteStrategy(Row(value).Strategy);
                        output.WriteLine($"deleted {value}: {rows.Count} rows left");
                        break;
                    case "copy":
                        manager.CopySettings(Row(value));
                        output.WriteLine($"copied the settings of {value}");
                        break;
                    case "paste":
                    case "load":
                        string[] names = value.Split(':', 2);
                        var pasted = Row(names[0]);
                        IList<SettingItem> settings = null;
                        bool found = parts[0] == "paste"
                            ? manager.TryGetCopiedSettings(pasted.Strategy.Key, out settings)
                            : (settings = StrategyManagerPanelSettings.Instance.GetCategories(pasted.Strategy.Key).FirstOrDefault(c => c.Name == names[1])?.GetParameters()) != null;
                        if (found)
                            pasted.Strategy.Settings = settings;
                        output.WriteLine($"{parts[0]} {value}: " + (found ? string.Join(", ", pasted.Strategy.Settings.Select(s => $"{s.Name}={s.Value}")) : "nothing to take for its script"));
                        break;
                    case "save":
                        string[] category = value.Split(':', 2);
                        var saved = Row(category[0]);
                        output.WriteLine($"save {value}: {StrategyManagerPanelSettings.Instance.AddCategory(saved.Strategy.Key, category[1], saved.Strategy.Settings)}");
                        break;
                    case "logs":
                        var selected = Row(value);
                        manager.SelectStrategy(selected.Strategy);
                        foreach (var log in selected.Logs.Select(l => new StrategyLogItem(l)).ToList())
                            output.WriteLine($"log: {log.GetCellValue(StrategyLogItem.DATE_COLUMN_INDEX).Item2} {log.GetCellValue(StrategyLogItem.EVENT_COLUMN_INDEX).Item1}");
                        break;
                    case "metrics":
                        var measured = Row(value);
                        using (Publish(measured.Strategy))
                        {
                            measured.ClearMetricsList();
                            foreach (var metric in measured.MetricsList.Select(m => new StrategyMetricItem(new StrategyMetric { Name = m.Name, Value = m.FormatMetricValue() })))
                                output.WriteLine($"metric: {metric.GetCellValue(StrategyMetricItem.LENGTH_COLUMN_INDEX).Item1} = {metric.GetCellValue(StrategyMetricItem.VALUE_COLUMN_INDEX).Item1}");
                        }
                        break;
                    case "mode":
                        // The panel hands its mode to the popup under the popup's parameter key; each id is the user's click on that check box.
                        var window = NativeWindow.Open(typeof(StrategyManagerModePopupScreen), new PluginParameters().Add("쓷", mode));
                        foreach (string id in value.Split(','))
                            window.Browser.RaiseEvent(id + "_value", "change", !bool.Parse(window.Browser[id + "_value"].Values["SetChecked"]));
                        window.Close();
                        output.WriteLine($"mode: metrics table {mode.IsMetricsTableVisible}, logs table {mode.IsLogsTableVisible}");
                        break;
                }
            }
        }

        /// <summary>The platform publishes a strategy's metrics (those that are numbers) on the meter that the panel's entry
        /// collects: the panel's name, the script's key and the strategy's id.</summary>
        private static Meter Publish(Strategy strategy)
        {
            var meter = new Meter($"{nameof(StrategyManagerPanel)}::{strategy.Key}::{strategy.Id}");
            foreach (string name in strategy.GetMetrics().Where(m => m.Value is bool or int or long or double).Select(m => m.Name))
                meter.CreateObservableGauge(name, () => Convert.ToDouble(strategy.GetMetrics().First(m => m.Name == name).Value, CultureInfo.InvariantCulture));
            return meter;
        }
    }
}
