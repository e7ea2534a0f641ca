/*
 * Holds the identity and result summary of one backtest run and converts it to and from an XML
 * element. A new instance gets a fresh GUID string id and the platform's current UTC time.
 * FromXElement overwrites only the fields whose child elements are present, so any missing element
 * keeps the constructor default. State is stored as its integer value and cast back on read.
 * Version is stored as text and parsed back, with an empty value mapping to null.
 */
namespace BacktestOptimizePanel;

using System;
using System.Xml.Serialization;
using TradingPlatform.BusinessLayer;

public sealed class BacktestResultMetadata : TradingPlatform.BusinessLayer.Serialization.IXElementSerialization
{
    /// <summary>
    /// The setter is private, so after construction the id changes only through FromXElement.
    /// </summary>
    internal string Id { get => id; private set => id = value; }
    private string id;

    internal string OptimizationId { get => optimizationId; set => optimizationId = value; }
    private string optimizationId;

    internal DateTime Date { get => date; private set => date = value; }
    private DateTime date;

    internal double TargetFunctionValue { get => targetFunctionValue; set => targetFunctionValue = value; }
    private double targetFunctionValue;

    internal BacktestingState State { get => state; set => state = value; }
    private BacktestingState state;

    internal string? Comment { get => comment; set => comment = value; }
    private string? comment;

    internal Version? Version { get => version; set => version = value; }
    private Version? version;

    public BacktestResultMetadata()
    {
        // Each new run gets a unique id, which BacktestRecord also uses as its folder name and
        // logger name.
        Id = Guid.NewGuid().ToString();
        // BacktestRecord.Logs uses this as the start of its log history window.
        Date = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
    }

    /// <inheritdoc/>
    public System.Xml.Linq.XElement ToXElement()
    {
        var element = new System.Xml.Linq.XElement(StringTable.MetadataElement());
        // The class name is written here, but FromXElement never reads it back.
        element.Add(new System.Xml.Linq.XElement(StringTable.TypeElement(), GetType().Name));
        element.Add(new System.Xml.Linq.XElement(StringTable.IdElement(), Id));
        element.Add(new System.Xml.Linq.XElement(StringTable.OptimizationIdElement(), OptimizationId));
        element.Add(new System.Xml.Linq.XElement(StringTable.DateElement(), Date));
        element.Add(new System.Xml.Linq.XElement(StringTable.TargetFunctionValueElement(), TargetFunctionValue));
        // Only the numeric enum value is saved, and FromXElement casts the integer straight back
        // to BacktestingState.
        element.Add(new System.Xml.Linq.XElement(StringTable.StateElement(), (int)State));
        // A null Comment becomes an empty element, and that reads back as an empty string rather
        // than null.
        element.Add(new System.Xml.Linq.XElement(StringTable.CommentElement(), Comment));
        // A null Version becomes an empty element, which FromXElement turns back into null.
        element.Add(new System.Xml.Linq.XElement(StringTable.VersionElement(), Version));
        return element;
    }

    /// <inheritdoc/>
    public void FromXElement(System.Xml.Linq.XElement element, TradingPlatform.BusinessLayer.Serialization.DeserializationInfo deserializationInfo)
    {
        // Each field is assigned only when its element exists, so a file without some elements
        // still loads and keeps the defaults for them.
        var idElement = element.Element(StringTable.IdElement());
        if (idElement != null) Id = idElement.Value;

        var optimizationIdElement = element.Element(StringTable.OptimizationIdElement());
        if (optimizationIdElement != null) OptimizationId = optimizationIdElement.Value;

        var dateElement = element.Element(StringTable.DateElement());
        if (dateElement != null) Date = dateElement.ToDateTime(true);

        var targetFunctionValueElement = element.Element(StringTable.TargetFunctionValueElement());
        if (targetFunctionValueElement != null) TargetFunctionValue = targetFunctionValueElement.ToDouble();

        var stateElement = element.Element(StringTable.StateElement());
        if (stateElement != null) State = (BacktestingState)stateElement.ToInt();

        var commentElement = element.Element(StringTable.CommentElement());
        if (commentElement != null) Comment = commentElement.Value;

        var versionElement = element.Element(StringTable.VersionElement());
        if (versionElement != null)
        {
            string? v = versionElement.Value;
            // Version parsing needs at least two parts, so "1.2" parses but "5" throws.
            Version = string.IsNullOrEmpty(v) ? null : new Version(v);
        }
    }
}
