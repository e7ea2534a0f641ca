/*
 * Parses a delimited text file of price history into platform history items and hands them to the
 * platform in chunks. Setting FilePath reads the header and first data line and counts the file's
 * columns. It then rebuilds FileData, the list that maps file column positions to writable
 * properties of the item type chosen by ResultPeriod and ResultHistoryType. LiveItem turns one
 * line into an item using that mapping and the current formats, culture and time zone;
 * UpdatePreview runs it on the first data line, and GetHistory runs it over the file in chunks.
 * Settings stores every option as hidden items and restores them through the same property
 * setters, which raise FileDataChanged and FilePropertiesChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using HistoryImportFromFileScreenPlugin.Columns;

#region Nested type: HistoryImportFromFileProvider

internal sealed class ImportHistoryCSVFileParser : IHistoryDataProvider, ICustomizable, IDisposable
{
    #region Properties

    /// <summary>
    /// True only when ReadFileHeader last found the file at FilePath; it is set by that method and
    /// nowhere else.
    /// </summary>
    public bool FileIsExist
    {
        get { return FileExist; }
        private set { FileExist = value; }
    }

    public string FilePath
    {
        get { return CurFilePath; }

        // The order is required: the header must be read and the columns counted before
        // UpdateFileData runs, because AddImportColumn enables and clamps each mapping by
        // FileColumnsCount.
        set
        {
            CurFilePath = value;

            ReadFileHeader();
            
            UpdateFileData();

            FileDataChanged?.Invoke();
            RaiseFilePropertiesChanged();
        }
    }

    public HistoryType ResultHistoryType
    {
        get { return CurHistoryType; }

        // The set of mapped properties depends on the history type, so the mapping is rebuilt
        // rather than just stored.
        set
        {
            CurHistoryType = value;

            UpdateFileData();

            FileDataChanged?.Invoke();
            RaiseFilePropertiesChanged();
        }
    }

    public Period ResultPeriod
    {
        get { return CurPeriod; }

        // A TICK1 period maps tick or last items, and any other period maps bar items, so changing
        // it rebuilds FileData.
        set
        {
            CurPeriod = value;

            UpdateFileData();

            FileDataChanged?.Invoke();
            RaiseFilePropertiesChanged();
        }
    }

    public string CurrentSeparator
    {
        get { return CurSeparator; }

        // The separator changes how the header splits, so the column count is refreshed before the
        // mapping that depends on it.
        set
        {
            CurSeparator = value;

            UpdateFileColumns();
            UpdateFileData();

            FileDataChanged?.Invoke();
            RaiseFilePropertiesChanged();
        }
    }

    public string CurrentDateFormat
    {
        get { return CurDateFormat; }

        // The formats are only read when LiveItem parses a line, so the date, time and date-time
        // setters store the value and notify without rebuilding the mapping.
        set
        {
            CurDateFormat = value;
            RaiseFilePropertiesChanged();
        }
    }

    public string CurrentTimeFormat
    {
        get { return CurTimeFormat; }

        set
        {
            CurTimeFormat = value;
            RaiseFilePropertiesChanged();
        }
    }

    public string CurrentDateTimeFormat
    {
        get { return CurDateTimeFormat; }

        set
        {
            CurDateTimeFormat = value;
            RaiseFilePropertiesChanged();
        }
    }

    public bool DateTimeInSepareteFields
    {
        get { return DateTimeInSepareteFld; }

        // Switching this replaces the single TimeLeft column with separate Date and Time columns,
        // or the reverse, which shifts every later mapping by one position.
        set
        {
            DateTimeInSepareteFld = value;

            UpdateFileData();

            FileDataChanged?.Invoke();
            RaiseFilePropertiesChanged();
        }
    }

    public string CurrentTimeZoneId
    {
        get { return CurTimeZoneId; }

        set
        {
            CurTimeZoneId = value;
            RaiseFilePropertiesChanged();
        }
    }

    /// <summary>
    /// The culture named here is used for all number and date parsing in LiveItem.
    /// </summary>
    public string CurrentLocaleId
    {
        get
        {
            return CurrentCulture.Name;
        }

        set
        {
            var newCulture = CultureInfo.GetCultureInfoByIetfLanguageTag(value);
            CurrentCulture = newCulture ?? CultureInfo.InvariantCulture;
            RaiseFilePropertiesChanged();
        }
    }

    public int FileColumnsCount
    {
        get { return FileColsCount; }
        private set { FileColsCount = value; }
    }

    public bool AllDataAlreadyProvided
    {
        get { return AllDataAlreadyProv; }
        private set { AllDataAlreadyProv = value; }
    }

    public string ProgressValue
    {
        get { return ProgressVal; }
        private set { ProgressVal = value; }
    }

    #endregion Properties

    #region Constructor

    /// <summary>
    /// Defaults: UTC time zone, invariant culture, and the first entry of each static list, so the
    /// separator starts as ";". FileData stays empty until a path or option setter rebuilds it.
    /// </summary>
    public ImportHistoryCSVFileParser()
    {
        FileColumns = new Dictionary<int, string>();

        CurTimeZoneId = TimeZoneInfo.Utc.Id;

        CurrentCulture = CultureInfo.InvariantCulture;

        FileData = new List<ImportColumn>();

        CurSeparator = AllAvaliableSeparators.First().ToString();

        CurDateFormat = AllDateFormants.First();
        CurTimeFormat = AllTimeFormants.First();
        CurDateTimeFormat = AllDateTimeFormants.First();
        // This default formats prices with the current thread culture, not with the parsing
        // culture.
        doubleToString = price => price.ToString();
    }

    #endregion Constructor

    #region Methods

    /// <summary>
    /// Shows what the first data line parses to for each mapped column. LiveItem resets and sets
    /// the ParsingError flags as it parses, so the loop below reads the flags for this line.
    /// LiveItem returns null only for an empty line, for example when there is no file.
    /// </summary>
    public void UpdatePreview()
    {
        var item = LiveItem(FileFirstLine);

        if (item == null)
            return;

        foreach (var parsedData in FileData)
        {
            if (!parsedData.Enabled)
            {
                parsedData.Preview = "Not available";

                continue;
            }

            if (parsedData.ParsingError)
            {
                parsedData.Preview = loc._("Parsing error", null, "Parsing error");
                continue;
            }

            switch (parsedData.Label)
            {
                case nameof(HistoryItemBar.TimeLeft):
                    var timeLeft = item.TimeLeft;
                    // LiveItem stores times in UTC, so they are shifted to the platform's selected
                    // zone and shown with the same format the user chose for parsing.
                    timeLeft = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(timeLeft);
                    parsedData.Preview = timeLeft.ToString(CurrentDateTimeFormat);
                    break;
                case "Date":
                    var timeLeftDate = item.TimeLeft;
                    timeLeftDate = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(timeLeftDate);
                    parsedData.Preview = timeLeftDate.ToString(CurrentDateFormat);
                    break;
                case "Time":
                    var timeLeftTime = item.TimeLeft;
                    timeLeftTime = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(timeLeftTime);
                    parsedData.Preview = timeLeftTime.ToString(CurrentTimeFormat);
                    break;
                case nameof(HistoryItemBar.Close):
                case nameof(HistoryItemBar.High):
                case nameof(HistoryItemBar.Low):
                case nameof(HistoryItemBar.Open):
                case nameof(HistoryItemLast.Price):
                case nameof(HistoryItemTick.Ask):
                case nameof(HistoryItemTick.Bid):
                    // This unboxing cast needs the mapped property to be declared double; the
                    // label-to-property pairing comes from UpdateFileData.
                    var priceValue = (double)parsedData.PropertyInfo.GetValue(item);
                    parsedData.Preview = doubleToString(priceValue);
                    break;
                case nameof(HistoryItemBar.Volume):
                case nameof(HistoryItemTick.AskSize):
                case nameof(HistoryItemTick.BidSize):
                    parsedData.Preview = ((double)parsedData.PropertyInfo.GetValue(item)).ToString();
                    break;

                case nameof(HistoryItemBar.Ticks):
                    parsedData.Preview = ((long)parsedData.PropertyInfo.GetValue(item)).ToString();
                    break;
            }
        }
    }

    #endregion Methods

    #region IHistoryDataProvider

    /// <summary>
    /// Each call continues from where the previous call stopped, because the stream is opened on
    /// the first call and kept open until Dispose. A call reads at most HistoryItemsChunkSize lines
    /// and sets AllDataAlreadyProvided once the end of the file is reached.
    /// </summary>
    public HistoryHolder GetHistory(CancellationToken cancellationToken)
    {
        if (FileStreamReader == null)
        {
            FileStream = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStreamReader = new StreamReader(FileStream);
        }

        var items = new List<IHistoryItem>();

        for (var i = 0; i < HistoryItemsChunkSize; ++i)
        {
            if (FileStreamReader.EndOfStream)
            {
                AllDataAlreadyProvided = true;
                break;
            }

            var line = FileStreamReader.ReadLine();

            // Progress is the underlying stream position over its length, formatted as a
            // percentage; for example, 5000 of 20000 bytes is 25%.
            ProgressValue = $"Importing: {(float)FileStreamReader.BaseStream.Position / FileStreamReader.BaseStream.Length:P}";
            ProgressChanged?.Invoke(ProgressValue);

            // Blank lines and header-like lines are skipped anywhere in the file, but they still
            // use up a slot in the chunk.
            if (string.IsNullOrEmpty(line) || isHeaderLine(line))
                continue;

            line = line.Trim();
            var item = LiveItem(line);

            // An item whose time stayed 0 means no time field was parsed, so it is dropped.
            if (item != null && item.TicksLeft != 0)
                items.Add(item);
        }

        // A chunk with no usable lines, such as a file holding only a header, yields null.
        if (!items.Any())
            return null;

        var firstHistoryItem = items.First();
        var lastHistoryItem = items.Last();

        // Taking the min and max of the first and last items covers files sorted in either
        // direction. ToTime is pushed one period past the latest item; with items at 10:00 and
        // 10:05 and a one-minute period, the range is 10:00 to 10:06.
        var requestParameters = new HistoryRequestParameters
        {
            FromTime = new DateTime(Math.Min(firstHistoryItem.TicksLeft, lastHistoryItem.TicksLeft)),
            ToTime = new DateTime(Math.Max(firstHistoryItem.TicksLeft, lastHistoryItem.TicksLeft) + ResultPeriod.Ticks)
        };

        // A one-tick period requests raw ticks, a tick period of N requests N-tick bars, and any
        // other period requests time bars.
        if (ResultPeriod.BasePeriod == BasePeriod.Tick)
        {
            if (ResultPeriod.PeriodMultiplier == 1)
                requestParameters.Aggregation = new HistoryAggregationTick(ResultHistoryType);
            else
                requestParameters.Aggregation = new HistoryAggregationTickBars(ResultPeriod.PeriodMultiplier, ResultHistoryType);
        }
        else
            requestParameters.Aggregation = new HistoryAggregationTime(ResultPeriod, ResultHistoryType);

        return new HistoryHolder(items, requestParameters, 100);
    }

    public IList<SettingItem> Settings
    {
        // Each key is the property's own name, so the setter below can find the same entries; all
        // are hidden from the settings UI.
        get
        {
            var settings = new List<SettingItem>();

            SettingItem item;

            item = new SettingItemString(nameof(FilePath), FilePath)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemPeriod(nameof(ResultPeriod), ResultPeriod)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            // The history type is stored as an int and cast back to the enum on restore.
            item = new SettingItemInteger(nameof(ResultHistoryType), (int)ResultHistoryType)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemString(nameof(CurrentSeparator), CurrentSeparator)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemString(nameof(CurrentDateFormat), CurrentDateFormat)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemString(nameof(CurrentTimeFormat), CurrentTimeFormat)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemString(nameof(CurrentDateTimeFormat), CurrentDateTimeFormat)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            item = new SettingItemString(nameof(CurrentTimeZoneId), CurrentTimeZoneId)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);


            item = new SettingItemString(nameof(CurrentLocaleId), CurrentLocaleId)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);


            item = new SettingItemBoolean(nameof(DateTimeInSepareteFields), DateTimeInSepareteFields)
            {
                VisibilityMode = VisibilityMode.Hidden
            };
            settings.Add(item);

            return settings;
        }
        set
        {
            // FilePath is applied first so the header is read before the other setters rebuild the
            // mapping. Each setter that runs rebuilds FileData and raises events again. A missing
            // key leaves the current value unchanged, and values are cast directly, so an entry of
            // another type throws.
            var settings = new SettingsHolder(value);
            SettingItem item;

            if (settings.TryGetValue(nameof(FilePath), out item))
                FilePath = item.Value as string;
            if (settings.TryGetValue(nameof(ResultPeriod), out item))
                ResultPeriod = (Period)item.Value;
            if (settings.TryGetValue(nameof(ResultHistoryType), out item))
                ResultHistoryType = (HistoryType)(int)item.Value;
            if (settings.TryGetValue(nameof(CurrentSeparator), out item))
                CurrentSeparator = item.Value as string;
            if (settings.TryGetValue(nameof(CurrentDateFormat), out item))
                CurrentDateFormat = item.Value as string;
            if (settings.TryGetValue(nameof(CurrentTimeFormat), out item))
                CurrentTimeFormat = item.Value as string;
            if (settings.TryGetValue(nameof(CurrentDateTimeFormat), out item))
                CurrentDateTimeFormat = item.Value as string;
            if (settings.TryGetValue(nameof(CurrentTimeZoneId), out item))
                CurrentTimeZoneId = item.Value as string;
            if (settings.TryGetValue(nameof(CurrentLocaleId), out item))
                CurrentLocaleId = item.Value as string;
            if (settings.TryGetValue(nameof(DateTimeInSepareteFields), out item))
                DateTimeInSepareteFields = (bool)item.Value;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// If the first line looks like a header, it is kept as FileHeader and the next line becomes
    /// FileFirstLine; otherwise the first line is the first data line. Exceptions are logged and
    /// swallowed, and the column count is refreshed either way.
    /// </summary>
    private void ReadFileHeader()
    {
        try
        {
            // These are cleared first so a missing or unreadable file does not leave values from
            // the previous file.
            FileHeader = string.Empty;
            FileFirstLine = string.Empty;

            if (!File.Exists(FilePath))
            {
                FileIsExist = false;
                return;
            }

            FileIsExist = true;

            using (var fs = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                var firstLine = sr.ReadLine();

                if (!string.IsNullOrEmpty(firstLine))
                {
                    if (isHeaderLine(firstLine))
                    {
                        FileHeader = firstLine;
                        FileFirstLine = sr.ReadLine();
                    }
                    else
                    {
                        FileFirstLine = firstLine;
                    }

                    FileHeader = FileHeader.Trim();
                    FileFirstLine = FileFirstLine.Trim();
                }
            }
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }

        UpdateFileColumns();
    }

    /// <summary>
    /// With a header, each column name is stored by position; without one, only the field count of
    /// the first data line is known. Empty entries are dropped here, so "Date;;Open" counts 2
    /// columns.
    /// </summary>
    private void UpdateFileColumns()
    {
        FileColumnsCount = 0;
        FileColumns.Clear();

        if (!string.IsNullOrEmpty(FileHeader))
        {
            var columns = FileHeader.Split(new[] { CurrentSeparator }, StringSplitOptions.RemoveEmptyEntries);
            FileColumnsCount = columns.Length;
            for (var i = 0; i < FileColumnsCount; i++)
                FileColumns[i] = columns[i];
        }
        else if (!string.IsNullOrEmpty(FileFirstLine))
        {
            var firstItemparameters = FileFirstLine.Split(new[] { CurrentSeparator }, StringSplitOptions.RemoveEmptyEntries);
            FileColumnsCount = firstItemparameters.Length;
        }
    }

    /// <summary>
    /// Builds one history item from a line: tick periods with Ask or Last give a HistoryItemLast,
    /// other tick types give a HistoryItemTick, and any other period gives a HistoryItemBar. Each
    /// enabled mapping reads the field at its ColumnIndex, parses it with the current culture and
    /// formats, and sets the mapped property, flagging the mapping when parsing fails.
    /// </summary>
    private IHistoryItem LiveItem(string item)
    {
        if (string.IsNullOrEmpty(item))
            return null;

        IHistoryItem historyItem;

        if (ResultPeriod == Period.TICK1)
        {
            if (ResultHistoryType == HistoryType.Ask || ResultHistoryType == HistoryType.Last)
                historyItem = new HistoryItemLast();
            else
                historyItem = new HistoryItemTick();
        }
        else
        {
            historyItem = new HistoryItemBar();
        }

        // Here empty fields are kept, so field positions follow the separators exactly.
        var itemParameters = item.Split(new[] { CurrentSeparator }, StringSplitOptions.None);

        foreach (var parsedData in FileData)
        {
            // Flags are reset on every mapping, including disabled ones, so each line's result
            // reflects only that line.
            parsedData.ParsingError = false;

            if (!parsedData.Enabled)
                continue;

            // A line too short for this column stops parsing, so later mappings keep their
            // property defaults and show no error.
            if (itemParameters.Length <= parsedData.ColumnIndex)
                break;

            var parameterValue = itemParameters[parsedData.ColumnIndex].Trim();

            var propInfo = parsedData.PropertyInfo;

            if (propInfo == null || !propInfo.CanWrite)
                continue;

            if (propInfo.PropertyType == typeof(double))
            {
                double value;
                // NumberStyles.Float allows a sign, decimal point and exponent in the culture's
                // notation; under the invariant culture "1.2345" parses and "1,2345" does not.
                if (double.TryParse(parameterValue, NumberStyles.Float, CurrentCulture, out value))
                    propInfo.SetValue(historyItem, value, null);
                else
                    parsedData.ParsingError = true;
            }
            else if (propInfo.PropertyType == typeof(long))
            {
                if (propInfo.Name == nameof(HistoryItemLast.TicksLeft))
                {
                    // Date and Time both write into TicksLeft, each adding to the value, so the
                    // result does not depend on their order. The Date field parsed with a
                    // date-only format is midnight of that day, and the Time field adds only its
                    // time of day; "09:30" adds 9.5 hours of ticks.
                    if (DateTimeInSepareteFields)
                    {
                        if (parsedData.Label == "Time")
                        {
                            DateTime parsedDateTime;
                            if (DateTime.TryParseExact(parameterValue, CurrentTimeFormat, CurrentCulture, DateTimeStyles.None, out parsedDateTime))
                            {
                                var originalValue = (long)propInfo.GetValue(historyItem);
                                originalValue += parsedDateTime.TimeOfDay.Ticks;
                                propInfo.SetValue(historyItem, originalValue, null);
                            }
                            else
                                parsedData.ParsingError = true;
                        }
                        else
                        {
                            DateTime parsedDateTime;
                            if (DateTime.TryParseExact(parameterValue, CurrentDateFormat, CurrentCulture, DateTimeStyles.None, out parsedDateTime))
                            {
                                var originalValue = (long)propInfo.GetValue(historyItem);
                                originalValue += parsedDateTime.Ticks;
                                propInfo.SetValue(historyItem, originalValue, null);
                            }
                            else
                                parsedData.ParsingError = true;
                        }
                    }
                    else
                    {
                        DateTime result;
                        if (DateTime.TryParseExact(parameterValue, CurrentDateTimeFormat, CurrentCulture, DateTimeStyles.None, out result))
                            propInfo.SetValue(historyItem, result.Ticks, null);
                        else
                            parsedData.ParsingError = true;
                    }
                }
                else
                {
                    long value;
                    // NumberStyles.None accepts digits only, so "-5" or "1,000" set the error
                    // flag.
                    if (long.TryParse(parameterValue, NumberStyles.None, CurrentCulture, out value))
                        propInfo.SetValue(historyItem, value, null);
                    else
                        parsedData.ParsingError = true;
                }
            }
        }

        // Parsed times are taken as wall-clock time in the chosen zone and converted to UTC. This
        // is skipped when no time was parsed or the zone is already UTC.
        if (historyItem.TicksLeft != 0 && CurrentTimeZoneId != TimeZoneInfo.Utc.Id) // Adjust by time zone
        {
            var userTimeZone = TimeZoneInfo.FindSystemTimeZoneById(CurrentTimeZoneId);

            if (userTimeZone != null)
            {
                var dt = new DateTime(historyItem.TicksLeft, DateTimeKind.Unspecified);
                dt = TimeZoneInfo.ConvertTimeToUtc(dt, userTimeZone);
                historyItem.TicksLeft = dt.Ticks;
            }
        }

        return historyItem;
    }

    /// <summary>
    /// A line is a header when none of its non-empty fields starts with a digit; "Date;Open" is a
    /// header and "20;1.5" is not. A line made only of separators has no fields and also counts as
    /// a header.
    /// </summary>
    private bool isHeaderLine(string line)
    {
        var rawElements = line.Split(new[] { CurrentSeparator }, StringSplitOptions.RemoveEmptyEntries);
        return !rawElements.Any(p => char.IsDigit(p[0])); // If no element starts with a digit - this is a header
    }

    /// <summary>
    /// Builds the mappings in a fixed order that also gives their default file positions: the time
    /// column or columns first, then the value properties for the chosen item type. Column choices
    /// the user already made are carried over by position, and the event wiring moves to the new
    /// entries.
    /// </summary>
    private void UpdateFileData()
    {
        var data = new List<ImportColumn>();

        var index = 0;
        if (DateTimeInSepareteFields)
        {
            // Date and Time both target TicksLeft; only their labels tell LiveItem which format to
            // apply.
            var time = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.TicksLeft), BindingFlags.Public | BindingFlags.Instance);
            if (time != null && time.CanWrite)
                AddImportColumn(data, index++, time, "Date", false);

            time = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.TicksLeft), BindingFlags.Public | BindingFlags.Instance);
            if (time != null && time.CanWrite)
                AddImportColumn(data, index++, time, "Time", false);
        }
        else
        {
            var time = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.TicksLeft), BindingFlags.Public | BindingFlags.Instance);
            if (time != null && time.CanWrite)
                AddImportColumn(data, index++, time, nameof(HistoryItemBar.TimeLeft), false);
        }

        // Ask ticks map Price and Volume, Last ticks map Price only, other tick types map Ask,
        // AskSize, Bid and BidSize, and bars map Open, High, Low, Close, Volume and Ticks.
        if (ResultPeriod == Period.TICK1)
        {
            if (ResultHistoryType == HistoryType.Ask)
            {
                var item = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.Price), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item);

                item = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.Volume), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item);
            }
            else if (ResultHistoryType == HistoryType.Last)
            {
                var item = typeof(HistoryItemLast).GetProperty(nameof(HistoryItemLast.Price), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item);
            }
            else
            {
                var item = typeof(HistoryItemTick).GetProperty(nameof(HistoryItemTick.Ask), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item);
                item = typeof(HistoryItemTick).GetProperty(nameof(HistoryItemTick.AskSize), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item, nameof(HistoryItemTick.AskSize), true);
                item = typeof(HistoryItemTick).GetProperty(nameof(HistoryItemTick.Bid), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item, null, true);
                item = typeof(HistoryItemTick).GetProperty(nameof(HistoryItemTick.BidSize), BindingFlags.Public | BindingFlags.Instance);
                if (item != null && item.CanWrite)
                    AddImportColumn(data, index++, item, nameof(HistoryItemTick.BidSize), true);
            }
        }
        else
        {
            var item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.Open), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item, null, true);

            item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.High), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item);

            item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.Low), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item);

            item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.Close), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item);

            item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.Volume), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item);

            item = typeof(HistoryItemBar).GetProperty(nameof(HistoryItemBar.Ticks), BindingFlags.Public | BindingFlags.Instance);
            if (item != null && item.CanWrite)
                AddImportColumn(data, index++, item);
        }

        // Column indexes are kept by list position, not by property. If entry 2 was set to file
        // column 5, the new entry 2 gets column 5 even when it maps a different property. A value
        // of -1 is not carried over.
        var currentFileColumnsCount = Math.Min(FileData.Count, data.Count);
        for (var i = 0; i < currentFileColumnsCount; ++i)
        {
            if (FileData[i].ColumnIndex != -1)
                data[i].ColumnIndex = FileData[i].ColumnIndex;
        }

        // Old entries are unhooked before they are dropped so their Changed events stop raising
        // FilePropertiesChanged, and the new entries are hooked in their place.
        FileData.ForEach(f => UnsubscribeFromItem(f));
        FileData.Clear();
        FileData.AddRange(data);
        FileData.ForEach(f => SubscribeToItem(f));
    }

    /// <summary>
    /// A mapping is enabled only when the file has a column at its position, and its index is
    /// clamped to the last column. With 5 file columns and bar mapping, TimeLeft, Open, High, Low
    /// and Close get 0 to 4, while Volume and Ticks are disabled with index 4. With 0 columns the
    /// index becomes -1. The isEnabled argument sets AllowChangeEnability, not Enabled.
    /// </summary>
    private void AddImportColumn(List<ImportColumn> where, int indexInDataGrid, PropertyInfo propInfo, string label = null, bool isEnabled = true)
    {
        where.Add(new ImportColumn
        {
            AllowChangeEnability = isEnabled,
            Enabled = indexInDataGrid < FileColumnsCount,
            ColumnIndex = Math.Min(indexInDataGrid, FileColumnsCount - 1),
            PropertyInfo = propInfo,
            Label = label ?? propInfo.Name
        });
    }

    private void RaiseFilePropertiesChanged()
    {
        FilePropertiesChanged?.Invoke();
    }

    private void UnsubscribeFromItem(ImportColumn item)
    {
        item.Changed -= RaiseFilePropertiesChanged;
    }

    private void SubscribeToItem(ImportColumn item)
    {
        item.Changed += RaiseFilePropertiesChanged;
    }

    #region IDisposable

    /// <summary>
    /// Releases the reader and stream that GetHistory opened; both are null if history was never
    /// requested.
    /// </summary>
    public void Dispose()
    {
        if (FileStreamReader != null)
        {
            FileStreamReader.Close();
            FileStreamReader.Dispose();
        }

        if (FileStream != null)
        {
            FileStream.Close();
            FileStream.Dispose();
        }
    }

    #endregion IDisposable

    #endregion Private methods

    #region Static

    /// <summary>
    /// Each access builds a new list; the constructor uses the first entry of each list as the
    /// default.
    /// </summary>
    public static List<string> AllAvaliableSeparators => new List<string>
    {
        ";",
        " ",
        ":",
        "_",
        "/",
        "|"
    };
    public static List<string> AllDateFormants => new List<string>
    {
        "yyyy.MM.dd",
        "dd.MM.yyyy",
        "yyyy-MM-dd",
        "d.M.yyyy"
    };
    public static List<string> AllTimeFormants => new List<string>
    {
        "H:mm",
        "HH:mm",
        "H:mm:ss",
        "HH:mm:ss",
        "H:mm:ss.fff",
        "HH:mm:ss.fffffff",
        "HH:mm:ss.fff"
    };
    public static List<string> AllDateTimeFormants => new List<string>
    {
        "yyyy.MM.dd HH:mm",
        "yyyy.MM.dd HH:mm:ss",
        "yyyy.d.M HH:mm:ss",
        "yyyy.d.M HH:mm:ss.fff",
        "yyyy.MM.dd",
        "yyyy.MM.dd H:mm:ss.fff",
        "yyyy.MM.dd"
    };

    public const string NO_DATA = "Parsing error";
    /// <summary>
    /// Maximum number of lines one GetHistory call reads, counting skipped blank and header lines.
    /// </summary>
    private const int HistoryItemsChunkSize = 100000;

    #endregion

    #region Formatting

    /// <summary>
    /// Used by UpdatePreview to format price columns; it is a public field so the host can replace
    /// the formatting.
    /// </summary>
    public Func<double, string> doubleToString;

    #endregion

    #region Event

    /// <summary>
    /// Raised after FileData is rebuilt.
    /// </summary>
    public event Action FileDataChanged;

    /// <summary>
    /// Raised after any option change and after any mapping raises Changed.
    /// </summary>
    public event Action FilePropertiesChanged;

    /// <summary>
    /// Raised once for each line GetHistory reads, with the formatted percentage.
    /// </summary>
    public event Action<string> ProgressChanged;

    #endregion

    #region Fields

    private bool FileExist;
    private string CurFilePath;
    private string FileHeader;
    private string FileFirstLine;
    private HistoryType CurHistoryType;
    private Period CurPeriod;

    private string CurSeparator;
    private string CurDateFormat;
    private string CurTimeFormat;
    private string CurDateTimeFormat;
    private bool DateTimeInSepareteFld;
    private string CurTimeZoneId;
    private CultureInfo CurrentCulture;

    /// <summary>
    /// Mappings in the order UpdateFileData builds them; a mapping's place in this list is separate
    /// from the file column it reads.
    /// </summary>
    public readonly List<ImportColumn> FileData;
    private int FileColsCount;

    /// <summary>
    /// Header names keyed by column position; empty when the file has no header.
    /// </summary>
    public readonly Dictionary<int, string> FileColumns;

    /// <summary>
    /// Opened lazily by GetHistory and kept open between calls so reading resumes where it stopped.
    /// </summary>
    private StreamReader FileStreamReader;
    private FileStream FileStream;

    private string ProgressVal;

    private bool AllDataAlreadyProv;

    #endregion
}

#endregion Nested type: HistoryImportFromFileProvider
