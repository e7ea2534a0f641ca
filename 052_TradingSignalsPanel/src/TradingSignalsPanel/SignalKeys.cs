/*
 * String constants name the signal fields and two command entries, and each value is its
 * constant's name with a lowercase first letter.
 */
namespace TradingSignalsPanel {

    internal static class SignalKeys {
        /// <summary>
        /// Each constant is the key text itself, so editing a value changes the key that every user
        /// of that constant refers to.
        /// </summary>
        public const string
        	OpenDetailsScreenCommand = "openDetailsScreenCommand",
        	OpenOrderEntryCommand = "openOrderEntryCommand",
        	Source = "source",
        	Status = "status",
        	Confidence = "confidence",
        	Entry = "entry",
        	Target = "target",
        	Stop = "stop",
        	Published = "published",
        	ExpiresAt = "expiresAt",
        	Duration = "duration",
        	Details = "details",
        	UpdatedAt = "updatedAt",
        	UpdatedComment = "updatedComment";
    }
}
