/*
 * Stores volume analysis intervals in a SQLite file through the SQLiteStorage base, with Connect,
 * Save, Load, Delete and GetInfo each running as one ExecuteTransaction callback. Connect must run
 * first, since it opens the file and brings the schema to CURRENT_VERSION. Each description maps
 * to a numeric id. Data rows are keyed by that id and a tick range, and a separate set of stored
 * intervals, kept per id and price-level flag, records which ranges are covered.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using SQLiteVolumeAnalysisLocalStorage.Extensions;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.VolumeAnalysis.Storage;

namespace SQLiteVolumeAnalysisLocalStorage
{
    public class SQLiteVolumeAnalysisLocalStorage : SQLiteStorage, IVolumeAnalysisLocalStorage
    {
        /// <summary>
        /// Schema version that Connect records in the file after creating or migrating it.
        /// </summary>
        internal const int CURRENT_VERSION = 2;

        public override void Connect(string filePath)
        {
            base.Connect(filePath);

            LogErrorAction = ex => Core.Instance.Loggers.Log(ex);

            ExecuteTransaction((connection, transaction) =>
            {
                int version = connection.GetVersion();
                // Version 0 marks a file with no schema yet, so the tables are created; an older
                // file, e.g. version 1, is migrated from 1 to 2 instead.
                if (version == 0)
                {
                    connection.InitializeDatabase(transaction);
                }
                else if (version < CURRENT_VERSION)
                {
                    connection.Migrate(transaction, version, CURRENT_VERSION);
                }

                // Runs on every branch, including a fresh initialize, so the file records
                // CURRENT_VERSION once the transaction commits.
                connection.SetVersion(transaction, CURRENT_VERSION);
            });
        }

        public void Disconnect()
        { }

        public void Save(VolumeAnalysisInterval volumeAnalysisInterval)
        {
            ExecuteTransaction((connection, transaction) =>
            {
                // An unseen description gets a new id, so Save does not fail on a missing
                // description, unlike Load and Delete.
                int descriptionId = connection.GetDescriptionId(transaction, volumeAnalysisInterval.Description) ??
                                    connection.CreateDescription(transaction, volumeAnalysisInterval.Description);

                // Rows already stored between the interval's From and To ticks are removed first,
                // so the new data replaces them rather than duplicating them.
                connection.DeleteData(transaction, descriptionId, volumeAnalysisInterval.Interval.From.Ticks, volumeAnalysisInterval.Interval.To.Ticks);

                if (volumeAnalysisInterval.Description.IncludePriceLevels)
                {
                    connection.SaveDataWithLevels(transaction, volumeAnalysisInterval.VolumeAnalysis, descriptionId);
                }
                else
                {
                    connection.SaveData(transaction, volumeAnalysisInterval.VolumeAnalysis, descriptionId);
                }

                // Stored intervals for this id and price-level flag are combined with the newly
                // saved one and passed through Optimize, then the whole set is rewritten by the
                // two calls below.
                var intervalsClosed = connection
                    .LoadIntervals(transaction, descriptionId, volumeAnalysisInterval.Description.IncludePriceLevels)
                    .Concat(new[] { volumeAnalysisInterval.Interval })
                    .Optimize();

                connection.DeleteIntervals(transaction, descriptionId, volumeAnalysisInterval.Description.IncludePriceLevels);
                connection.SaveIntervals(transaction, intervalsClosed, descriptionId, volumeAnalysisInterval.Description.IncludePriceLevels);
            });
        }

        public VolumeAnalysisInterval Load(VolumeAnalysisDescription description, Interval<DateTime> interval)
        {
            var volumeAnalysisWithPriceLevels = new List<VolumeAnalysisData>();
            ExecuteTransaction((connection, transaction) =>
            {
                int? descriptionId = connection.GetDescriptionId(transaction, description);
                // An unknown description throws out of the callback, whereas GetInfo just returns
                // empty info.
                if (descriptionId == null)
                {
                    throw new SQLiteStorageException($"Can't find description {description}");
                }

                if (description.IncludePriceLevels)
                {
                    // ToList reads all rows while the transaction is still open.
                    volumeAnalysisWithPriceLevels = connection.LoadDataWithPriceLevels(transaction, descriptionId.Value, interval).ToList();
                }
                else
                {
                    volumeAnalysisWithPriceLevels = connection.LoadData(transaction, descriptionId.Value, interval).ToList();
                }
            });
            // The result echoes the requested interval even when stored data covers only part of
            // it; GetInfo reports actual coverage.
            var result = new VolumeAnalysisInterval
            {
                Description = description,
                Interval = interval,
                VolumeAnalysis = volumeAnalysisWithPriceLevels
            };

            return result;
        }

        public void Delete(VolumeAnalysisDescription description, Interval<DateTime> interval)
        {
            ExecuteTransaction((connection, transaction) =>
            {
                int? descriptionId = connection.GetDescriptionId(transaction, description);
                if (descriptionId == null)
                {
                    throw new SQLiteStorageException($"Can't find description {description}");
                }
                // Only data inside the range is removed, and the stored intervals for this
                // description and price-level flag keep their parts outside it, e.g. stored [10,30]
                // less [15,20] gives [10,15] and [20,30].
                var intervalsLeft = connection
                    .LoadIntervals(transaction, descriptionId.Value, description.IncludePriceLevels)
                    .SelectMany(stored => stored.Missing(new[] { interval }))
                    .ToList();

                // Bounds are compared in ticks, the same units Save passes to DeleteData.
                connection.DeleteData(transaction, descriptionId.Value, interval.From.Ticks, interval.To.Ticks);
                // The remaining intervals were computed before any delete and now replace the
                // whole stored set for this id and flag.
                connection.DeleteIntervals(transaction, descriptionId.Value, description.IncludePriceLevels);
                connection.SaveIntervals(transaction, intervalsLeft, descriptionId.Value, description.IncludePriceLevels);
            });
        }

        public VolumeAnalysisStorageInfo GetInfo(VolumeAnalysisDescription description)
        {
            var result = new VolumeAnalysisStorageInfo();

            ExecuteTransaction((connection, transaction) =>
            {
                int? descriptionId = connection.GetDescriptionId(transaction, description);
                if (descriptionId == null)
                {
                    // With no such description, StoredIntervals keeps whatever default
                    // VolumeAnalysisStorageInfo gives it.
                    return;
                }

                result.StoredIntervals = connection.LoadIntervals(transaction, descriptionId.Value, description.IncludePriceLevels).ToList();
            });

            return result;
        }

        protected override SQLiteConnectionStringBuilder CreateBuilder(string filePath)
        {
            var result = base.CreateBuilder(filePath);
            // SQLite leaves foreign key enforcement off on each connection unless asked, so every
            // connection built from this string turns it on.
            result.ForeignKeys = true;
            return result;
        }
    }
}
