/*
 * Keeps order history in a local SQLite file, together with a table of the time ranges already
 * stored, so the cached periods can be listed with GetInfo. Connect must run first: it creates or
 * migrates the schema and stamps the version. Save replaces the orders in a range and merges that
 * range into the stored list. Load reads the orders whose last update time lies in [From, To), and
 * Delete removes them and trims the stored ranges. Each public operation runs inside one
 * ExecuteTransaction call, so the orders table and the range table change together, and times are
 * kept as tick counts that are read back as UTC.
 */
namespace SQLiteOrdersHistoryLocalStorage;

using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage;


public sealed class SQLiteOrdersHistoryLocalStorage : SQLiteStorage, IOrdersHistoryLocalStorage
{
	#region Constants

	/// <summary>
	/// Table of order rows; DeleteHistory and the query in Load filter it by last_update_time
	/// ticks.
	/// </summary>
	private const string TABLE_NAME                 = "ORDERS_HISTORY";
	/// <summary>
	/// Table of stored time ranges, one row per range, each with from and to tick columns. Callers
	/// always delete the whole table and write it again rather than editing single rows.
	/// </summary>
	private const string TABLE_REQUEST              = "REQUEST";

	// message fields
	private const string ORDER_ID                   = "order_id";
	private const string SYMBOL_ID                  = "symbol_id";
	private const string ACCOUNT_ID                 = "account_id";
	private const string LAST_UPDATE_TIME           = "last_update_time";
	private const string STATUS                     = "status";
	private const string ORIGINAL_STATUS            = "original_status";
	private const string ORDER_TYPE_ID              = "order_type_id";
	private const string TOTAL_QUANTITY             = "total_quantity";
	private const string FILLED_QUANTITY            = "filled_quantity";
	private const string SIDE                       = "side";
	private const string TIME_IN_FORCE              = "time_in_force";
	private const string EXPIRATION_TIME            = "expiration_time";
	private const string PRICE                      = "price";
	private const string TRIGGER_PRICE              = "trigger_price";
	private const string TRAIL_OFFSET               = "trail_offset";
	private const string AVERAGE_FILL_PRICE         = "average_fill_price";
	private const string POSITION_ID                = "position_id";
	private const string GROUP_ID                   = "group_id";
	private const string COMMENT                    = "comment";

	/// <summary>
	/// Column names of the range table; LoadIntervals reads rows by these names.
	/// </summary>
	private const string FROM                       = "from";
	private const string TO                         = "to";

	/// <summary>
	/// Schema version written by Connect after it creates or migrates the tables.
	/// </summary>
	internal const int CURRENT_VERSION              = 1;

	#endregion Constants

	/// <summary>
	/// Migration steps keyed by the version they bring the schema to; Migrate skips any version
	/// that has no entry.
	/// </summary>
	private static readonly Dictionary<int, MigrationAction> migrationsCache = [];

	public override void Connect(string filePath)
	{
		base.Connect(filePath);
			
		// Set after base.Connect, so it applies to the schema transaction below and to every later
		// operation.
		LogErrorAction = ex => Core.Instance.Loggers.Log(ex);

		ExecuteTransaction((connection, transaction) => 
		{
			int version = connection.GetVersion();
			// Version 0 means a new file, so the tables are created. A lower version is migrated
			// step by step. A stored version above CURRENT_VERSION takes neither branch.
			if (version == 0)
				InitializeDatabase(connection, transaction);
			else if (version < CURRENT_VERSION)
				Migrate(connection, transaction, version, CURRENT_VERSION);

			// Runs in every case, so after a successful Connect the file always reports
			// CURRENT_VERSION.
			connection.SetVersion(transaction, CURRENT_VERSION);
		});
	}


	public void Disconnect()
	{
	}

	public OrdersHistoryStorageInfo GetInfo()
	{
		OrdersHistoryStorageInfo info = new();
		ExecuteTransaction((connection, transaction) =>
		{ 
			// The ranges are read inside a transaction, so they match the last committed Save or
			// Delete.
			info.StoredIntervals = LoadIntervals(connection, transaction).ToList();
		});
		return info;
	}

	public void Save(OrdersHistoryInterval interval)
	{
		ExecuteTransaction((connection, transaction) =>
		{
			// Orders already stored in the range are removed first, so saving the same range twice
			// leaves one copy of each row, not two.
			DeleteHistory(connection, transaction, interval.Interval.From.Ticks, interval.Interval.To.Ticks);

			SaveHistory(connection, transaction, interval.OrdersHistory);


			// LoadIntervals returns a filled list, so the old ranges are already in memory before
			// DeleteIntervals clears the table. The new range is appended and the combined list
			// passes through Optimize before being written back.
			var intervals = LoadIntervals(connection, transaction).Concat([interval.Interval]).Optimize();
			DeleteIntervals(connection, transaction);
			SaveIntervals(connection, transaction, intervals);
		});
	}

