/*
 * Plain constants that name the backup plug-in and its page elements, classes and text keys, and
 * that set the form of its backup files.
 */
namespace BackupManagerPlugin
{
	/// <summary>
	/// The plug-in's names: its GetInfo values, the element ids and CSS classes of its page, the localization keys and
	/// group of its texts, and the backup file's name, extension and dialog filter.
	/// </summary>
	internal static class Constants
	{
		public const string PLUGIN_NAME = "BackupManagerPlugin";
		/// <summary>
		/// TITLE, DESCRIPTION and BACK_BUTTON hold the same strings as TITLE_ID, DESCRIPTION_ID and
		/// BACK_BUTTON_ID, but they are separate constants, so changing one leaves its twin as it
		/// is.
		/// </summary>
		public const string TITLE = "title";
		public const string SHORT_NAME = "backup";
		public const string HELP_URL = "";
		public const string NEW_BACKUP_WINDOW_PROPERTY = "NewBackupWindow";
		public const string BACKUP_SETTINGS = "backup_settings";

		public const string BACKUP_MANAGER_CONTENT_WRAPPER = "content_wrapper";
		public const string SCREEN_1_ID = "screen1";
		public const string SCREEN_2_ID = "screen2";
		public const string SCREEN_3_ID = "screen3";
		public const string SCREEN_4_ID = "screen4";
		public const string SCREEN_5_ID = "screen5";
		public const string SCREEN_6_ID = "screen6";
		public const string SETTINGS_BACKUP_PAGE_ID = "CreateBackup";
		public const string BACKUP_PROCESS_SCREEN_ID = "BackupProcess";
		public const string TITLE_ID = "title";
		public const string DESCRIPTION_ID = "description";
		public const string SUB_DESCRIPTION_ID = "sub_description";
		public const string BACK_BUTTON_ID = "back";
		public const string NEXT_BUTTON = "next";
		public const string FINISH_BUTTON = "finish";
		public const string FILE_PATH_ID = "filepath";
		public const string SELECT_FOLDER = "selectfolder";
		public const string PATH_LABEL = "path_label";
		public const string BACKUP_HISTORICAL_SYMBOLS_CHECKBOX = "backupHistory";

		public const string HIDDEN_CLASS = "hidden";
		public const string ERROR_CLASS = "error";
		public const string LARGE_INTERFACE_CLASS = "large";

		public const string DESCRIPTION = "description";
		public const string SUB_DESCRIPTION = "sub_description";
		public const string SUB_DESCRIPTION_LV1 = "sub_description_lv1";
		public const string BACK_BUTTON = "back";
		public const string SELECT_PATH = "select_path";
		public const string EXIT_MESSAGE = "exit_message";
		public const string BACKUP_ERROR_MESSAGE = "backup_error";
		public const string BACKUP_FOLDER_DIRECTORY = "backup_folder";
		public const string BACKUP_HISTORICAL_SYMBOLS_CHECKBOX_COMMENT = "backup_historical_symbols";

		/// <summary>
		/// The extension and the filter's pattern must stay in step: the filter uses the file
		/// dialog format of a description, a bar, then a pattern, here one that matches names
		/// ending in .zip.
		/// </summary>
		public const string BACKUP_EXTENSION = ".zip";
		public const string EXTENSION_FILTER = "Backup (*.zip)|*.zip";
		/// <summary>
		/// A DateTime format running from year down to second with each field zero-padded, so names
		/// built with it sort by time when sorted as text; it has no colon or slash, which Windows
		/// file names cannot contain.
		/// </summary>
		public const string FILE_NAME_FORMAT = "yyyy-MM-dd_HH-mm-ss";
	}
}
