// Stand-in for the trading platform's API: the account lookup control of a plug-in's HTML view: it offers the accounts
// of its list (all the platform's accounts while none is given); the user's pick (an account's id or name) selects one.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class AccountLookupViewController : LookupViewController<Account>
    {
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
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetInnerHtml, string.Join("|", this.Offered.Select(a => a.Name)));
            }
        }

        public Account SelectedAccount
        {
            get => this.Selected;
            set => this.Selected = value;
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

        protected override IEnumerable<Account> Offered => this.accountsList ?? Core.Instance.Accounts;

        protected override bool ClearedByEmptyText => false;

        protected override string IdOf(Account item) => item.Id;

        protected override string NameOf(Account item) => item.Name;
    }
}