	public OrdersHistoryInterval Load(Interval<DateTime> interval)
	{
		// The bounds are quoted tick values. Because the column has INTEGER affinity, SQLite
		// compares them as numbers. The lower bound is included and the upper one excluded, the
		// same rule DeleteHistory uses.
		string sqlQuery = $"SELECT {ORDER_ID},{SYMBOL_ID},{ACCOUNT_ID},{LAST_UPDATE_TIME},{STATUS},{ORIGINAL_STATUS},{ORDER_TYPE_ID},{TOTAL_QUANTITY},{FILLED_QUANTITY},{SIDE},{TIME_IN_FORCE},{EXPIRATION_TIME},{PRICE},{TRIGGER_PRICE},{TRAIL_OFFSET},{AVERAGE_FILL_PRICE},{POSITION_ID},{GROUP_ID},{COMMENT} " +
						    $"FROM {TABLE_NAME} WHERE {LAST_UPDATE_TIME} >= '{interval.From.Ticks}' AND {LAST_UPDATE_TIME} < '{interval.To.Ticks}'";
		List<MessageOrderHistory> history = [];
		ExecuteTransaction((connection, transaction) =>
		{
			using var command = connection.CreateCommand(sqlQuery).WithTransaction(transaction);
			using var reader = command.ExecuteReader();
			/*SELECT  order_id,     //0
					symbol_id,    //1
					account_id,   //2
					LAST_UPDATE_TIME,   //3
					status,       //4
					original_status,     //5
					order_type_id,   //6
					total_quantity,   //7
					filled_quantity,   //8
					side,       //9
					time_in_force,   //10
					expiration_time,  //11
					price,       //12
					trigger_price,   //13
					trail_offset,   //14
					average_fill_price, //15
					position_id,    //16
					group_id,     //17
					comment      //18*/
			while (reader.Read())
			{
				// Columns read without an IsDBNull check must hold non-null values, or the getter
				// throws. Nullable price columns become NaN, and nullable text columns become
				// empty strings.
				history.Add(
					new MessageOrderHistory(reader.GetString(1))
					{
						OrderId          = reader.GetString(0),
						AccountId        = reader.GetString(2),
						LastUpdateTime   = new DateTime(reader.GetInt64(3), DateTimeKind.Utc),
						Status           = (OrderStatus)reader.GetInt64(4),
						OriginalStatus   =     reader.IsDBNull(5) ? string.Empty : reader.GetString(5),
						OrderTypeId      = reader.GetString(6),
						TotalQuantity    = reader.GetDouble(7),
						FilledQuantity   = reader.GetDouble(8),
						Side             = (Side)reader.GetInt64(9),
						TimeInForce      = (TimeInForce)reader.GetInt64(10),
						ExpirationTime   = new DateTime(reader.GetInt64(11), DateTimeKind.Utc),
						Price            =    reader.IsDBNull(12) ? double.NaN : reader.GetDouble(12),
						TriggerPrice     =    reader.IsDBNull(13) ? double.NaN : reader.GetDouble(13),
						TrailOffset      =    reader.IsDBNull(14) ? double.NaN : reader.GetDouble(14),
						AverageFillPrice =    reader.IsDBNull(15) ? double.NaN : reader.GetDouble(15),
						PositionId       =    reader.IsDBNull(16) ? string.Empty : reader.GetString(16),
						GroupId          =    reader.IsDBNull(17) ? string.Empty : reader.GetString(17),
						Comment          =    reader.IsDBNull(18) ? string.Empty : reader.GetString(18),
					}
					);
			}
		});
		// The requested range is returned as given, even if no stored range covers it or no rows
		// matched.
		return new OrdersHistoryInterval() { Interval = interval, OrdersHistory = history };
	}

	public void Delete(Interval<DateTime> interval)
	{
		ExecuteTransaction((connection, transaction) =>
		{
			// The stored ranges keep their parts outside the deleted range, e.g. stored [10,30]
			// less [15,20] gives [10,15] and [20,30].
			var intervalsLeft = LoadIntervals(connection, transaction)
				.SelectMany(stored => stored.Missing(new[] { interval }))
				.ToList();

			// Rows go with the same half-open bounds Load uses, so a row at exactly To is kept.
			DeleteHistory(connection, transaction, interval.From.Ticks, interval.To.Ticks);
			// The table is cleared and rewritten with intervalsLeft. That list was built before
			// this step, so it does not depend on the cleared rows.
			DeleteIntervals(connection, transaction);
			SaveIntervals(connection, transaction, intervalsLeft);
		});
	}


