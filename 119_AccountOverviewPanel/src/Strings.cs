namespace AccountOverviewPanel
{
    using System;

    /// <summary>
    /// The strings used by AccountOverviewPanel plugin
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// General
        /// </summary>
        public static string General => nameof(General);

        /// <summary>
        /// Info
        /// </summary>
        public static string Info => nameof(Info);

        /// <summary>
        /// Account overview
        /// </summary>
        public static string AccountOverview => nameof(AccountOverview);

        /// <summary>
        /// Account
        /// </summary>
        public static string Account => nameof(Account);

        /// <summary>
        /// Show total
        /// </summary>
        public static string ShowTotal => nameof(ShowTotal);

        /// <summary>
        /// Copy All Items
        /// </summary>
        public static string All => nameof(All);

        /// <summary>
        /// Column descriptions
        /// </summary>
        public static string ColumnDescriptions => nameof(ColumnDescriptions);

        /// <summary>
        /// Header key
        /// </summary>
        public static string HeaderKey => nameof(HeaderKey);

        /// <summary>
        /// Type
        /// </summary>
        public static string ComparingType => nameof(Type);

        /// <summary>
        /// Separator between a group name and an info name
        /// </summary>
        public static string GroupSeparator => nameof(GroupSeparator);

        /// <summary>
        /// An error occured copying table items
        /// </summary>
        public static string OnCopyTableItemsFailed => nameof(OnCopyTableItemsFailed);

        /// <summary>
        /// Connection Filter
        /// </summary>
        public static string ConnectionFilter => nameof(ConnectionFilter);

        /// <summary>
        /// Connection
        /// </summary>
        public static string Connection => nameof(Connection);

        /// <summary>
        /// Name
        /// </summary>
        public static string Name => nameof(Name);

        /// <summary>
        /// 'useConnectionsGroup'
        /// </summary>
        public static string UseConnectionsGroup => $"'{nameof(UseConnectionsGroup)}'";

        /// <summary>
        /// 'ColumnNormalizationRuleSeparator'
        /// </summary>
        public static string ColumnNormalizationRuleSeparator => $"'{nameof(ColumnNormalizationRuleSeparator)}'";

        /// <summary>
        /// 'ColumnNormalizationRule'
        /// </summary>
        public static string ColumnNormalizationRule => $"'{nameof(ColumnNormalizationRule)}'";
    }
}
