/*
 * Builds gateway connection settings from configuration files embedded as resources, and logs
 * administrative alerts from the API. ServerConfigurationProvider parses every matching resource
 * in parallel at construction, turning each into a ServerConfiguration. These are held in a
 * concurrent dictionary keyed by a name derived from the resource name. GetItems turns that
 * dictionary into sorted choices, and Get returns the configuration for a chosen key.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using System.Reflection;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using com.omnesys.rapi;
using System.Net.NetworkInformation;

namespace GarmevioVendor
{
    /// <summary>
    /// Receives administrative alerts and writes each one, formatted by its own Dump, to the
    /// platform log at System level.
    /// </summary>
    class GarmevioAdmCallbacks : AdmCallbacks
    {
        public override void Alert(AlertInfo oInfo)
        {
            var builder = new StringBuilder();
            oInfo.Dump(builder);
            Core.Instance.Loggers.Log(builder.ToString(), LoggingLevel.System);
        }
    }

    /// <summary>
    /// Plain holder of one gateway's names and connection points. The setters do no validation, so
    /// a property stays null when a file omits it.
    /// </summary>
    class ServerConfiguration
    {
        string systemName;
        string gatewayName;

        string admCnnctPt;
        string dmnSrvrAddr;
        string domainName;
        string licSrvrAddr;
        string locBrokAddr;
        string loggerAddr;
        string cnnctPt;
        string mdCnnctPt;
        string mdCnnctPtAggregated;
        string ihCnnctPt;
        string tsCnnctPt;
        string pnlCnnctPt;

        public string SystemName { get => systemName; set => systemName = value; }

        public string GatewayName { get => gatewayName; set => gatewayName = value; }

        public string REngineParamsAdmCnnctPt { get => admCnnctPt; set => admCnnctPt = value; }

        public string REngineParamsDmnSrvrAddr { get => dmnSrvrAddr; set => dmnSrvrAddr = value; }

        public string REngineParamsDomainName { get => domainName; set => domainName = value; }

        public string REngineParamsLicSrvrAddr { get => licSrvrAddr; set => licSrvrAddr = value; }

        public string REngineParamsLocBrokAddr { get => locBrokAddr; set => locBrokAddr = value; }

        public string REngineParamsLoggerAddr { get => loggerAddr; set => loggerAddr = value; }

        public string sCnnctPt { get => cnnctPt; set => cnnctPt = value; }

        public string sMdCnnctPt { get => mdCnnctPt; set => mdCnnctPt = value; }

        public string sMdCnnctPtAggregated { get => mdCnnctPtAggregated; set => mdCnnctPtAggregated = value; }

        public string sIhCnnctPt { get => ihCnnctPt; set => ihCnnctPt = value; }

        public string sTsCnnctPt { get => tsCnnctPt; set => tsCnnctPt = value; }

        public string sPnLCnnctPt { get => pnlCnnctPt; set => pnlCnnctPt = value; }

        public ServerConfiguration() { }


        /// <summary>
        /// Copies each of the fourteen properties one at a time. A property added to the class must
        /// also be added here, or copies will lose it.
        /// </summary>
        public ServerConfiguration(ServerConfiguration other)
        {
            SystemName = other.SystemName;
            GatewayName = other.GatewayName;

            REngineParamsAdmCnnctPt = other.REngineParamsAdmCnnctPt;
            REngineParamsDmnSrvrAddr = other.REngineParamsDmnSrvrAddr;
            REngineParamsDomainName = other.REngineParamsDomainName;
            REngineParamsLicSrvrAddr = other.REngineParamsLicSrvrAddr;
            REngineParamsLocBrokAddr = other.REngineParamsLocBrokAddr;
            REngineParamsLoggerAddr = other.REngineParamsLoggerAddr;

            sCnnctPt = other.sCnnctPt;
            sMdCnnctPt = other.sMdCnnctPt;
            sMdCnnctPtAggregated = other.sMdCnnctPtAggregated;
            sIhCnnctPt = other.sIhCnnctPt;
            sTsCnnctPt = other.sTsCnnctPt;
            sPnLCnnctPt = other.sPnLCnnctPt;
        }
    }

    sealed partial class ServerConfigurationProvider
    {
        /// <summary>
        /// The Parallel.ForEach in the constructor writes to this concurrently, so it has to stay a
        /// concurrent collection.
        /// </summary>
        readonly ConcurrentDictionary<string, ServerConfiguration> configurations;

        public ServerConfigurationProvider()
        {
            configurations = new ConcurrentDictionary<string, ServerConfiguration>();

            var assembly = Assembly.GetExecutingAssembly();

            // Selects embedded resources by a name prefix and suffix and parses each one on a
            // worker thread. An exception in any of them reaches the constructor's caller wrapped
            // in an AggregateException.
            Parallel.ForEach(assembly.GetManifestResourceNames()
                .Where(name => name.StartsWith(a.n.쓴쒬())).Where(name => name.EndsWith(a.n.쓴쒨())).ToArray(), resourceName =>
            {
                using (var stream = assembly.GetManifestResourceStream(resourceName))
                using (var reader = new StreamReader(stream))
                {
                    // The first two lines must hold the system and gateway names after a
                    // separator. A line without the separator makes index 1 throw, and a missing
                    // line makes ReadLine return null and throw.
                    var configuration = new ServerConfiguration
                    {
                        SystemName = reader.ReadLine().Split(a.n.쓴쓱(), StringSplitOptions.None)[1].Trim(),
                        GatewayName = reader.ReadLine().Split(a.n.쓴쓱(), StringSplitOptions.None)[1].Trim(),
                    };

                    // Derives the key by removing one substring, replacing another, and keeping
                    // the last segment after the split. When two resources reduce to the same key,
                    // whichever finishes last is kept.
                    var key = resourceName.Replace(a.n.쓴쓃(), string.Empty)
                        .Replace(a.n.쓢쓂(), a.n.쓴쒡())
                        .Split(a.n.쓢쒗(), StringSplitOptions.None).Last();

                    // Lines are ignored until one equals the section marker. After that the rest
                    // of the file is read as settings, because nothing resets this flag. Empty
                    // lines and lines with the comment prefix are skipped throughout.
                    var inSection = default(bool);
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        if (!string.IsNullOrEmpty(line) && !line.StartsWith(a.n.쓴쒪()))
                            if (!inSection)
                                inSection = line == a.n.쓴쓟();
                            else
                            {
                                line = line.Trim();
                                // Only lines with the setting prefix are parsed. Leading '*'
                                // characters are stripped, and the line is split into a name and a
                                // value. With one substring removed, the name must exactly equal a
                                // ServerConfiguration property name.
                                if (line.StartsWith(a.n.쓴쒣()))
                                {
                                    line = line.TrimStart('*');
                                    var parts = line.Split(a.n.쓴쒐(), StringSplitOptions.None);
                                    // Names that match no case are ignored, and a repeated name
                                    // overwrites the earlier value. A matched line with no value
                                    // part throws on parts[1].
                                    switch (parts[0].Trim().Replace(a.n.쓢쒗(), string.Empty))
                                    {
                                        case nameof(ServerConfiguration.REngineParamsAdmCnnctPt):
                                            configuration.REngineParamsAdmCnnctPt = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.REngineParamsDmnSrvrAddr):
                                            configuration.REngineParamsDmnSrvrAddr = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.REngineParamsDomainName):
                                            configuration.REngineParamsDomainName = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.REngineParamsLicSrvrAddr):
                                            configuration.REngineParamsLicSrvrAddr = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.REngineParamsLocBrokAddr):
                                            configuration.REngineParamsLocBrokAddr = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.REngineParamsLoggerAddr):
                                            configuration.REngineParamsLoggerAddr = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.sCnnctPt):
                                            configuration.sCnnctPt = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.sMdCnnctPt):
                                            // A market-data value containing the marker is cut at
                                            // the separator and stored as the aggregated
                                            // connection point instead. In that case sMdCnnctPt is
                                            // left unset by this line.
                                            var value = parts[1].Trim();
                                            if (value.Contains(a.n.쓴쒈()))
                                                configuration.sMdCnnctPtAggregated = value.Split(a.n.쓢쓂(), StringSplitOptions.None).FirstOrDefault();
                                            else configuration.sMdCnnctPt = value;
                                            break;

                                        case nameof(ServerConfiguration.sIhCnnctPt):
                                            configuration.sIhCnnctPt = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.sTsCnnctPt):
                                            configuration.sTsCnnctPt = parts[1].Trim();
                                            break;

                                        case nameof(ServerConfiguration.sPnLCnnctPt):
                                            configuration.sPnLCnnctPt = parts[1].Trim();
                                            break;
                                    }
                                }
                            }
                    }
                    // Stored only once the whole resource has been read, so Get and GetItems never
                    // return a half-filled configuration.
                    configurations[key] = configuration;
                }
            });
        }

        public List<SelectItem> GetItems()
        {
            // The display text joins the system and gateway names with a separator, and the value
            // is the key for Get. Items are sorted by text, and an empty dictionary gives an empty
            // list.
            return configurations.Select(pair => new SelectItem(pair.Value.SystemName + a.n.쓢쓂() + pair.Value.GatewayName, pair.Key)).OrderBy(item => item.Text).ToList();
        }

        public ServerConfiguration Get(string key)
        {
            // Returns null for an unknown key, so callers must check the result. A null key makes
            // TryGetValue throw ArgumentNullException.
            if (configurations.TryGetValue(key, out var configuration)) return configuration;
            else return null;
        }
    }
}