	// save history to db
	private static void SaveHistory(SQLiteConnection connection, SQLiteTransaction transaction, IEnumerable<MessageOrderHistory> historyItems)
	{
		// Column order here must match the order in which the loop below fills parameters, 19 per
		// order.
		string sqlQueryPattern = "INSERT INTO ORDERS_HISTORY (order_id,symbol_id,account_id,last_update_time,status,original_status,order_type_id,total_quantity,filled_quantity,side,time_in_force,expiration_time"
			+ ",price,trigger_price,trail_offset,average_fill_price,position_id,group_id,comment) VALUES ";

		var count = 0;
		var itemsCount = 0;
		// Used as a ten-row insert with 19 parameters per row, so parameter k of row r sits at
		// index r*19+k.
		var command = connection.CreateCommandN(10, 19, sqlQueryPattern).WithTransaction(transaction);
		foreach (var item in historyItems)
		{
			// A full batch is written only when an eleventh item arrives. For example, 23 orders
			// run this branch twice, at the 11th and the 21st, and leave 3 orders for the final
			// insert. Exactly 10 orders never run it and are written by the final insert.
			if (itemsCount != 0 && itemsCount % 10 == 0)
			{
				command.ExecuteNonQuery();
				count = 0;
				itemsCount = 0;
			}
			/*order_id,    //0
				symbol_id,    //1
				account_id,   //2
				LAST_UPDATE_TIME,   //3
				status,       //4
				original_status,     //5
				order_type_id,   //6
				total_quantity,   //7
				filled_quantity,   //8
				side,       //9
				time_in_force,   //10
				expiration_time,  //11
				price,       //12
				trigger_price,   //13
				trail_offset,   //14
				average_fill_price, //15
				position_id,    //16
				group_id,     //17
				comment  */
			command.Parameters[count++].Value = item.OrderId;
			command.Parameters[count++].Value = item.SymbolId;
			command.Parameters[count++].Value = item.AccountId;
			// DateTime values are stored as raw ticks; Load rebuilds them with DateTimeKind.Utc.
			command.Parameters[count++].Value = item.LastUpdateTime.Ticks;
			command.Parameters[count++].Value = item.Status;
			command.Parameters[count++].Value = item.OriginalStatus;
			command.Parameters[count++].Value = item.OrderTypeId;
			command.Parameters[count++].Value = item.TotalQuantity;
			command.Parameters[count++].Value = item.FilledQuantity;
			// Side and TimeInForce are stored as integers and cast back to their enums in Load.
			command.Parameters[count++].Value = (int)item.Side;
			command.Parameters[count++].Value = (int)item.TimeInForce;
			command.Parameters[count++].Value = item.ExpirationTime.Ticks;
			// Price fields are written as they are, including NaN.
			command.Parameters[count++].Value = item.Price;
			command.Parameters[count++].Value = item.TriggerPrice;
			command.Parameters[count++].Value = item.TrailOffset;
			command.Parameters[count++].Value = item.AverageFillPrice;
			command.Parameters[count++].Value = item.PositionId;
			command.Parameters[count++].Value = item.GroupId;
			command.Parameters[count++].Value = item.Comment;
			itemsCount++;
		}

		// count is the number of parameters filled since the last write, for example 57 for 3
		// leftover orders. An empty input leaves it at 0, and nothing is written.
		if (count > 0)
		{
			var currentCommand = command;
			// A smaller insert with exactly count/19 rows is built, for example 3 rows. Values are
			// copied from the start of the ten-row command, so stale values from an earlier batch
			// in its later rows are never sent.
			command = connection.CreateCommandN(count / 19, 19, sqlQueryPattern).WithTransaction(transaction);
			for (itemsCount = 0; itemsCount < command.Parameters.Count; itemsCount++)
				command.Parameters[itemsCount].Value = currentCommand.Parameters[itemsCount].Value;
			command.ExecuteNonQuery();
		}
	}

	// save intervals in db
	private static void SaveIntervals(SQLiteConnection connection, SQLiteTransaction transaction, IEnumerable<Interval<DateTime>> intervals)
	{
		foreach (var value in intervals)
		{
			// from and to are SQL keywords, so the column names are quoted. Each range is written
			// by its own insert.
			string sqlQuery = $"INSERT INTO {TABLE_REQUEST} ('{FROM}', '{TO}') VALUES({value.From.Ticks}, {value.To.Ticks})";
			using var command = connection.CreateCommand(sqlQuery).WithTransaction(transaction);
			command.ExecuteNonQuery();
		}
	}

