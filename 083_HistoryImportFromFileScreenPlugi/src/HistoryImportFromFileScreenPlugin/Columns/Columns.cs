/*
 * Builds the settings panel and preview for importing data from a delimited text file, on top of
 * an ImportHistoryCSVFileParser that holds the file data and the parsing options. ImportColumn
 * keeps the state of each target field: which file column feeds it, whether it is enabled, its
 * parse error and its preview text. ImportSettingsViewController writes every edit of separator,
 * formats, time zone, locale and the split date/time flag into the parser. It rebuilds one
 * ImportColumnViewController row per column on FileDataChanged, and on FilePropertiesChanged it
 * recomputes previews and refreshes each row. The parser must be assigned before Populate, because
 * population reads its current settings.
 */
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using System.Linq;
using System.Globalization;
using System;
using System.Reflection;
using StringPool = Text2.StringPool;

namespace HistoryImportFromFileScreenPlugin.Columns
{
	/// <summary>
	/// Per-field import mapping; Changed is raised only by Enabled and ColumnIndex, and only when
	/// the new value differs from the stored one.
	/// </summary>
	internal sealed class ImportColumn
	{
		string label;
		bool enabled;
		/// <summary>
		/// Defaults to 0, so a fresh column maps to the first file column and Populate preselects
		/// that dropdown entry.
		/// </summary>
		int columnIndex;
		bool parsingError;
		PropertyInfo propertyInfo;
		string preview;

		internal event Action Changed;

		/// <summary>
		/// Read by the row controller to decide whether the user may toggle the enabled checkbox at
		/// all.
		/// </summary>
		public bool AllowChangeEnability { get; set; }
		public string Label {
			get { return label; }
			set { label = value; }
		}
		public bool Enabled {
			get { return enabled; }
			set {
				if (enabled == value)
					return;
				enabled = value;
				Changed?.Invoke();
			}
		}
		public int ColumnIndex {
			get { return columnIndex; }
			set {
				if (columnIndex == value)
					return;
				columnIndex = value;
				Changed?.Invoke();
			}
		}
		public bool ParsingError {
			get { return parsingError; }
			internal set { parsingError = value; }
		}
		public PropertyInfo PropertyInfo {
			get { return propertyInfo; }
			set { propertyInfo = value; }
		}
		public string Preview {
			get { return preview; }
			internal set { preview = value; }
		}


		public ImportColumn()
		{
			// Raises Changed, but nothing can have subscribed yet inside the constructor, so the
			// invoke is a no-op here.
			Enabled = true;
		}
	}

	/// <summary>
	/// One row of the settings table: an enabled checkbox, a dropdown choosing the file column, and
	/// a read-only preview box; Column and Parser must be set before Populate.
	/// </summary>
	internal sealed class ImportColumnViewController : TemplateViewController
	{
		CheckBoxViewController enabledCheckBox;
		DropDownViewController columnDropDown;
		HotInputViewController previewInput;
		public ImportColumn Column;
		public ImportHistoryCSVFileParser Parser;
		public ImportColumnViewController(IHtmlBindable
			bindedObject, string elementId) : base(bindedObject, elementId, null)
		{
		}
		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Child element ids are ElementId plus a fixed suffix, so each row addresses its own
			// controls under its element id.
			enabledCheckBox = new CheckBoxViewController(BindedObject, ElementId + StringPool.쒞());
			enabledCheckBox.Initialize();
			enabledCheckBox.ValueChanged += OnEnabledChanged;
			columnDropDown = new DropDownViewController(BindedObject, ElementId + StringPool.쓋());
			columnDropDown.Initialize();
			columnDropDown.ValueChanged += OnColumnSelected;
			previewInput = new HotInputViewController(BindedObject, ElementId + StringPool.쓢쒵());
			previewInput.Initialize();
		}
		protected override void OnPopulate()
		{
			base.OnPopulate();

			enabledCheckBox.Populate();
			// The row's own Enabled mirrors the column, which through UpdateEnability also enables
			// or disables the dropdown and marks the label.
			Enabled = enabledCheckBox.Checked = Column.Enabled;
			enabledCheckBox.Enabled = Column.AllowChangeEnability;
			BindedObject.UpdateHtml(LabelId, HtmlAction.ChangeText, Column.Label);

			columnDropDown.Populate();
			// Without a parser the dropdown stays empty.
			if (Parser != null)
			{
				var items = new List<ComboItem>();
				ComboItem selected = null;
				for (int i = 0; i < Parser.FileColumnsCount; i++)
				{
					string columnName;
					// Columns without a name in FileColumns get a fixed prefix plus a 1-based
					// number, e.g. index 2 becomes the prefix followed by 3.
					if (!Parser.FileColumns.TryGetValue(i, out columnName))
						columnName = ($"{StringPool.쓢쓢()}{i + 1}");
					// The item value is the 0-based index as an int, which OnColumnSelected casts
					// back.
					var item = new ComboItem(columnName, i);
					items.Add(item);
					if (Column.ColumnIndex == i)
						selected = item;
				}
				columnDropDown.Items = items;
				// If ColumnIndex is outside 0..FileColumnsCount-1, selected stays null and nothing
				// is preselected.
				columnDropDown.SelectedItem = selected;
			}

			previewInput.Populate();
			// The preview box is display-only; its content comes through FillParsed.
			previewInput.Enabled = false;
			previewInput.Text = StringPool.쓶();
		}

