/*
 * Renders one trading signal as a bar of HTML-backed labels plus two order buttons, all attached
 * to the same IHtmlBindable. The constructor builds every controller and runs Initialize then
 * Populate on each. BindContext then wires each one to a property of the binding context, turning
 * numbers and UTC times into display text through converters. Dispose releases all thirteen
 * controllers and then the base view.
 */
using System;
using StringStore;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace App
{
    internal class BarView : BindableView
    {
        /// <summary>
        /// One label per displayed field; for most of them the StringTable id given to the
        /// constructor is also the source name used for it in BindContext.
        /// </summary>
        private readonly LabelViewController side;
        private readonly LabelViewController symbol;
        private readonly LabelViewController confidence;
        private readonly LabelViewController entry;
        private readonly LabelViewController stopLoss;
        private readonly LabelViewController target;
        private readonly LabelViewController emittedAt;
        private readonly LabelViewController expiresAt;
        private readonly LabelViewController reason;
        private readonly LabelViewController comment;
        private readonly LabelViewController status;

        private readonly ButtonViewController placeLongOption;
        private readonly ButtonViewController placeShortOption;

        /// <summary>
        /// Each controller is constructed, initialized and populated before the next is made;
        /// BindContext and Dispose use every field without null checks, so none may be left
        /// unassigned.
        /// </summary>
        public BarView(IHtmlBindable htmlBindable)
        {
            this.side = new LabelViewController(htmlBindable, StringTable.SideId());
            this.side.Initialize();
            this.side.Populate();

            this.symbol = new LabelViewController(htmlBindable, StringTable.SymbolId());
            this.symbol.Initialize();
            this.symbol.Populate();

            this.confidence = new LabelViewController(htmlBindable, StringTable.ConfidenceId());
            this.confidence.Initialize();
            this.confidence.Populate();

            this.entry = new LabelViewController(htmlBindable, StringTable.EntryId());
            this.entry.Initialize();
            this.entry.Populate();

            this.stopLoss = new LabelViewController(htmlBindable, StringTable.StopLossId());
            this.stopLoss.Initialize();
            this.stopLoss.Populate();

            this.target = new LabelViewController(htmlBindable, StringTable.TargetId());
            this.target.Initialize();
            this.target.Populate();

            this.emittedAt = new LabelViewController(htmlBindable, StringTable.EmittedAtId());
            this.emittedAt.Initialize();
            this.emittedAt.Populate();

            this.expiresAt = new LabelViewController(htmlBindable, StringTable.ExpiresAtId());
            this.expiresAt.Initialize();
            this.expiresAt.Populate();

            this.reason = new LabelViewController(htmlBindable, StringTable.ReasonId());
            this.reason.Initialize();
            this.reason.Populate();

            this.comment = new LabelViewController(htmlBindable, StringTable.CommentId());
            this.comment.Initialize();
            this.comment.Populate();

            this.status = new LabelViewController(htmlBindable, StringTable.StatusId());
            this.status.Initialize();
            this.status.Populate();

            // Buttons get the same three-step setup as the labels but are bound to
            // ButtonTargetProperty rather than DataContextProperty.
            this.placeLongOption = new ButtonViewController(htmlBindable, StringTable.PlaceLongId());
            this.placeLongOption.Initialize();
            this.placeLongOption.Populate();

            this.placeShortOption = new ButtonViewController(htmlBindable, StringTable.PlaceShortId());
            this.placeShortOption.Initialize();
            this.placeShortOption.Populate();
        }

        /// <summary>
        /// Runs the base binding first, then pairs each controller's target property with a source
        /// name and, where the raw value is not text, a converter.
        /// </summary>
        protected override void BindContext()
        {
            base.BindContext();

            // DataContext Binding
            this.Bind(this.side, StringTable.DataContextProperty(), StringTable.SideId()).ApplyValue();
            // Uppercases with the invariant culture, so "aapl" becomes "AAPL" in any locale; the
            // null-conditional keeps a missing symbol as null instead of throwing.
            this.Bind(this.symbol, StringTable.DataContextProperty(), StringTable.SymbolId()).WithConvertor(new ValueConverter<string>(s => s?.ToUpperInvariant())).ApplyValue();
            // A second binding on the symbol label drives its style from the side: only Side.Buy
            // gets the buy style, and every other value falls to the sell style.
            this.Bind(this.symbol, StringTable.StyleProperty(), StringTable.SideProperty()).WithConvertor(new ValueConverter<Side>(s => s != Side.Buy ? StringTable.SellStyle() : StringTable.BuyStyle())).ApplyValue();
            // N2 rounds to two decimals with the current culture's separators, e.g. 0.8765 shows
            // as 0.88 and 1234.5 as 1,234.50 under en-US.
            this.Bind(this.confidence, StringTable.DataContextProperty(), StringTable.ConfidenceId()).WithConvertor(new ValueConverter<double>(c => $"{c:N2}")).ApplyValue();
            // Plain ToString keeps full precision in the current culture, so 101.25 stays 101.25
            // instead of being padded to two places like confidence.
            this.Bind(this.entry, StringTable.DataContextProperty(), StringTable.EntryId()).WithConvertor(new ValueConverter<double>(c => c.ToString())).ApplyValue();
            this.Bind(this.stopLoss, StringTable.DataContextProperty(), StringTable.StopLossId()).WithConvertor(new ValueConverter<double>(c => c.ToString())).ApplyValue();
            this.Bind(this.target, StringTable.DataContextProperty(), StringTable.TargetId()).WithConvertor(new ValueConverter<double>(c => c.ToString())).ApplyValue();
            // The stored time is treated as UTC and shifted to the platform's selected time zone
            // before "G" formatting, which gives short date plus long time in the current culture.
            this.Bind(this.emittedAt, StringTable.DataContextProperty(), StringTable.EmittedAtId()).WithConvertor(new ValueConverter<DateTime>(d => $"{Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(d):G}")).ApplyValue();
            this.Bind(this.expiresAt, StringTable.DataContextProperty(), StringTable.ExpiresAtId()).WithConvertor(new ValueConverter<DateTime>(d => $"{Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(d):G}")).ApplyValue();
            this.Bind(this.reason, StringTable.DataContextProperty(), StringTable.ReasonId()).ApplyValue();
            this.Bind(this.comment, StringTable.DataContextProperty(), StringTable.CommentId()).ApplyValue();
            // The status label takes two bindings: this one writes to StatusTargetProperty the
            // loc._ result for StatusKey, then StatusSeparator, then the converted time; the next
            // feeds its DataContext from a separate source.
            this.Bind(this.status, StringTable.StatusTargetProperty(), StringTable.StatusId()).WithConvertor(new ValueConverter<DateTime>(d => $"{loc._(StringTable.StatusKey(), null, StringTable.StatusContext())}{StringTable.StatusSeparator()}{Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(d):G}")).ApplyValue();
            this.Bind(this.status, StringTable.DataContextProperty(), StringTable.StatusSource()).ApplyValue();

            // Each button receives whatever the matching PlaceLongSource or PlaceShortSource
            // member of the binding context exposes.
            this.Bind(this.placeLongOption, StringTable.ButtonTargetProperty(), StringTable.PlaceLongSource()).ApplyValue();
            this.Bind(this.placeShortOption, StringTable.ButtonTargetProperty(), StringTable.PlaceShortSource()).ApplyValue();
        }

        /// <summary>
        /// All controllers are released before base.Dispose; every field was assigned in the
        /// constructor, so none is null here.
        /// </summary>
        public override void Dispose()
        {
            this.side.Dispose();
            this.symbol.Dispose();
            this.confidence.Dispose();
            this.entry.Dispose();
            this.stopLoss.Dispose();
            this.target.Dispose();
            this.emittedAt.Dispose();
            this.expiresAt.Dispose();
            this.reason.Dispose();
            this.comment.Dispose();
            this.status.Dispose();
            this.placeLongOption.Dispose();
            this.placeShortOption.Dispose();

            base.Dispose();
        }
    }
}
