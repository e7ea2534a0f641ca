/*
 * Supplies the option strategy templates' texts: for each strategy a name, a description, a
 * definition and an image, along with group names and an image folder. Each method returns its own
 * name. Not every strategy has all four entries; some have only a few, and a few entries are named
 * for a family rather than for one strategy.
 */
namespace OptionAnalyticsPanel.Resources
{
    /// <summary>
    /// The strategy templates' texts (their resource is not in the repo): each gives its own name.
    /// </summary>
    internal static class StrategyTexts
    {
        /// <summary>
        /// Each method returns a literal fixed at compile time, the same interned string on every
        /// call, so a call involves no lookup.
        /// </summary>
        internal static string BearCallSpreadDefinition() => nameof(BearCallSpreadDefinition);
        internal static string BearCallSpreadDescription() => nameof(BearCallSpreadDescription);
        /// <summary>
        /// An Image method returns just its name, such as "BearCallSpreadImage", with no folder and
        /// no file extension.
        /// </summary>
        internal static string BearCallSpreadImage() => nameof(BearCallSpreadImage);
        internal static string BearCallSpreadName() => nameof(BearCallSpreadName);
        internal static string BearPutSpreadDefinition() => nameof(BearPutSpreadDefinition);
        internal static string BearPutSpreadDescription() => nameof(BearPutSpreadDescription);
        internal static string BearPutSpreadImage() => nameof(BearPutSpreadImage);
        internal static string BearPutSpreadName() => nameof(BearPutSpreadName);
        /// <summary>
        /// The four group names, Bearish, Bullish, Combination and Neutral, are spread
        /// alphabetically among the strategy entries.
        /// </summary>
        internal static string BearishGroupName() => nameof(BearishGroupName);
        internal static string BullPutSpreadDefinition() => nameof(BullPutSpreadDefinition);
        internal static string BullPutSpreadDescription() => nameof(BullPutSpreadDescription);
        internal static string BullPutSpreadImage() => nameof(BullPutSpreadImage);
        internal static string BullPutSpreadName() => nameof(BullPutSpreadName);
        internal static string BullishGroupName() => nameof(BullishGroupName);
        /// <summary>
        /// ButterflyDescription has no Butterfly name, image or definition of its own here.
        /// ShortCallButterfly and ShortPutButterfly have names, images and definitions but no
        /// description.
        /// </summary>
        internal static string ButterflyDescription() => nameof(ButterflyDescription);
        internal static string CombinationGroupName() => nameof(CombinationGroupName);
        /// <summary>
        /// ImageFolder returns "ImageFolder", a single word with no path separator.
        /// </summary>
        internal static string ImageFolder() => nameof(ImageFolder);
        internal static string IronButterflyDefinition() => nameof(IronButterflyDefinition);
        internal static string IronButterflyDescription() => nameof(IronButterflyDescription);
        internal static string IronButterflyImage() => nameof(IronButterflyImage);
        internal static string IronButterflyName() => nameof(IronButterflyName);
        internal static string LongPutDefinition() => nameof(LongPutDefinition);
        internal static string LongPutDescription() => nameof(LongPutDescription);
        internal static string LongPutImage() => nameof(LongPutImage);
        internal static string LongPutName() => nameof(LongPutName);
        /// <summary>
        /// LongStraddle has only an image and a name here, and so does ShortStraddle. A
        /// StraddleDescription appears further down.
        /// </summary>
        internal static string LongStraddleImage() => nameof(LongStraddleImage);
        internal static string LongStraddleName() => nameof(LongStraddleName);
        /// <summary>
        /// LongStrangle has a description, an image and a name but no definition method.
        /// </summary>
        internal static string LongStrangleDescription() => nameof(LongStrangleDescription);
        internal static string LongStrangleImage() => nameof(LongStrangleImage);
        internal static string LongStrangleName() => nameof(LongStrangleName);
        /// <summary>
        /// LongVolatilityDefinition and ShortVolatilityDefinition are not named for any single
        /// strategy.
        /// </summary>
        internal static string LongVolatilityDefinition() => nameof(LongVolatilityDefinition);
        internal static string NeutralGroupName() => nameof(NeutralGroupName);
        internal static string ProtectiveCallDefinition() => nameof(ProtectiveCallDefinition);
        internal static string ProtectiveCallDescription() => nameof(ProtectiveCallDescription);
        internal static string ProtectiveCallImage() => nameof(ProtectiveCallImage);
        internal static string ProtectiveCallName() => nameof(ProtectiveCallName);
        internal static string ProtectivePutDefinition() => nameof(ProtectivePutDefinition);
        internal static string ProtectivePutDescription() => nameof(ProtectivePutDescription);
        internal static string ProtectivePutImage() => nameof(ProtectivePutImage);
        internal static string ProtectivePutName() => nameof(ProtectivePutName);
        /// <summary>
        /// Reversal and ReverseIronButterfly are separate sets of four, so ReversalName and
        /// ReverseIronButterflyName return different strings.
        /// </summary>
        internal static string ReversalDefinition() => nameof(ReversalDefinition);
        internal static string ReversalDescription() => nameof(ReversalDescription);
        internal static string ReversalImage() => nameof(ReversalImage);
        internal static string ReversalName() => nameof(ReversalName);
        internal static string ReverseIronButterflyDefinition() => nameof(ReverseIronButterflyDefinition);
        internal static string ReverseIronButterflyDescription() => nameof(ReverseIronButterflyDescription);
        internal static string ReverseIronButterflyImage() => nameof(ReverseIronButterflyImage);
        internal static string ReverseIronButterflyName() => nameof(ReverseIronButterflyName);
        internal static string ShortCallButterflyDefinition() => nameof(ShortCallButterflyDefinition);
        internal static string ShortCallButterflyImage() => nameof(ShortCallButterflyImage);
        internal static string ShortCallButterflyName() => nameof(ShortCallButterflyName);
        /// <summary>
        /// ShortCall and ShortPut each have all four entries, separate from the ShortCallButterfly
        /// and ShortPutButterfly sets above them.
        /// </summary>
        internal static string ShortCallDefinition() => nameof(ShortCallDefinition);
        internal static string ShortCallDescription() => nameof(ShortCallDescription);
        internal static string ShortCallImage() => nameof(ShortCallImage);
        internal static string ShortCallName() => nameof(ShortCallName);
        /// <summary>
        /// ShortCollar has all four entries. Like every value here, they are the names themselves
        /// with no spaces.
        /// </summary>
        internal static string ShortCollarDefinition() => nameof(ShortCollarDefinition);
        internal static string ShortCollarDescription() => nameof(ShortCollarDescription);
        internal static string ShortCollarImage() => nameof(ShortCollarImage);
        internal static string ShortCollarName() => nameof(ShortCollarName);
        internal static string ShortPutButterflyDefinition() => nameof(ShortPutButterflyDefinition);
        internal static string ShortPutButterflyImage() => nameof(ShortPutButterflyImage);
        internal static string ShortPutButterflyName() => nameof(ShortPutButterflyName);
        internal static string ShortPutDefinition() => nameof(ShortPutDefinition);
        internal static string ShortPutDescription() => nameof(ShortPutDescription);
        internal static string ShortPutImage() => nameof(ShortPutImage);
        internal static string ShortPutName() => nameof(ShortPutName);
        internal static string ShortStraddleImage() => nameof(ShortStraddleImage);
        internal static string ShortStraddleName() => nameof(ShortStraddleName);
        /// <summary>
        /// ShortStrangle, like LongStrangle, has no definition method.
        /// </summary>
        internal static string ShortStrangleDescription() => nameof(ShortStrangleDescription);
        internal static string ShortStrangleImage() => nameof(ShortStrangleImage);
        internal static string ShortStrangleName() => nameof(ShortStrangleName);
        internal static string ShortVolatilityDefinition() => nameof(ShortVolatilityDefinition);
        internal static string StraddleDescription() => nameof(StraddleDescription);
        /// <summary>
        /// SyntheticLong, the last set, has all four entries. Being methods, these cannot serve as
        /// attribute arguments or case labels.
        /// </summary>
        internal static string SyntheticLongDefinition() => nameof(SyntheticLongDefinition);
        internal static string SyntheticLongDescription() => nameof(SyntheticLongDescription);
        internal static string SyntheticLongImage() => nameof(SyntheticLongImage);
        internal static string SyntheticLongName() => nameof(SyntheticLongName);
    }
}
