/*
 * Keeps the list of known exchange sessions and the ordered subset the user has selected, and
 * reports each change through the Added, Removed, UpdatedState and Moved events. Initialize loads
 * the available list first and then marks saved selections by group and name. Selecting an item
 * converts its session hours from the exchange's time zone into the zone chosen on the
 * TerminalTimeZoneTracker and sets an Open or Closed status from the tracker's current time.
 * UpdateStatuses and RecalculateSelected act on every checked item, so both depend on IsChecked
 * being kept in step with SelectedExchanges.
 */
using System;
using ExchangeTimesPanel;
using System.Collections.Generic;
using System.Linq;
namespace ExchangeTimesCore;

// ViewModel for managing exchange times

internal sealed class ExchangeTimesViewModel
{
    private readonly  TerminalTimeZoneTracker timeProvider;
    
    // Events
    internal event Action<ExchangeTime> Added;
    internal event Action<ExchangeTime> Removed;
    internal event Action<ExchangeTime> UpdatedState;
    internal event Action<ExchangeTime, int> Moved;

    // Properties
    private List<ExchangeTime> availableExchanges;
    public List<ExchangeTime> AvailableExchanges
    {
        get => availableExchanges;
        private set => availableExchanges = value;
    }

    private List<ExchangeTime> selectedExchanges;
    public List<ExchangeTime> SelectedExchanges
    {
        get => selectedExchanges;
        set => selectedExchanges = value;
    }

    // Constructor

    public ExchangeTimesViewModel(TerminalTimeZoneTracker provider)
    {
        timeProvider = provider;
        AvailableExchanges = new List<ExchangeTime>();
        SelectedExchanges = new List<ExchangeTime>();
    }

    // Methods
    public void Initialize(IList<ExchangeTimeInfo> selected, IList<ExchangeTimeInfo> available)
    {
        // Only the selection is reset here; available items are appended, and any whose Info
        // already matches an existing one is skipped by AddAvailable.
        SelectedExchanges.Clear();

        foreach (var info in available)
        {
            AddAvailable(info, ExchangeTimeCreationType.Saved);
        }

        // binding selected 
        foreach (var selectedInfo in selected)
        {
            // Selections with no matching available entry are dropped without notice.
            var item = Find(selectedInfo.Group, selectedInfo.Name);
            if (item == null)
            {
                continue;
            }

            item.IsChecked = true;
            SelectedExchanges.Add(item);
            Recalculate(item);
            Added?.Invoke(item);
        }
    }

    internal bool AddAvailable(ExchangeTimeInfo info, ExchangeTimeCreationType creationType)
    {
        var item = new ExchangeTime
        {
            Info = info,
            CreationType = creationType
        };

        // Duplicates are judged by Info.Equals, so the same info offered twice keeps the first
        // item and its creation type, and the call returns false.
        if (AvailableExchanges.Any(existing => existing.Info.Equals(item.Info)))
        {
            return false;
        }

        AvailableExchanges.Add(item);
        return true;
    }

    internal void Move(int index, string group, string name)
    {
        var item = Find(group, name);
        if (item == null)
        {
            return;
        }

        // The index is applied after removal, so for [A, B, C] a Move(2, "g", "A") gives [B, C,
        // A]. An index beyond the shortened list makes List.Insert throw.
        SelectedExchanges.Remove(item);
        SelectedExchanges.Insert(index, item);

        Moved?.Invoke(item, index);
    }

    internal void UpdateStatuses()
    {
        // Only status is refreshed here, and UpdatedState fires just for items whose status
        // changed, unlike RecalculateSelected, which recomputes the times and fires for every
        // checked item.
        foreach (var item in AvailableExchanges.Where(exchange => exchange.IsChecked))
        {
            var previousStatus = item.Status;
            item.Status = IsClosed(item.ConvertedBeginTime, item.ConvertedEndTime) ? ExchangeTimeStatus.Closed : ExchangeTimeStatus.Open;
            
            if (previousStatus != item.Status)
            {
                UpdatedState?.Invoke(item);
            }
        }
    }

    internal void RecalculateSelected()
    {
        foreach (var item in AvailableExchanges.Where(exchange => exchange.IsChecked))
        {
            Recalculate(item);
            UpdatedState?.Invoke(item);
        }
    }

    internal void Select(string group, string name)
    {
        var item = Find(group, name);
        if (item != null)
        {
            // Already selected items are left alone, so no second Added event is raised for them.
            if (SelectedExchanges.Contains(item))
            {
                return;
            }

            SelectedExchanges.Add(item);
            item.IsChecked = true;

            Recalculate(item);
            Added?.Invoke(item);
        }
    }

