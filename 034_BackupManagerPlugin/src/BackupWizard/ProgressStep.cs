/*
 * Holds one progress step: the suffix of its element ID and the text passed through loc._ for
 * display.
 */
namespace BackupWizard
{
	internal sealed class ProgressStep
	{
		private string id;
		public string ID
		{
			get => id;
			set => id = value;
		}
		private string text;
		public string Text
		{
			get => text;
			set => text = value;
		}
	}
}
