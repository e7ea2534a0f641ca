/*
 * Holds the string keys under which the screen's UI settings are stored and read back, plus the
 * rollover method and direction enums. Each enum member carries a Description attribute with its
 * display label.
 */
namespace FuturesRolloverScreen
{
    internal static class SettingKeys
    {
        #region UI component keys

        /// <summary>
        /// Each key's value is the camelCase form of its constant's name. Changing a value changes
        /// which stored setting is read.
        /// </summary>
        public const string SelectedConnections = "selectedConnections";
        public const string SelectConnectionCommand = "selectConnectionCommand";
        public const string RolloverMethod = "rolloverMethod";
        public const string DaysTillExpiration = "daysTillExpiration";
        public const string DrawingsPriceAdjustment = "drawingsPriceAdjustment";
        public const string DrawingsPriceAdjustmentOffset = "drawingsPriceAdjustmentOffset";
        public const string IsAllConnectionsSelected = "isAllConnectionsSelected";

        #endregion
    }
}

namespace FuturesRolloverScreen.Enums
{
    /// <summary>
    /// Description labels differ from the member names for MostActive, NearExpiration and
    /// AllContracts.
    /// </summary>
    internal enum RolloverMethodType
    {
        [System.ComponentModel.Description("By volume")]
        MostActive,

        [System.ComponentModel.Description("Expired")]
        Expired,

        [System.ComponentModel.Description("Expiring soon")]
        NearExpiration,

        [System.ComponentModel.Description("All to Next Contract")]
        AllContracts
    }

    internal enum RolloverDirection
    {
        [System.ComponentModel.Description("Forward")]
        Forward,

        [System.ComponentModel.Description("Backward")]
        Backward
    }
}
