/*
 * Shows a bracket (stop loss or take profit) as a clickable button, and opens a popup plugin when
 * it is clicked. Changes to symbol, account or Show recompute visibility from the connection
 * match, price measurement and the behavior's permission check. Changes to the bracket, and
 * Localize, rebuild the text and its colour class. The injected behavior supplies the short name,
 * the permission check, and one of the parameters handed to the popup.
 */
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Single
{
    public class BracketButtonViewController : ButtonViewController, IBracketViewController
    {
        private const string RED_TEXT_CLASS = "redtxt";
        private const string GREEN_TEXT_CLASS = "greentxt";

        private Symbol _selectedSymbol;
        private Account _selectedAccount;
        private SlTpHolder _bracket;
        private bool _show;
        /// <summary>
        /// Strategy object that decides whether this bracket kind is allowed and supplies its short
        /// name; it is also passed on to the popup.
        /// </summary>
        private readonly IBracketBehavior _behavior;

        [Bindable("symbol")]
        public Symbol Symbol
        {
            get => _selectedSymbol;
            set
            {
                if (!SetValue(ref _selectedSymbol, value))
                    return;

                UpdateView();
            }
        }

        [Bindable("account")]
        public Account Account
        {
            get => _selectedAccount; set
            {
                if (!SetValue(ref _selectedAccount, value))
                    return;

                UpdateView();
            }
        }
        [Bindable("bracket")]
        public SlTpHolder Bracket
        {
            get => _bracket;
            set
            {
                if (!SetValue(ref _bracket, value))
                    return;

                UpdateText();
            }
        }

        /// <summary>
        /// Shows only the bracket's value (the embedded panel's slim mode).
        /// </summary>
        [Bindable("isSlimModeEnabled")]
        public bool SlimModeEnabled { get; set; }

        [Bindable("show")]
        public bool Show
        {
            get => _show;
            set
            {
                // Visible is recomputed even when Show is unchanged, combined with the symbol,
                // account and permission check.
                SetValue(ref _show, value);
                UpdateView();
            }
        }

        public BracketButtonViewController(IBracketBehavior behavior, IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
            _behavior = behavior;
        }

        /// <summary>
        /// Visibility is shown only when Show is set, symbol and account exist on the same
        /// connection, a price measurement exists, and the behavior allows the bracket.
        /// </summary>
        private void UpdateView()
        {
            var showButtons = true;
            try
            {
                // A symbol and an account from different connections cannot be paired, so the
                // button is hidden rather than queried further.
                if (Symbol == null ||
                    Account == null ||
                    Symbol.ConnectionId != Account.ConnectionId)
                {
                    showButtons = false;
                    return;
                }

                // A null measurement means there is no way to express the bracket distance for
                // this symbol and account, so the button is hidden.
                var feature = BracketViewController.BracketViewController.GetPriceMeasurement(Symbol, Account, null, false, false);
                if (feature == null)
                {
                    showButtons = false;
                    return;
                }

                showButtons = _behavior.IsAllowed(Symbol, Account, null);
            }
            catch
            {

            }
            finally
            {
                // The finally block runs after both early returns and after a caught exception, so
                // Visible is assigned on every path; for example, Show true with a null Symbol
                // gives Visible false.
                Visible = Show && showButtons;
            }
        }

        public void OnTimerTick()
        {

        }

        public void Localize()
        {
            UpdateText();
        }

        /// <summary>
        /// Explicit interface members forward to the base class members, so callers holding
        /// IBracketViewController drive the same state.
        /// </summary>
        bool IBracketViewController.Visible { get => Visible; set => Visible = value; }

        void IBracketViewController.Initialize()
        {
            Initialize();
        }

        void IBracketViewController.Populate()
        {
            Populate();
        }

        protected override void SubscribeEvents()
        {
            // Click is attached here and detached in UnsubscribeEvents, keeping one handler per
            // subscribe cycle.
            base.SubscribeEvents();
            Click += OnSlTpButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Click -= OnSlTpButton_Click;
        }

        private void OnSlTpButton_Click(object sender, EventArgs e)
        {
            // A disabled button ignores clicks, so no popup opens.
            if (!Enabled)
                return;

            // The anchor point is the horizontal centre of the button's bottom edge, computed with
            // integer division; for example, Left 10, Right 111 and Bottom 40 give (60, 40).
            var parameters = new PluginParameters()
            {
                { Properties.Resources.Point, new System.Drawing.Point((Bounds.Left + Bounds.Right) / 2, Bounds.Bottom)},
                { Properties.Resources.Behavior, _behavior},
                { Properties.Resources.BracketButton, this}
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = Properties.Resources.TaskManagerPopupName,
                Parameters = parameters,
            });
        }

        private void UpdateText()
        {
            var text = _behavior.ShortName;
            // With no bracket the button shows the localized "add" label, and both colour classes
            // are dropped so no stale red or green remains.
            if (Bracket == null)
            {
                Text = loc._(Properties.Resources.AddName + text, realTime: Properties.Resources.RealTimeLocalizationFlag);
                RemoveClass(RED_TEXT_CLASS);
                RemoveClass(GREEN_TEXT_CLASS);
                return;
            }

            var bracketFormated = Bracket.Format(Symbol);
            // Slim mode shows only the formatted value; otherwise the localized name, with the
            // trailing label prefixed for trailing brackets, comes before the separator and the
            // value.
            if (SlimModeEnabled)
                Text = bracketFormated;
            else
                Text = $"{loc._(Bracket.IsTrailing ? Properties.Resources.TextLabel + text : text, realTime: Properties.Resources.RealTimeLocalizationFlag)}{Properties.Resources.QuestionMark}{bracketFormated}";
            // Stop loss is shown in red, and every other close type in green.
            AddClass(Bracket.Type == CloseOrderType.StopLoss ? RED_TEXT_CLASS : GREEN_TEXT_CLASS);
        }
    }
}
