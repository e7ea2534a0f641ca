using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Storage;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;

namespace PlatformHost
{
    /// <summary>
    /// What the platform does at start-up: loads the module assemblies that sit beside it (those that
    /// reference the platform's layers) and registers what each offers, by the same conventions the
    /// platform uses: vendors by their static GetVendorMetaData, plug-ins by their static GetInfo,
    /// and the subclasses of the platform's extension bases.
    /// </summary>
    public class ModuleRegistry
    {
        private static readonly string[] PlatformAssemblies = { "TradingPlatform.BusinessLayer", "TradingPlatform.PresentationLayer" };

        /// <summary>Kind of offer, keyed by the platform base type or interface that marks it.</summary>
        private static readonly (string Kind, string BaseName)[] Kinds =
        {
            ("history aggregation", "HistoryAggregation"),
            ("history processor", "HistoryProcessor"),
            ("placing strategy", "OrderPlacingStrategy"),
            ("strategy", "Strategy"),
            ("indicator", "Indicator"),
            ("storage", "SQLiteStorage"),
            ("logger", "ILogger"),
        };

        public List<Assembly> Modules { get; } = new List<Assembly>();

        /// <summary>Registered offers: kind, name, type.</summary>
        public List<(string Kind, string Name, Type Type)> Offers { get; } = new List<(string, string, Type)>();

        public static ModuleRegistry Load(string folder)
        {
            var registry = new ModuleRegistry();
            foreach (string path in Directory.GetFiles(folder, "*.dll").OrderBy(p => p, StringComparer.Ordinal))
            {
                string name = Path.GetFileNameWithoutExtension(path);
                if (PlatformAssemblies.Contains(name) || !ReferencesPlatform(path))
                    continue;
                registry.Register(Assembly.Load(AssemblyName.GetAssemblyName(path)));
            }
            return registry;
        }

        private static bool ReferencesPlatform(string path)
        {
            using var stream = File.OpenRead(path);
            using var pe = new PEReader(stream);
            if (!pe.HasMetadata)
                return false;
            var reader = pe.GetMetadataReader();
            return reader.AssemblyReferences.Any(h => PlatformAssemblies.Contains(reader.GetString(reader.GetAssemblyReference(h).Name)));
        }

        public void Register(Assembly module)
        {
            this.Modules.Add(module);
            Type[] types;
            try { types = module.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }

            foreach (var type in types.Where(t => !t.IsAbstract || t.IsSealed).OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
                if (!type.IsGenericTypeDefinition && type.GetMethod("GetVendorMetaData", statics, Type.EmptyTypes) != null)
                    this.Offers.Add(("vendor", type.Name, type));
                if (!type.IsAbstract && !type.IsGenericTypeDefinition && type.GetMethod("GetInfo", statics, Type.EmptyTypes) != null && Derives(type, "Plugin"))
                    this.Offers.Add(("plug-in", type.Name, type));
                if (type.IsAbstract || type.IsGenericTypeDefinition)
                    continue;
                RegisterLocalStorage(type);
                foreach (var (kind, baseName) in Kinds)
                {
                    if (Derives(type, baseName))
                    {
                        this.Offers.Add((kind, type.Name, type));
                        RegisterScript(kind, type, module.GetName().Name);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The platform reads trades and order history files (a backtest's results) through the local
        /// storages that modules offer.
        /// </summary>
        private static void RegisterLocalStorage(Type type)
        {
            if (typeof(IUserTradesLocalStorage).IsAssignableFrom(type))
                UsersTradesStorage.CreateLocalStorage ??= () => (IUserTradesLocalStorage)Activator.CreateInstance(type);
            if (typeof(IOrdersHistoryLocalStorage).IsAssignableFrom(type))
                OrdersHistoryStorage.CreateLocalStorage ??= () => (IOrdersHistoryLocalStorage)Activator.CreateInstance(type);
        }

        /// <summary>The platform offers the strategies and indicators of its modules (kept in the module's folder).</summary>
        private static void RegisterScript(string kind, Type type, string module)
        {
            if (kind == "strategy")
                Core.Instance.Strategies.Register(type, module);
            else if (kind == "indicator")
                Core.Instance.Indicators.Register(type, module);
        }

        /// <summary>
        /// What the platform does with its loggers when it starts: each registered logger is configured on its own folder
        /// under the platform's logs folder and added to Core's loggers, whose history the event log reads.
        /// </summary>
        public List<ILogger> SetUpLoggers()
        {
            var loggers = new List<ILogger>();
            foreach (var offer in this.Offers.Where(o => o.Kind == "logger"))
            {
                var logger = (ILogger)Activator.CreateInstance(offer.Type);
                logger.Configure(new LoggerConfig { LoggerName = offer.Name, OutputFolderPath = Path.Combine(FilesHelper.PathLogsFolder, offer.Name) + Path.DirectorySeparatorChar });
                Core.Instance.Loggers.Add(logger);
                loggers.Add(logger);
            }
            return loggers;
        }

        private static bool Derives(Type type, string baseName)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
                if (t.Name == baseName && PlatformAssemblies.Contains(t.Assembly.GetName().Name))
                    return true;
            return type.GetInterfaces().Any(i => i.Name == baseName && PlatformAssemblies.Contains(i.Assembly.GetName().Name));
        }

        /// <summary>Finds an offer by kind and type name (or full name).</summary>
        public Type Find(string kind, string name) =>
            this.Offers.FirstOrDefault(o => o.Kind == kind && (o.Name == name || o.Type.FullName == name)).Type
            ?? throw new ArgumentException($"No {kind} named '{name}' is registered.");

        public void Print(TextWriter output)
        {
            output.WriteLine($"Modules loaded: {this.Modules.Count}");
            foreach (var group in this.Offers.GroupBy(o => o.Kind))
            {
                output.WriteLine($"{group.Key}s:");
                foreach (var offer in group)
                    output.WriteLine($"  {offer.Name}  ({offer.Type.Assembly.GetName().Name})");
            }
        }
    }
}