		protected override void UpdateEnability()
		{
			columnDropDown.Enabled = Enabled;
			// Passes the negated enabled flag as text, so a disabled row sends "True".
			BindedObject.UpdateHtml(LabelId, HtmlAction.AddAttributes, (!Enabled).ToString());
		}

		/// <summary>
		/// Reads Column.ParsingError and Preview as they stand, so the parser's UpdatePreview must
		/// run first, as OnSettingsChanged does.
		/// </summary>
		public void FillParsed()
		{
			previewInput.SetError(Column.ParsingError ? StringPool.쓢쓀() : string.Empty);
			previewInput.Title = Column.Preview;
		}
		void OnColumnSelected(ViewController sender)
		{
			Column.ColumnIndex = (int)columnDropDown.SelectedItem.Value;
		}

		void OnEnabledChanged(ViewController sender)
		{
			// Assigning Column.Enabled raises the column's Changed event when the value differs.
			Enabled = Column.Enabled = enabledCheckBox.Checked;
		}
	}
	internal sealed class ImportSettingsViewController : ViewController, ILocalizable
	{
		ImportHistoryCSVFileParser parser;

		/// <summary>
		/// Expects a non-null value; handlers are detached from the previous parser first so a
		/// replaced parser no longer drives this panel.
		/// </summary>
		public ImportHistoryCSVFileParser ImportHistoryCSVFileParser
		{
			get { return parser; }
			set
			{
				if(parser != null)
				{
					parser.FileDataChanged -= OnColumnsChanged;
					parser.FilePropertiesChanged -= this.OnSettingsChanged;
				}
				parser = value;
				parser.FileDataChanged += OnColumnsChanged;
				parser.FilePropertiesChanged += this.OnSettingsChanged;
			}
		}
		List<ImportColumnViewController> rows;
		TextBoxWithAutoCompleteViewController separatorTextBox;
		TextBoxWithAutoCompleteViewController dateFormatTextBox;
		TextBoxWithAutoCompleteViewController timeFormatTextBox;
		TextBoxWithAutoCompleteViewController dateTimeFormatTextBox;
		DropDownViewController timeZoneDropDown;
		DropDownViewController localeDropDown;
		CheckBoxViewController dateTimeInSeparateFieldsCheckBox;

		public ImportSettingsViewController(IHtmlBindable
			bindedObject) : base(bindedObject, StringPool.쓢쓴()) { }

		protected override void OnInitialize()
		{
			base.OnInitialize();
			rows = new List<ImportColumnViewController>();
			separatorTextBox = new TextBoxWithAutoCompleteViewController(BindedObject, StringPool.쓢쒇());
			separatorTextBox.Initialize();
			separatorTextBox.ValueChanged += OnSeparatorChanged;
			dateFormatTextBox = new TextBoxWithAutoCompleteViewController(BindedObject, StringPool.쓢쑻());
			dateFormatTextBox.Initialize();
			dateFormatTextBox.ValueChanged += this.OnDateFormatChanged;
			timeFormatTextBox = new TextBoxWithAutoCompleteViewController(BindedObject, StringPool.쓢쒁());
			timeFormatTextBox.Initialize();
			timeFormatTextBox.ValueChanged += OnTimeFormatChanged;
			dateTimeFormatTextBox = new TextBoxWithAutoCompleteViewController(BindedObject, StringPool.쓢쓺());
			dateTimeFormatTextBox.Initialize();
			dateTimeFormatTextBox.ValueChanged += OnDateTimeFormatChanged;
			timeZoneDropDown = new DropDownViewController(BindedObject, StringPool.쓢쓠());
			timeZoneDropDown.Initialize();
			timeZoneDropDown.ValueChanged += OnTimeZoneChanged;
			localeDropDown = new DropDownViewController(BindedObject, StringPool.쓢쒤());
			localeDropDown.Initialize();
			localeDropDown.ValueChanged += OnLocaleChanged;
			dateTimeInSeparateFieldsCheckBox = new CheckBoxViewController(BindedObject, StringPool.쓢쓖());
			dateTimeInSeparateFieldsCheckBox.Initialize();
			dateTimeInSeparateFieldsCheckBox.ValueChanged += this.OnDateTimeInSeparateFieldsChanged;
		}
		protected override void OnPopulate()
		{
			base.OnPopulate();

			separatorTextBox.Populate();
			// Each option's text and value are the same string, so TextValue round-trips to the
			// parser unchanged.
			separatorTextBox.Items = (ImportHistoryCSVFileParser.AllAvaliableSeparators.Select(MakeSeparatorItem)).ToList();
			separatorTextBox.TextValue = parser.CurrentSeparator;
			dateFormatTextBox.Populate();
			dateFormatTextBox.Items = (ImportHistoryCSVFileParser.AllDateFormants.Select(MakeDateFormatItem)).ToList();
			dateFormatTextBox.TextValue = parser.CurrentDateFormat;
			// Separate date and time boxes start hidden and the combined date-time box visible;
			// OnDateTimeInSeparateFieldsChanged swaps them.
			dateFormatTextBox.Visible = false;
			timeFormatTextBox.Populate();
			timeFormatTextBox.Items = ImportHistoryCSVFileParser.AllTimeFormants.Select(MakeTimeFormatItem).ToList();
			timeFormatTextBox.TextValue = parser.CurrentTimeFormat;
			timeFormatTextBox.Visible = false;
			dateTimeFormatTextBox.Populate();
			dateTimeFormatTextBox.Items = (ImportHistoryCSVFileParser.AllDateTimeFormants.Select(MakeDateTimeFormatItem)).ToList();
			dateTimeFormatTextBox.TextValue = parser.CurrentDateTimeFormat;

			var timezones = new List<ComboItem>();
			ComboItem timezoneselected = null;
			foreach (var timezone in TimeZoneInfo.GetSystemTimeZones())
			{
				var item = new ComboItem(timezone.DisplayName, timezone.Id);
				timezones.Add(item);
				// Matched by time zone Id; if no system zone matches the parser's id, nothing is
				// preselected.
				if (timezone.Id == parser.CurrentTimeZoneId)
					timezoneselected = item;
			}

			timeZoneDropDown.Populate();
			timeZoneDropDown.Items = timezones;
			timeZoneDropDown.SelectedItem = timezoneselected;

			// Cultures are sorted by display name, then the invariant culture is moved to the top
			// of the list.
			var allcultures = CultureInfo.GetCultures(CultureTypes.AllCultures).OrderBy(GetCultureDisplayName).ToList();
			var invariant = CultureInfo.InvariantCulture;
			allcultures.Remove(invariant);
			allcultures.Insert(0, invariant);
			var cultures = new List<ComboItem>();
			ComboItem cultureselected = null;
			foreach (var locale in allcultures)
			{
				var item = new ComboItem(locale.DisplayName, locale.Name);
				cultures.Add(item);
				// Selection is matched on culture Name, the same value stored as the item value
				// and sent back by OnLocaleChanged.
				if (locale.Name == parser.CurrentLocaleId)
					cultureselected = item;
			}
			localeDropDown.Populate();
			localeDropDown.Items = cultures;
			localeDropDown.SelectedItem = cultureselected;

			dateTimeInSeparateFieldsCheckBox.Populate();
			dateTimeInSeparateFieldsCheckBox.Checked = parser.DateTimeInSepareteFields;

			FillRows();
		}

		void FillRows()
		{
			// Empties the rows container in the page before new rows render into it.
			BindedObject.UpdateHtml(StringPool.쓢쓯(), HtmlAction.ChangeText, string.Empty);
			rows.Clear();
			
			foreach (var column in parser.FileData)
			{
				// Every row gets the same element id; each row controller is initialized, then
				// populated, in that order.
				var vc = new ImportColumnViewController(BindedObject, StringPool.쓢쒉()) { Column = column, Parser = parser };
				vc.Initialize();
				vc.Populate();
				rows.Add(vc);
			}
		}

		/// <summary>
		/// Previews are recomputed first so each row's FillParsed reads current error flags and
		/// preview text.
		/// </summary>
		void OnSettingsChanged()
		{
			parser.UpdatePreview();
			for (int i = 0; i < rows.Count; i++)
				rows[i].FillParsed();
		}

		protected override void UpdateVisibility()
		{
			// Both elements are shown or hidden together, following this controller's Visible.
			BindedObject.UpdateHtml(StringPool.쓢쒊(), base.Visible ? HtmlAction.Show : HtmlAction.Hide, StringPool.쓢쓏());
			BindedObject.UpdateHtml(StringPool.쓢쒹(), base.Visible ? HtmlAction.Show : HtmlAction.Hide, StringPool.쓢쓏());
		}

		protected override void UpdateEnability() { }

		public override void Dispose()
		{
			if (rows != null)
			{
				foreach (var vc in rows)
					vc.Dispose();
				rows.Clear();
				rows = null;
			}
			// Handlers are removed so the parser stops calling into this disposed panel.
			if (ImportHistoryCSVFileParser != null)
			{
				ImportHistoryCSVFileParser.FileDataChanged -= OnColumnsChanged;
				ImportHistoryCSVFileParser.FilePropertiesChanged -= OnSettingsChanged;
			}
			base.Dispose();
		}

		public void Localize()
		{
			// Only the checkbox label is set through the localization lookup here.
			dateTimeInSeparateFieldsCheckBox.Label = loc._(StringPool.쓢쒜(), default, StringPool.쓢쒌());
		}

		void OnSeparatorChanged(ViewController sender)
		{
			parser.CurrentSeparator = separatorTextBox.TextValue;
		}
		void OnDateFormatChanged(ViewController sender)
		{
			parser.CurrentDateFormat = dateFormatTextBox.TextValue;
		}
		void OnTimeFormatChanged(ViewController sender)
		{
			parser.CurrentTimeFormat = timeFormatTextBox.TextValue;
		}

		void OnDateTimeFormatChanged(ViewController sender)
		{
			parser.CurrentDateTimeFormat = dateTimeFormatTextBox.TextValue;
		}

		void OnTimeZoneChanged(ViewController sender)
		{
			// Item values were stored as time zone Id strings in OnPopulate.
			parser.CurrentTimeZoneId = timeZoneDropDown.SelectedItem.Value as string;
		}
		void OnLocaleChanged(ViewController sender)
		{
			parser.CurrentLocaleId = localeDropDown.SelectedItem.Value as string;
		}
		void OnDateTimeInSeparateFieldsChanged(ViewController sender)
		{
			parser.DateTimeInSepareteFields = dateTimeInSeparateFieldsCheckBox.Checked;
			// Separate fields shows the date and time boxes and hides the combined one; unchecked
			// does the reverse.
			dateFormatTextBox.Visible = timeFormatTextBox.Visible = parser.DateTimeInSepareteFields;
			dateTimeFormatTextBox.Visible = !parser.DateTimeInSepareteFields;
			// The explicit Show/Hide updates use the same element ids the three boxes were created
			// with.
			if (dateFormatTextBox.Visible)
			{
				BindedObject.UpdateHtml(StringPool.쓢쑻(), HtmlAction.Show, StringPool.쓢쓏());
				BindedObject.UpdateHtml(StringPool.쓢쒁(), HtmlAction.Show, StringPool.쓢쓏());
				BindedObject.UpdateHtml(StringPool.쓢쓺(), HtmlAction.Hide, StringPool.쓢쓏());
			}
			else
			{
				BindedObject.UpdateHtml(StringPool.쓢쑻(), HtmlAction.Hide, StringPool.쓢쓏());
				BindedObject.UpdateHtml(StringPool.쓢쒁(), HtmlAction.Hide, StringPool.쓢쓏());
				BindedObject.UpdateHtml(StringPool.쓢쓺(), HtmlAction.Show, StringPool.쓢쓏());
			}
		}

		/// <summary>
		/// Fires when the parser's FileData changes; all rows are rebuilt from scratch.
		/// </summary>
		void OnColumnsChanged()
		{
			FillRows();
		}

		static ComboItem MakeSeparatorItem(string value)
		{
			return new ComboItem(value, value);
		}

		static ComboItem MakeDateFormatItem(string value)
		{
			return new ComboItem(value, value);
		}

		static ComboItem MakeTimeFormatItem(string value)
		{
			return new ComboItem(value, value);
		}

		static ComboItem MakeDateTimeFormatItem(string value)
		{
			return new ComboItem(value, value);
		}

		static string GetCultureDisplayName(CultureInfo culture)
		{
			return culture.DisplayName;
		}
	}

	/// <summary>
	/// Shows an import error; each setter writes its text straight into a child element named
	/// ElementId plus a suffix.
	/// </summary>
	internal class ImportErrorViewController : ViewController
	{
		protected override string MainElementId { get => ElementId; }

		string errorHeader;
		public string ErrorHeader {
			get { return errorHeader; }
			internal set
			{
				errorHeader = value;
				BindedObject.UpdateHtml(ElementId + StringPool.쓢쒿(), HtmlAction.ChangeText, errorHeader);
			}
		}
		string errorDescription;
		public string ErrorDescription {
			get { return errorDescription; }
			internal set
			{
				errorDescription = value;
				BindedObject.UpdateHtml(ElementId + StringPool.쓢쓮(), HtmlAction.ChangeText, errorDescription);
			}
		}
		
		public ImportErrorViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId) { }
	}

	/// <summary>
	/// Read-only summary listing each column's label with its parsed preview.
	/// </summary>
	internal class ImportPreviewViewController : ViewController
	{
		ImportHistoryCSVFileParser parser;
		public ImportHistoryCSVFileParser ImportHistoryCSVFileParser
		{
			get { return parser; }
			set
			{
				if (parser != null)
					parser.FilePropertiesChanged -= OnSettingsChanged;
				parser = value;
				// Only FilePropertiesChanged is watched; the preview is fully rebuilt on each such
				// change.
				parser.FilePropertiesChanged += OnSettingsChanged;
			}
		}
		protected override string MainElementId { get => ElementId; }

		public ImportPreviewViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId) { }

		protected override void OnPopulate()
		{
			base.OnPopulate();

			// Previews are refreshed before reading them, so Preview values match the parser's
			// current settings.
			parser.UpdatePreview();
			var VCs = new List<ViewController>();
			BindedObject.UpdateHtml(StringPool.쓢쑾(), HtmlAction.ChangeText, string.Empty);
			foreach (var column in parser.FileData)
			{
				var vc = new LabelValueViewController(BindedObject, StringPool.쓢쓎());
				vc.Initialize();
				vc.Label = column.Label;
				// Disabled columns show a fixed text instead of their preview.
				vc.Value = !column.Enabled ? StringPool.쓢쓤() : column.Preview;
				vc.Populate();
				VCs.Add(vc);
			}
		}
		void OnSettingsChanged()
		{
			Populate();
		}

		public override void Dispose()
		{
			base.Dispose();
			// The parser must already be assigned, as it is dereferenced here without a check.
			parser.FilePropertiesChanged -= OnSettingsChanged;
		}
	}
}
