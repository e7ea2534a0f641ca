/*
 * Presents one alert monitor as a table row. A static list of nine column definitions is shared by
 * every row. GetCellValue turns the monitor's creation time, status, type, description and last
 * firing time into a raw value and display text. The monitor's Updated event triggers OnUpdate,
 * and the subscription made in the constructor is removed only in Dispose.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace AlertsManagerPanel.Misc;
public class AlertsManagerTableItem : TableItem
{
    /// <summary>
    /// This is null when the row is built with the parameterless constructor, which is why
    /// GetCellValue and Dispose check it.
    /// </summary>
    private readonly IAlertMonitor m_alertMonitor;
    /// <summary>
    /// There are nine definitions, one per ColumnIndex constant. The first and fifth compare
    /// numerically, at the positions ColumnIndex gives the two date columns.
    /// </summary>
    private static readonly List<TableColumnDefinition> s_columnsDefinition = new(9)
        {
            new TableColumnDefinition(loc.key(a.m.쒗()), TableComparingType.Numeric, 70, true, false)
            {
                // This column starts hidden.
                Width=50,
                Visible=false
            },
            new TableColumnDefinition(loc.key(a.m.쒳()), default, 70, true, false)
            {
                Width=15,
                IsCustomColorAllowed=false
            },
            new TableColumnDefinition(loc.key(a.m.쒴()), default, 70, true, false)
            {
                Width=30,
                IsCustomColorAllowed=false
            },
            new TableColumnDefinition(loc.key(a.m.쒸()), default, 70, true, false)
            {
                Width=100,
                IsCustomColorAllowed=false
            },
            new TableColumnDefinition(loc.key(a.m.쒋()), TableComparingType.Numeric, 70, true, false)
            {
                Width=50
            },
            new TableColumnDefinition(loc.key(a.m.쒆()), default, 70, true, false)
            {
                Width=15
            },
            new TableColumnDefinition(loc.key(a.m.쒱()), default, 70, true, false)
            {
                Width=15
            },
            new TableColumnDefinition(loc.key(a.m.쓩()), default, 70, true, false)
            {
                Width=15
            },
            new TableColumnDefinition(loc.key(a.m.쒅()), default, 70, true, false)
            {
                Width=15
            }
        };
    /// <summary>
    /// Returns the shared static list, so a change to it reaches every row.
    /// </summary>
    public override List<TableColumnDefinition> ColumnsDefinition => s_columnsDefinition;
    public AlertsManagerTableItem() : base() { }
    /// <summary>
    /// Also sets DataObject to the monitor and subscribes to its Updated event. The subscription
    /// keeps this row reachable from the monitor until Dispose removes it.
    /// </summary>
    public AlertsManagerTableItem(IAlertMonitor alertMonitor) : this()
    {
        m_alertMonitor = alertMonitor;
        DataObject = m_alertMonitor;
        m_alertMonitor.Updated += m_alertMonitor_DataUpdated;
    }
    /// <summary>
    /// Any monitor update only asks for this row to refresh, and the event arguments are not read.
    /// </summary>
    private void m_alertMonitor_DataUpdated(object sender, AlertMonitorEventArgs e)
    {
        OnUpdate();
    }
    public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
    {
        string? formattedValue = null;
        object? value;
        switch (columnIndex)
        {
            // Date cells always return the raw value but get text only when the time is not
            // default. The stored time is treated as UTC and shown in the selected time zone.
            case ColumnIndex.CreatedAt:
                value = m_alertMonitor?.CreatedAt;
                if (m_alertMonitor != null)
                {
                    if (m_alertMonitor.CreatedAt != default)
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(m_alertMonitor.CreatedAt));
                }
                break;
            // Status, type and description fall back to the text from a.m.쒻() when there is no
            // monitor or the value is null.
            case ColumnIndex.Status:
                value = m_alertMonitor?.Status.GetDescription();
                formattedValue = value?.ToString() ?? a.m.쒻();
                break;
            case ColumnIndex.Type:
                value = m_alertMonitor?.Type.GetDescription();
                formattedValue = value?.ToString() ?? a.m.쒻();
                break;
            case ColumnIndex.Description:
                value = m_alertMonitor?.Description;
                formattedValue = value?.ToString() ?? a.m.쒻();
                break;
            case ColumnIndex.LastFiredAt:
                value = m_alertMonitor?.LastFiredAt;
                if (m_alertMonitor != null)
                {
                    if (m_alertMonitor.LastFiredAt != default)
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(m_alertMonitor.LastFiredAt));
                }
                break;
            // Indices outside 0 to 4, including Column5 to Column8, yield a null value and null
            // text.
            default:
                value = null;
                break;
        }
        return new(value, formattedValue);
    }
    public override void Dispose()
    {
        // Removing the handler here ends the link from the monitor back to this row.
        if (m_alertMonitor != null)
            m_alertMonitor.Updated -= m_alertMonitor_DataUpdated;
        base.Dispose();
    }
    /// <summary>
    /// These are the column positions GetCellValue switches on. Column5 to Column8 have definitions
    /// but no case in the switch.
    /// </summary>
    internal static class ColumnIndex
    {
        public const int CreatedAt = 0;
        public const int Status = 1;
        public const int Type = 2;
        public const int Description = 3;
        public const int LastFiredAt = 4;
        public const int Column5 = 5;
        public const int Column6 = 6;
        public const int Column7 = 7;
        public const int Column8 = 8;
    }
}