    internal void Unselect(string group, string name)
    {
        var item = Find(group, name);
        if (item != null)
        {
            Unselect(item);
        }
    }

    internal void SelectGroup(string group)
    {
        foreach (var item in AvailableExchanges.Where(exchange => exchange.Info.Group == group))
        {
            if (SelectedExchanges.Contains(item))
            {
                continue;
            }

            item.IsChecked = true;
            SelectedExchanges.Add(item);
            
            Recalculate(item);
            Added?.Invoke(item);
        }
    }

    internal void UnselectGroup(string group)
    {
        // Every available item in the group is unchecked, and Removed is raised for each one,
        // whether or not it was selected.
        foreach (var item in AvailableExchanges.Where(exchange => exchange.Info.Group == group))
        {
            SelectedExchanges.Remove(item);
            item.IsChecked = false;

            Removed?.Invoke(item);
        }
    }

    internal void UnselectAll()
    {
        // Removed is raised once for every available item, selected or not.
        foreach (var item in AvailableExchanges)
        {
            Unselect(item);
        }
    }

    private void Recalculate(ExchangeTime item)
    {
        // Converted times and working time are stored together, so the status that follows uses
        // the converted hours against the tracker's current time.
        ConvertSession(item.Info.BeginTime, item.Info.EndTime, item.Info.TimeZone.TimeZoneInfo, out var beginTime, out var endTime, out var workingTime);

        item.ConvertedBeginTime = beginTime;
        item.ConvertedEndTime = endTime;
        item.WorkingTime = workingTime;
        item.Status = IsClosed(beginTime, endTime) ? ExchangeTimeStatus.Closed : ExchangeTimeStatus.Open;
    }

    private void Unselect(ExchangeTime item)
    {
        SelectedExchanges.Remove(item);
        item.IsChecked = false;

        Removed?.Invoke(item);
    }

    private bool IsClosed(System.TimeSpan begin, System.TimeSpan end)
    {
        var now = timeProvider.GetCurrentTime();

        // A begin at or after the end means the session wraps past midnight. It is closed only in
        // the gap between them, so 22:00 to 05:00 is open at 03:00, and an equal begin and end
        // (24 hours) is closed only at that instant.
        if (begin >= end)
        {
            return now.TimeOfDay <= begin && now.TimeOfDay >= end;
        }

        return now.TimeOfDay <= begin || now.TimeOfDay >= end;
    }

    private ExchangeTime Find(string group, string name)
    {
        return AvailableExchanges.FirstOrDefault(exchange => exchange.Info.Name == name && exchange.Info.Group == group);
    }

    private void GetSessionDates(System.TimeSpan begin, System.TimeSpan end, out System.DateTime beginDate, out System.DateTime endDate)
    {
        var today = timeProvider.GetCurrentTime();
        var tomorrow = today.AddDays(1);
        
        beginDate = new DateTime(today.Year, today.Month, today.Day, begin.Hours, begin.Minutes, begin.Seconds);
        // An end at or before the begin is placed on the next day, so 22:00 to 05:00 gives a 7
        // hour session and equal times give 24 hours. Only hours, minutes and seconds of each
        // TimeSpan are used.
        endDate = end.Ticks > begin.Ticks ? new DateTime(today.Year, today.Month, today.Day, end.Hours, end.Minutes, end.Seconds) : new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, end.Hours, end.Minutes, end.Seconds);
    }

    private void ConvertSession(
        System.TimeSpan begin,
        System.TimeSpan end,
        System.TimeZoneInfo sourceTimeZone,
        out System.TimeSpan convertedBegin,
        out System.TimeSpan convertedEnd,
        out System.TimeSpan workingTime)
    {
        GetSessionDates(begin, end, out var beginDate, out var endDate);

        var targetTimeZone = timeProvider.GetSelectedTimeZone().TimeZoneInfo;
        // Only the time of day is kept, so a session moved across midnight by the zone change
        // loses its date. For example, 09:00 to 17:30 in a zone one hour behind the target becomes
        // 10:00 to 18:30.
        convertedBegin = System.TimeZoneInfo.ConvertTime(beginDate, sourceTimeZone, targetTimeZone).TimeOfDay;
        convertedEnd = System.TimeZoneInfo.ConvertTime(endDate, sourceTimeZone, targetTimeZone).TimeOfDay;
        // Working time is taken from the unconverted source dates, so it does not change with the
        // selected time zone.
        workingTime = endDate.Subtract(beginDate);
    }
}