	private static List<Interval<DateTime>> LoadIntervals(SQLiteConnection connection, SQLiteTransaction transaction)
	{
		List<Interval<DateTime>> intervals = new(); 
		{
			// Reads every stored range, with no ordering or filtering.
			string sql = "SELECT * FROM REQUEST";
			using var command = connection.CreateCommand(sql).WithTransaction(transaction);

			using var read	  = command.ExecuteReader();

			foreach (DbDataRecord row in read)
			{
				// The unboxing cast needs the columns to hold 64-bit integers, which SaveIntervals
				// writes as tick counts.
				long from	  = (long)      row[FROM];
				long to		  = (long)      row[TO];
				intervals.Add(new Interval<DateTime>(new DateTime(from, DateTimeKind.Utc), new DateTime(to, DateTimeKind.Utc)));
			}
			return intervals;
		}
	}


	private static void DeleteHistory(SQLiteConnection connection, SQLiteTransaction transaction, long fromTicks, long toTicks)
	{
		// Shared by Save and Delete. Lower bound included, upper bound excluded.
		string sqlQuery = $"DELETE FROM {TABLE_NAME} WHERE {LAST_UPDATE_TIME} >= '{fromTicks}' AND {LAST_UPDATE_TIME} < '{toTicks}'";
		using var command = connection.CreateCommand(sqlQuery).WithTransaction(transaction);
		command.ExecuteNonQuery();
	}

	private static void DeleteIntervals(SQLiteConnection connection, SQLiteTransaction transaction)
	{
		// Removes every stored range; callers then write back the full list they computed.
		string sqlQuery = $"DELETE FROM {TABLE_REQUEST}";
		using var command = connection.CreateCommand(sqlQuery).WithTransaction(transaction);
		command.ExecuteNonQuery();
	}

	private static void InitializeDatabase(SQLiteConnection connection, SQLiteTransaction transaction)
	{
		// The orders table gets an auto-increment id as primary key, so the same order_id can
		// appear in many rows.
		using (var command = connection.CreateTable(TABLE_NAME, new Dictionary<string, string>
		{
			[ORDER_ID]			  = "VARCHAR(100)",
			[SYMBOL_ID]			  = "VARCHAR(100)",
			[ACCOUNT_ID]		  = "VARCHAR(100)",
			[LAST_UPDATE_TIME]	  = "BIGINT",
			[STATUS]			  = "INTEGER",
			[ORIGINAL_STATUS]	  = "VARCHAR(100)",
			[ORDER_TYPE_ID]		  = "VARCHAR(100)",
			[TOTAL_QUANTITY]	  = "DOUBLE",
			[FILLED_QUANTITY]	  = "DOUBLE",
			[SIDE]				  = "INTEGER",
			[TIME_IN_FORCE]	      = "INTEGER",
			[EXPIRATION_TIME]	  = "BIGINT", 
			[PRICE]				  = "DOUBLE",
			[TRIGGER_PRICE]		  = "DOUBLE",
			[TRAIL_OFFSET]		  = "DOUBLE",
			[AVERAGE_FILL_PRICE]  = "DOUBLE",
			[POSITION_ID]		  = "VARCHAR(100)",
			[GROUP_ID]			  = "VARCHAR(100)",
			[COMMENT]			  = "VARCHAR(100)",
		}, null, "id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
		.WithTransaction(transaction))
			command.ExecuteNonQuery();

		// Index on last_update_time, which the range filters in Load and DeleteHistory use.
		using (var command = connection.CreateIndex("TRADES_TIME_INDEX", TABLE_NAME, LAST_UPDATE_TIME).WithTransaction(transaction))
			command.ExecuteNonQuery();
		// Range table, read by LoadIntervals and written by SaveIntervals.
		using (var command = connection.CreateTable(TABLE_REQUEST, new Dictionary<string, string>()
		{
			[FROM] = "BIGINT",
			[TO]   = "BIGINT",
		}, null, "id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
		.WithTransaction(transaction))
			command.ExecuteNonQuery();
	}

	private static void Migrate(SQLiteConnection connection, SQLiteTransaction transaction, int fromVersion, int toVersion)
	{
		// Applies the steps in increasing order, each for the version it reaches. For example,
		// going from 1 to 3 runs the entries for 2 and then 3, if they exist, all inside the
		// caller's transaction.
		for (int version = fromVersion + 1; version <= toVersion; version++)
		{
			if (migrationsCache.TryGetValue(version, out var migrationAction))
				migrationAction(connection, transaction);
		}
	}
}
