using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the local storages: opens a registered storage on a database file, saves
    /// the interval that the run gives it (a JSON file of the storage's Save argument) and prints what
    /// the storage reads back for it: Load and GetInfo, whose arguments are taken from the saved interval's
    /// properties of the same names (its Interval, and its Description where the storage keys by one).
    /// </summary>
    public static class StorageCommands
    {
        private static readonly JsonSerializerOptions Json = new()
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Converters = { new JsonStringEnumConverter() },
            // Messages made for one symbol (new MessageOrderHistory(symbolId)) are created as the storages
            // create them, and their properties, the symbol's included, are then set from the file.
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { CreateBySymbolId } },
        };

        private static void CreateBySymbolId(JsonTypeInfo info)
        {
            var constructor = info.Kind == JsonTypeInfoKind.Object && info.CreateObject == null ? info.Type.GetConstructor(new[] { typeof(string) }) : null;
            if (constructor != null)
                info.CreateObject = () => constructor.Invoke(new object[] { null });
        }

        public static int Run(ModuleRegistry registry, string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: storage <storage> <database file> <interval.json>");
                return 2;
            }

            var type = registry.Find("storage", args[0]);
            object storage = Activator.CreateInstance(type);
            type.GetMethod("Connect").Invoke(storage, new object[] { args[1] });
            try
            {
                var save = type.GetMethod("Save");
                object interval = JsonSerializer.Deserialize(File.ReadAllText(args[2]), save.GetParameters()[0].ParameterType, Json);
                save.Invoke(storage, new[] { interval });

                Console.WriteLine("Load:");
                Console.WriteLine(JsonSerializer.Serialize(Call(storage, "Load", interval), Json));
                Console.WriteLine("GetInfo:");
                Console.WriteLine(JsonSerializer.Serialize(Call(storage, "GetInfo", interval), Json));
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.Message);
                return 1;
            }
            finally
            {
                type.GetMethod("Disconnect").Invoke(storage, null);
            }
            return 0;
        }

        private static object Call(object storage, string name, object interval)
        {
            var method = storage.GetType().GetMethod(name);
            var arguments = method.GetParameters()
                .Select(p => interval.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(interval))
                .ToArray();
            return method.Invoke(storage, arguments);
        }
    }
}
