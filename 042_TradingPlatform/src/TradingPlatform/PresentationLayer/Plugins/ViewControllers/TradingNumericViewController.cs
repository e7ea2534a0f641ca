/*
 * A numeric field that applies each keystroke as a change without reformatting the text,
 * discarding any exception raised while typing. On blur it reformats only when no error is
 * pending.
 */
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
	public sealed class TradingNumericViewController : NumericViewController
	{
		public TradingNumericViewController(IHtmlBindable bindedObject, string elementId)
			: base(bindedObject, elementId)
		{
		}

		protected override void OnInput(string elementId, object args)
		{
			SkipFormatting = true;
			try
			{
				OnChange(elementId, args);
			}
			catch
			{ }
			finally
			{
				SkipFormatting = false;
			}
		}

		protected override void OnBlur(string elementId, object args)
		{
			if (string.IsNullOrEmpty(Error))
				base.OnBlur(elementId, args);
		}
	}
}
