namespace App.Strings
{
    /// <summary> Contains parameter names. </summary>
    internal static class ParameterNames
    {
        /// <summary> Parameter name "isAnyChanges". </summary>
        public const string IsAnyChanges = "isAnyChanges";

        /// <summary> Parameter name "isDeleteAllowed". </summary>
        public const string IsDeleteAllowed = "isDeleteAllowed";

        /// <summary> Parameter name "isApplyChangesAllowed". </summary>
        public const string IsApplyChangesAllowed = "isApplyChangesAllowed";

        /// <summary> Parameter name "proceedCommand". </summary>
        public const string ProceedCommand = "proceedCommand";
    }
}
