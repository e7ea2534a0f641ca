using System;

using TradingPlatform.BusinessLayer;

namespace ClusterData;

/// <summary>
/// Defines implementation for storing accumulated value from volume analysis items
/// <para>Определяет реализацию для хранения накопленного значения из элементов объёмного анализа</para>
/// </summary>
class VolumeDeltaMaxValue : IVolumeDeltaValue, IVolumeAnalysisItem
{
    /// <summary>
    /// Running sum of the field's values since the last Reset; despite the class name it is never
    /// compared, only summed, so 3, 5 and 2 give 10.
    /// </summary>
    private double _value;

    private readonly VolumeAnalysisField _field;
    internal VolumeAnalysisField Type => _field;
    public VolumeDeltaMaxValue(VolumeAnalysisField field)
    {
        _field = field;
        // Starts at zero so a new instance and a reset instance behave the same.
        Reset();
    }

    public void Add(VolumeAnalysisItem item)
    {
        // Reads the configured field from each item, so the sum holds only that field even when
        // items carry others.
        var value = item.GetValue(Type);

        _value += value;
    }

    public double GetValue(VolumeAnalysisField field)
    {
        if (field == _field)
        {
            return _value;
        }

        // Asking for any other field is an error rather than a zero, so callers must query the
        // field given to the constructor.
        throw new ArgumentException(g.pe.쒤쒥());
    }

    public void Reset() => _value = 0;

}
