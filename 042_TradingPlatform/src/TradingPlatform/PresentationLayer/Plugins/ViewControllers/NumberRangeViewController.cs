/*
 * A two-field numeric range editor bound to HTML elements: a "from" input, a "to" input and an
 * optional checkbox that toggles the range's Enabled flag. The user can type into either input,
 * step it with the arrow keys or the mouse wheel, or toggle the checkbox. Typed text has foreign
 * characters stripped, is parsed with the current culture and is checked against Minimum, Maximum
 * and Increment. Only a "change" event commits typed text to Value; "input" events just show or
 * clear errors. Arrow-key and wheel steps go through UpdateValue, which clamps and snaps the
 * value. Every committed Value raises a change notification, clears the error, rewrites both
 * inputs and syncs the checkbox.
 */
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	using Microsoft.CSharp.RuntimeBinder;
	using System;
	using System.Collections.Generic;
	using System.Dynamic;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;
	using BusinessLayer;
	using BusinessLayer.DataBinding;
	using BusinessLayer.Utils;

	public class NumberRangeViewController : ViewController
    {
        #region Constants

        /// <summary>
        /// Browser keyCode values for the up and down arrow keys, compared against the keyCode
        /// field in OnKeyDown.
        /// </summary>
        private const int KeyArrowUp = 38;
        private const int KeyArrowDown = 40;

		#endregion

		#region Private Properties

		private string label;
		private NumberRange<decimal> value;
		private decimal maximum;
		private decimal minimum;
		private decimal increment;
		private int decimalPlaces;

		private CheckBoxViewController checkBoxController;

		/// <summary>
		/// Matches single characters that cannot belong to a number in the current culture. It is
		/// built once, in the constructor, by UpdateFormatString.
		/// </summary>
		private Regex rawValueRegex;

		/// <summary>
		/// The ids of the two inputs are derived from ElementId. Every handler compares against
		/// these ids to tell which end of the range it is editing.
		/// </summary>
		private readonly string fromId;
		private readonly string toId;

		/// <summary>
		/// A composite format rebuilt from DecimalPlaces; for example, 2 places gives "{0:N2}".
		/// </summary>
		private string formatString;

		#endregion

		#region Properties

		[Bindable("label")]
		public string Label
		{
			get
			{
				return this.label;
			}

			set
			{
				// When SetValue returns false, nothing is pushed to the page. The text goes to
				// both the checkbox and the plain label, and OnPopulate decides which of the two
				// is visible.
				if (!this.SetValue(ref this.label, value))
					return;

				this.checkBoxController.Label = this.label;
				this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, this.label);
			}
		}

		[Bindable("value")]
		public NumberRange<decimal> Value
		{
			get
			{
				return this.value;
			}

			set
			{
				// The order of these steps matters: notify first, then clear any stale error, then
				// rewrite both inputs from the new value, and finally mirror Enabled into the
				// checkbox.
				if (!SetValue(ref this.value, value))
					return;

				this.OnValueChanged(null);
				this.SetError(string.Empty);
				this.UpdateFormattedText(this.Value);
				this.checkBoxController.Checked = this.Value.Enabled;
			}
		}

		[Bindable("maximum")]
		public decimal Maximum
		{
			get
			{
				return this.maximum;
			}

			set
			{
				if (!this.SetValue(ref this.maximum, value))
					return;

				// Lowering Maximum pulls To down but leaves From untouched. For example, with To =
				// 100, setting Maximum to 50 commits To = 50 through the Value setter.
				NumberRange<decimal> toValue = this.Value;
				if (toValue.To > this.Maximum)
				{
					toValue = new NumberRange<decimal>(this.Value);
					toValue.To = this.Maximum;
					this.Value = toValue;
				}
			}
		}

		[Bindable("minimum")]
		public decimal Minimum
		{
			get
			{
				return this.minimum;
			}

			set
			{
				if (!this.SetValue(ref this.minimum, value))
					return;

				NumberRange<decimal> fromValue = this.Value;
				if (fromValue.From < this.Minimum)
				{
					fromValue = new NumberRange<decimal>(this.Value);
					fromValue.From = this.Minimum;
					this.Value = fromValue;
				}
			}
		}

		[Bindable("increment")]
		public decimal Increment
		{
			get
			{
				return this.increment;
			}

			set
			{
				if (!this.SetValue(ref this.increment, value))
					return;

				// A zero Increment turns off snapping, and it also prevents the division by zero
				// that Decimal.Remainder would otherwise hit.
				if (this.Increment == Decimal.Zero)
					return;

				decimal remainder;

				NumberRange<decimal> fromValue = this.Value;
				// Snaps down to a multiple of Increment. For example, From = 7 with Increment = 5
				// gives a remainder of 2, so From becomes 5. Only positive remainders are removed,
				// so -7 (remainder -2) is left unchanged.
				remainder = Decimal.Remainder(fromValue.From, this.Increment);
				if (remainder > Decimal.Zero)
				{
					fromValue = new NumberRange<decimal>(this.Value);
					fromValue.From = this.Value.From - remainder;
					this.Value = fromValue;
				}

				NumberRange<decimal> toValue = this.Value;
				remainder = Decimal.Remainder(toValue.To, this.Increment);
				if (remainder > Decimal.Zero)
				{
					toValue = new NumberRange<decimal>(this.Value);
					toValue.To = this.Value.To - remainder;
					this.Value = toValue;
				}
			}
		}

		[Bindable("decimalPlaces")]
		public int DecimalPlaces
		{
			get
			{
				return this.decimalPlaces;
			}

			set
			{
				if (!this.SetValue(ref this.decimalPlaces, value))
					return;

				// The format is rebuilt before the inputs are rewritten, so the new number of
				// places shows at once.
				this.UpdateDisplayFormat();
				this.UpdateFormattedText(this.Value);
			}
		}

		/// <summary>
		/// Gets the current system culture info - used for parsing and formatting the values. 
		/// </summary>
		private CultureInfo CurrentCulture
		{
			get
			{
				return CultureInfo.CurrentCulture;
			}
		}

		protected override string MainElementId
		{
			get
			{
				return this.ElementId;
			}
		}

		#endregion

		#region Constructor

		public NumberRangeViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
		{
			// The checkbox is created first because the Label and Value setters, which the
			// assignments below reach, write to it.
			this.checkBoxController = new CheckBoxViewController(this.BindedObject, this.ElementId + "_checkbox");
			// The regex is needed by OnApplyInputValue and reflects the culture at the time of
			// construction.
			this.UpdateFormatString();
			this.UpdateDisplayFormat();

			this.fromId = this.ElementId + "_from";
			this.toId = this.ElementId + "_to";

			// Each default goes through its setter, so Value is snapped and clamped to step 1 and
			// the Int32 range, and the inputs show whole numbers.
			this.Increment = Decimal.One;
			this.Minimum = Int32.MinValue;
			this.Maximum = Int32.MaxValue;
			this.DecimalPlaces = 0;
		}

		#endregion

		#region Protected Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			this.checkBoxController.Initialize();
			this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetAttributeFor, this.ValueId);
		}

		protected override void OnPopulate()
		{
			base.OnPopulate();

			this.checkBoxController.Populate();
			// Either the checkbox or the plain label is visible, never both; both carry the same
			// text.
			this.checkBoxController.Visible = this.Value.WithCheckBox;
			this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetVisible, (!this.Value.WithCheckBox).ToString());
			this.UpdateFormattedText(this.Value);
		}

		protected override void SubscribeEvents()
		{
			this.checkBoxController.ValueChanged += this.OnCheckBoxValueChanged;

			// Both inputs share one set of handlers, which tell them apart by the elementId they
			// receive.
			this.BindedObject.AddEventHandler(this.fromId, "change", OnChange, true, "v");
			this.BindedObject.AddEventHandler(this.fromId, "input", OnInput, true, "v");
			this.BindedObject.AddEventHandler(this.fromId, "wheel", this.OnMouseWheel, true, "v");
			this.BindedObject.AddEventHandler(this.fromId, "keydown", OnKeyDown, true, "v");
			this.BindedObject.AddEventHandler(this.fromId, "focus", OnFocus, true, "v");
			this.BindedObject.AddEventHandler(this.fromId, "blur", OnBlur, true, "v");

			this.BindedObject.AddEventHandler(this.toId, "change", OnChange, true, "v");
			this.BindedObject.AddEventHandler(this.toId, "input", OnInput, true, "v");
			this.BindedObject.AddEventHandler(this.toId, "wheel", this.OnMouseWheel, true, "v");
			this.BindedObject.AddEventHandler(this.toId, "keydown", OnKeyDown, true, "v");
			this.BindedObject.AddEventHandler(this.toId, "focus", OnFocus, true, "v");
			this.BindedObject.AddEventHandler(this.toId, "blur", OnBlur, true, "v");
		}

		protected override void UnsubscribeEvents()
		{
			// This mirrors SubscribeEvents handler for handler, so that nothing stays attached
			// after teardown.
			this.checkBoxController.ValueChanged -= this.OnCheckBoxValueChanged;

			this.BindedObject.RemoveEventHandler(this.fromId, "change", OnChange);
			this.BindedObject.RemoveEventHandler(this.fromId, "input", OnInput);
			this.BindedObject.RemoveEventHandler(this.fromId, "wheel", this.OnMouseWheel);
			this.BindedObject.RemoveEventHandler(this.fromId, "keydown", OnKeyDown);
			this.BindedObject.RemoveEventHandler(this.fromId, "focus", OnFocus);
			this.BindedObject.RemoveEventHandler(this.fromId, "blur", OnBlur);

			this.BindedObject.RemoveEventHandler(this.toId, "change", OnChange);
			this.BindedObject.RemoveEventHandler(this.toId, "input", OnInput);
			this.BindedObject.RemoveEventHandler(this.toId, "wheel", this.OnMouseWheel);
			this.BindedObject.RemoveEventHandler(this.toId, "keydown", OnKeyDown);
			this.BindedObject.RemoveEventHandler(this.toId, "focus", OnFocus);
			this.BindedObject.RemoveEventHandler(this.toId, "blur", OnBlur);
		}

		private void OnCheckBoxValueChanged(ViewController sender)
		{
			// The range is copied with the new Enabled flag and assigned through the setter, so
			// the change is notified and the inputs are rewritten. The inputs are then disabled
			// whenever the box is unchecked.
			this.Value = new NumberRange<decimal>(this.Value)
			{
				Enabled = this.checkBoxController.Checked
			};

			this.SetTextboxEnabled(this.checkBoxController.Checked);
		}

		protected override void UpdateEnability()
		{
			// The controller-wide Enabled state overrides the inputs directly, so the most recent
			// call between this and the checkbox handler decides whether they are disabled.
			this.checkBoxController.Enabled = this.Enabled;
			this.SetTextboxEnabled(this.Enabled);
		}

		private void SetTextboxEnabled(bool enabled)
		{
			// SetDisabled takes the inverted flag as text; "True" means the input is disabled.
			this.BindedObject.UpdateHtml(this.fromId, HtmlAction.SetDisabled, (!enabled).ToString());
			this.BindedObject.UpdateHtml(this.toId, HtmlAction.SetDisabled, (!enabled).ToString());
		}

		public override ValidateResult IsValid()
		{
			return this.IsValid(this.Value.From, this.Value.To);
		}

		/// <summary>
		/// The checks run in order and return the first failure. For example, with Increment = 0.5,
		/// a From of 1.25 leaves a remainder of 0.25 and fails the step check.
		/// </summary>
		private ValidateResult IsValid(decimal from, decimal to)
		{
			if (from < this.Minimum)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = "Minimum value should not be less than "
				};
			if (from > to)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = "Starting value should not be greater than ending value"
				};
			if (to > this.Maximum)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = "Maximum value should not be greater than "
				};
			if (to < from)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = "Ending value should not be less than starting value"
				};
			if (this.Increment != Decimal.Zero && from % this.Increment != Decimal.Zero)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = $"Starting value should be increment of {this.Increment}"
				};
			if (this.Increment != Decimal.Zero && to % this.Increment != Decimal.Zero)
				return new ValidateResult
				{
					State = ValidateState.Fail,
					Reason = $"Ending value should be increment of {this.Increment}"
				};

			return new ValidateResult
			{
				State = ValidateState.Success
			};
		}

		protected void OnChange(string elementId, object args)
		{
			// A "change" event is the only typing path that commits. The parsed pair is passed
			// through UpdateValue, and the snapped result is assigned to Value.
			string rawValue = args as string;
			if (rawValue != null)
				this.OnApplyInputValue(elementId, rawValue, (value) => { this.Value = this.UpdateValue(elementId, new NumberRange<decimal>(this.Value) { From = value.from, To = value.to }); });
		}

		protected void OnInput(string elementId, object args)
		{
			// An "input" event only validates and shows errors while the user types; Value stays
			// as it was.
			string rawValue = args as string;
			if (rawValue != null)
				this.OnApplyInputValue(elementId, rawValue);
		}

		/// <summary>
		/// Pipeline: reject empty text, strip characters the regex flags, trim spaces, parse, build
		/// the candidate pair and validate it. The callback runs only on success.
		/// </summary>
		private void OnApplyInputValue(string elementId, string rawValue, Action<(decimal from, decimal to)> onValueParsedAction = null)
		{
			string formattedValue = rawValue;
			if (String.IsNullOrEmpty(formattedValue))
			{
				this.SetError("Must be not empty");
				return;
			}

			string menuistedValue = formattedValue;
			// Each match is removed; for example, "12a3" becomes "123".
			Match[] matches = this.rawValueRegex.Matches(formattedValue).Cast<Match>().ToArray();
			foreach (var match in matches)
				menuistedValue = menuistedValue.Replace(match.Value, "");

			menuistedValue = menuistedValue.TrimStart(' ').TrimEnd(' ');

			// If anything was stripped, the input is rewritten with the cleaned text, so the
			// rejected characters vanish from the field.
			if (menuistedValue.Length != formattedValue.Length)
				this.UpdateFormattedText(elementId, menuistedValue);

			if (String.IsNullOrEmpty(menuistedValue))
			{
				this.SetError(elementId, "Must be not empty");
				return;
			}

			// NumberStyles.Number accepts surrounding whitespace, a leading or trailing sign, a
			// decimal point and group separators in the current culture.
			if (!Decimal.TryParse(menuistedValue, NumberStyles.Number, this.CurrentCulture, out Decimal parsed))
			{
				// This overload sets only the controller error and does not add the "hasError"
				// class to the input.
				this.SetError("Cannot parse value " + menuistedValue);
				return;
			}

			// Only the edited end takes the parsed number; the other end comes from the committed
			// Value. For example, typing "20" into the "to" input while Value is 5..10 validates
			// the pair (5, 20).
			decimal from = elementId == this.fromId ? parsed : this.Value.From;
			decimal to = elementId == this.toId ? parsed : this.Value.To;

			var result = this.IsValid(from, to);
			if (result.State == ValidateState.Success)
			{
				this.SetError(elementId, string.Empty);
				onValueParsedAction?.Invoke((from, to));
			}
			else
				this.SetError(elementId, result.Reason);
		}

		private void UpdateFormattedText(NumberRange<decimal> value)
		{
			// For example, "{0:N2}" in an en-US culture renders 1234.5 as "1,234.50".
			this.UpdateFormattedText(this.fromId, String.Format(this.CurrentCulture, this.formatString, value.From));
			this.UpdateFormattedText(this.toId, String.Format(this.CurrentCulture, this.formatString, value.To));
		}

		private void UpdateFormattedText(string elementId, string formattedText = "")
		{
			this.BindedObject.UpdateHtml(elementId, HtmlAction.SetValueString, formattedText);
		}

		public void SetError(string elementId, string errorText)
		{
			base.SetError(errorText);
			// Sets the controller error and toggles the "hasError" class on the one input only.
			// Empty text removes the class.
			this.BindedObject.UpdateHtml(elementId, errorText == string.Empty ? HtmlAction.RemoveClass : HtmlAction.AddClass, "hasError");
		}

		private void OnMouseWheel(string elementId, object args)
		{
			if (!this.Enabled)
				return;

			int value;
			// The wheel handler expects the delta as an int and ignores any other payload. A
			// negative delta increases the value.
			if (args is int)
				value = (int)args;
			else return;

			if (value < 0)
				this.IncreaseValue(elementId);
			else
				this.DecreaseValue(elementId);
		}

		protected void OnKeyDown(string elementId, object args)
		{
			ExpandoObject keyArgs = args as ExpandoObject;
			if (keyArgs == null)
				return;

			// keyCode is read dynamically from the event payload; every key other than the two
			// arrows is ignored.
			switch ((int)((dynamic)keyArgs).keyCode)
			{
				case KeyArrowUp:
					this.IncreaseValue(elementId);
					break;
				case KeyArrowDown:
					this.DecreaseValue(elementId);
					break;
			}
		}

		protected void OnFocus(string elementId, object args)
		{
			// Selecting all of the text on focus lets a typed value replace the old one.
			this.BindedObject.UpdateHtml(elementId, HtmlAction.SetSelectAll, string.Empty);
		}

		protected void OnBlur(string elementId, object args)
		{
			// Text that was typed but never committed is discarded here, because both inputs are
			// rewritten from Value and the error mark is cleared.
			this.UpdateFormattedText(this.Value);
			this.SetError(elementId, string.Empty);
		}

		private void IncreaseValue(string elementId)
		{
			// The value is stepped by Increment and then normalized by UpdateValue, so a step can
			// never leave the bounds or cross the other end.
			if (elementId == this.fromId)
				this.Value = this.UpdateValue(elementId, new NumberRange<decimal>(this.Value) { From = this.Value.From + this.Increment });
			if (elementId == this.toId)
				this.Value = this.UpdateValue(elementId, new NumberRange<decimal>(this.Value) { To = this.Value.To + this.Increment });
		}

		public void DecreaseValue(string elementId)
		{
			if (elementId == this.fromId)
				this.Value = this.UpdateValue(elementId, new NumberRange<decimal>(this.Value) { From = this.Value.From - this.Increment });
			if (elementId == this.toId)
				this.Value = this.UpdateValue(elementId, new NumberRange<decimal>(this.Value) { To = this.Value.To - this.Increment });
		}

		/// <summary>
		/// Normalizes only the end named by elementId and mutates the range it is given, so callers
		/// pass a fresh copy. Example for From with Value 5..10 and Increment 1: stepping up to 10
		/// hits From &gt;= To, which sets From to 9. A From of 7.3 with Increment 0.5 snaps to 7.0.
		/// </summary>
		private NumberRange<decimal> UpdateValue(string elementId, NumberRange<decimal> value)
		{
			if (elementId == this.fromId)
			{
				if (value.From < this.Minimum)
					value.From = this.Minimum;
				else if (value.From >= value.To)
					value.From = value.To - this.Increment;
				else if (this.Increment > Decimal.Zero)
					value.From = value.From - Decimal.Remainder(value.From, this.Increment);
				// Rounding to DecimalPlaces comes last, after clamping or snapping.
				value.From = Math.Round(value.From, this.DecimalPlaces);
			}
			if (elementId == this.toId)
			{
				// The "to" end mirrors the "from" end: it is capped at Maximum, or it is pushed to
				// From + Increment when it does not exceed From.
				if (value.To > this.Maximum)
					value.To = this.Maximum;
				else if (value.To <= value.From)
					value.To = value.From + this.Increment;
				else if (this.Increment > Decimal.Zero)
					value.To = value.To - Decimal.Remainder(value.To, this.Increment);
				value.To = Math.Round(value.To, this.DecimalPlaces);
			}

			return value;
		}

		#endregion

		#region Private Methods

		private void UpdateDisplayFormat()
		{
			// The doubled braces are escapes, so the result is a literal composite format such as
			// "{0:N0}".
			this.formatString = $"{{0:N{this.DecimalPlaces}}}";
		}

		private void UpdateFormatString()
		{
			// The culture's group separator, decimal separator and signs are joined into the
			// character class, so they survive stripping.
			string specialCharactersString = String.Join(String.Empty, this.GetAllFormatSpecialCharacters());
			// Matches what is not part of a number (digits, separators, signs); those characters are stripped.
			this.rawValueRegex = new Regex("[^\\d." + specialCharactersString + "]");
		}

		private IEnumerable<string> GetAllFormatSpecialCharacters()
		{
			// Each symbol is prefixed with a backslash so that characters such as "." or "-" are
			// taken literally inside the class. Empty symbols are skipped.
			if (!String.IsNullOrEmpty(this.CurrentCulture.NumberFormat.NumberGroupSeparator))
				yield return "\\" + this.CurrentCulture.NumberFormat.NumberGroupSeparator;

			if (!String.IsNullOrEmpty(this.CurrentCulture.NumberFormat.NumberDecimalSeparator))
				yield return "\\" + this.CurrentCulture.NumberFormat.NumberDecimalSeparator;

			if (!String.IsNullOrEmpty(this.CurrentCulture.NumberFormat.NegativeSign))
				yield return "\\" + this.CurrentCulture.NumberFormat.NegativeSign;

			if (!String.IsNullOrEmpty(this.CurrentCulture.NumberFormat.PositiveSign))
				yield return "\\" + this.CurrentCulture.NumberFormat.PositiveSign;
		}

        #endregion
    }
}
