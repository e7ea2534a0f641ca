/*
 * Builds the confirmation prompt strings shown before positions-panel actions run. They are fixed
 * warning sentences for bulk and selected close or cancel actions, questions for resetting
 * columns, and a selection count read from the table.
 */
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions
{
    internal static class PositionsConfirmations
    {
        /// <summary>
        /// The count covers every selected row of the table, not only Position rows, so it can
        /// differ from the length of the list GetSelectedPositions returns.
        /// </summary>
        public static string GetInfoText(Table table)
        {
            return $"Selected POSITIONS amount: {table.SelectedItems.Count}";
        }

        public static string CloseAll()
        {
            return "Do you want to close ALL the POSITIONS? This action is irreversible!";
        }

        public static string CancelAll()
        {
            return "Do you want to cancel ALL the POSITIONS? This action is irreversible!";
        }

        public static string ShowAllColumns()
        {
            return "Do you want to show ALL columns?";
        }

        public static string CloseLosing()
        {
            return "Do you want to close ALL the losing POSITIONS? This action is irreversible!";
        }

        public static string CloseProfitable()
        {
            return "Do you want to close ALL the profitable POSITIONS? This action is irreversible!";
        }

        public static string CloseLong()
        {
            return "Do you want to close ALL the LONG POSITIONS? This action is irreversible!";
        }

        public static string CloseShort()
        {
            return "Do you want to close ALL the SHORT POSITIONS? This action is irreversible!";
        }

        public static string CancelSelected()
        {
            return "Do you want to cancel the selected POSITIONS? This action is irreversible!";
        }

        /// <summary>
        /// Same text as GetInfoText; the count is read from the table when the prompt is built, not
        /// when the button was created.
        /// </summary>
        public static string GetReverseInfoText(Table table)
        {
            return $"Selected POSITIONS amount: {table.SelectedItems.Count}";
        }

        public static string ShowDefaultColumns()
        {
            return "Do you want to show DEFAULT columns?";
        }

        /// <summary>
        /// Produces the same string as GetInfoText and GetReverseInfoText for the same table.
        /// </summary>
        public static string GetSelectionInfoText(Table table)
        {
            return $"Selected POSITIONS amount: {table.SelectedItems.Count}";
        }

        public static string CloseSelected()
        {
            return "Do you want to close the selected POSITIONS? This action is irreversible!";
        }
    }
}
