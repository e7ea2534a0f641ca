using System;

using TradingPlatform.BusinessLayer;

namespace ClusterData;

/// <summary>
/// Defines implementation for storing a pair of accumulated values from volume analysis items
/// <para>Определяет реализацию для хранения пары накопленных значений из элементов объёмного анализа</para>
/// </summary>
class VolumeDeltaPairMaxValue : IVolumeDeltaValue, IVolumeAnalysisItem
{
    private readonly VolumeDeltaMaxValue _first;
    private readonly VolumeDeltaMaxValue _second;

    /// <summary>
    /// Keeps two independent sums; if both fields are equal, GetValue always answers from the
    /// first.
    /// </summary>
    public VolumeDeltaPairMaxValue(VolumeAnalysisField field_1, VolumeAnalysisField field_2)
    {
        _first = new VolumeDeltaMaxValue(field_1);
        _second = new VolumeDeltaMaxValue(field_2);
    }
    /// <summary>
    /// Every item feeds both sums, so each holds the total of its own field over the same items.
    /// </summary>
    public void Add(VolumeAnalysisItem item)
    {
        _first.Add(item);

        _second.Add(item);
    }

    public double GetValue(VolumeAnalysisField field)
    {
        if (_first.Type == field)
        {
            return _first.GetValue(field);
        }

        if (_second.Type == field)
        {
            return _second.GetValue(field);
        }

        // Throws when the field matches neither sum.
        throw new ArgumentException(g.pe.쒤쒥());
    }

    public void Reset() 
    {
        _first.Reset();

        _second.Reset();
    }
}
