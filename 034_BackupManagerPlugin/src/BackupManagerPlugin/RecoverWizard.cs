using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace BackupManagerPlugin
{
	/// <summary>
	/// The recover page, which the repository lacks: asks the platform's open-file dialog for a backup file (in the
	/// backup folder) and hands the chosen file to the platform to restore the settings from it; either way the flow
	/// then ends and the start screen comes back.
	/// </summary>
	internal sealed class RecoverWizard(IHtmlBindable bindedObject, string parentID) : Wizard(bindedObject, parentID)
	{
		public override void Start()
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenFile
			{
				Filter = Constants.EXTENSION_FILTER,
				extensions = new List<string> { Constants.BACKUP_EXTENSION },
				InitialDirectory = FilesHelper.PathBackupSettingsFolder,
				callBack = OnFileChosen
			});
		}

		public override void Localize()
		{
		}

		private void OnFileChosen(string path)
		{
			if (!string.IsNullOrEmpty(path))
				Application.Instance.SendCommand(new ApplicationCommandRestoreSettings(path));
			NotifyClosing();
		}
	}
}
