// Stand-in for the trading platform's API: the account lookup control of a plug-in's HTML view: it offers the accounts
// of its list (all the platform's accounts while none is given); the user's pick (an account's id or name) selects one.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class AccountLookupViewController : ViewController
    {
        private Account selectedAccount;
        private IList<Account> accountsList;
        private string label;
        private bool isLookupVisible = true;

        public AccountLookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public IList<Account> AccountsList
        {
            get => this.accountsList;
            set
            {
                this.accountsList = value;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetInnerHtml, string.Join("|", this.OfferedAccounts.Select(a => a.Name)));
            }
        }

        public Account SelectedAccount
        {
            get => this.selectedAccount;
            set
            {
                if (!this.SetValue(ref this.selectedAccount, value))
                    return;
                this.WriteValue();
                this.OnValueChanged();
            }
        }

        /// <summary>Whether the lookup is shown at all (the view hides it when there is nothing to choose).</summary>
        public bool IsLookupVisible
        {
            get => this.isLookupVisible;
            set
            {
                if (this.SetValue(ref this.isLookupVisible, value))
                    this.Visible = value;
            }
        }

        public string Label
        {
            get => this.label;
            set
            {
                if (this.SetValue(ref this.label, value))
                    this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        private IEnumerable<Account> OfferedAccounts => this.accountsList ?? Core.Instance.Accounts;

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selectedAccount?.Name);

        private void OnUserChange(string elementId, object args)
        {
            string text = args?.ToString();
            if (!this.Enabled || string.IsNullOrEmpty(text))
                return;
            var account = this.OfferedAccounts.FirstOrDefault(a => a.Id == text)
                ?? this.OfferedAccounts.FirstOrDefault(a => string.Equals(a.Name, text, StringComparison.OrdinalIgnoreCase));
            if (account != null)
                this.SelectedAccount = account;
            else
                this.WriteValue();
        }
    }
}
