/*
 * Drives the arbitrage-symbol settings panel: a table of ArbitrageSettings rows, an add button, a
 * warning block with its own add button, and two maximum trading quantity inputs. Each row change
 * goes to a handler that first clears the setting item's AddedSymbol, ModifiedSymbol and
 * RemovedSymbol. Most of these handlers then rebuild the item's Value from the rows whose IsValid
 * state is Done, mark which symbol changed, reindex the rows and raise OnValueChanged. The first
 * valid row sets the labels, step and decimal places of both quantity inputs. ToggleWarningVisible
 * works out from the row list which blocks show after each add, edit or removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Plugins.SymboSetting
{
    internal class ArbitarageContainerViewController : SettingItemViewController
    {
        private const string headerLabelElementID = "headerLabel"; // 主標籤區常數
        private const string tableHeaderElementID = "tableHeader"; // 表頭區常數
        private const string arbitragerItemElementID = "arbitragerItems"; // 表格內容區常數
        private const string warningLabelElementID = "warningLabel"; // 表格空時顯示警語區常數
        private const string separatorElementID = "separator"; // 分割塊常數
        private readonly ButtonViewController addButton; // 按鈕
        private readonly WarningViewController warningLabel; // 警語
        private readonly NumericViewController baseMaxTradingQuantity; // 最大交易量
        private readonly NumericViewController quotingMaxTradingQuantity; // 最大交易量
        /// <summary>
        /// Symbol of the first row whose validation is Done, or null when no row is valid; the
        /// value-changed handler compares against it and updateFirstArbitrageSymbol refreshes it.
        /// </summary>
        private ArbitrageSymbol firstArbitrageSymbol; // 第一個套利物件
        /// <summary>
        /// Holds every row in display order, valid or not; only the valid ones reach the setting
        /// item's Value, but all of them get an index.
        /// </summary>
        private readonly List<ArbitrageSettings> arbitrageSettingList; // 表格內容區容器
        private readonly SettingItemArbitageSymbols arbitrageSettingItem; // 套利組合的設定項目

        public ArbitarageContainerViewController(IHtmlBindable bindedObject, SettingItem settingItem, string parentId = null)
            : base(bindedObject, settingItem, Consts.DefaultParentElementId, parentId)
        {
            this.addButton = new ButtonViewController(bindedObject, this.ElementId);
            this.warningLabel = new WarningViewController(bindedObject, this.ElementId + warningLabelElementID);
            this.baseMaxTradingQuantity = new NumericViewController(bindedObject, SettingTexts.BaseTradingQuanity);
            this.quotingMaxTradingQuantity = new NumericViewController(bindedObject, SettingTexts.QuotingTradingQuanity);
            this.arbitrageSettingList = new List<ArbitrageSettings>();
            // The rest of the class dereferences this field, so the setting item passed in is
            // expected to be a SettingItemArbitageSymbols.
            this.arbitrageSettingItem = this.SettingItem as SettingItemArbitageSymbols;
        }

        /// <summary>
        /// Builds a row inside the items container, sets it up, then wires its three events to this
        /// controller; because Initialize and Populate run before the handlers are attached,
        /// nothing the row does during its own setup reaches them. The row is appended last, so the
        /// list holds only rows that are set up.
        /// </summary>
        private ArbitrageSettings addArbitrageSetting(ArbitrageSymbol arbitrageSymbol)
        {
            ArbitrageSettings arbitrageSetting = new ArbitrageSettings(this.BindedObject, arbitrageSymbol, this.ElementId + arbitragerItemElementID);
            arbitrageSetting.Initialize();
            arbitrageSetting.Populate();
            arbitrageSetting.ValueChangedEvent += ArbitrageSetting_ValueChanged;
            arbitrageSetting.SymbolChangedEvent += ArbitrageSetting_SymbolChangedEvent;
            arbitrageSetting.RemoveEvent += ArbitrageSetting_RemoveEvent;
            this.arbitrageSettingList.Add(arbitrageSetting);

            return arbitrageSetting;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            // Both quantity input templates are inserted at the end of the warning block's
            // container before the numeric controllers are initialized, so their markup exists
            // when those controllers bind to it.
            this.BindedObject.InsertTemplate(Consts.UmpTemplateHtmlId, Consts.BaseConfigValueHtmlPath, this.ElementId + warningLabelElementID, HtmlInsertPosition.BeforeEnd);
            this.BindedObject.InsertTemplate(Consts.UmpTemplateHtmlId, Consts.QuotingConfigValueHtmlPath, this.ElementId + warningLabelElementID, HtmlInsertPosition.BeforeEnd);
            this.addButton?.Initialize();
            this.warningLabel?.Initialize();
            this.baseMaxTradingQuantity?.Initialize();
            this.quotingMaxTradingQuantity?.Initialize();
            // Zero is the lowest maximum quantity either input accepts.
            this.baseMaxTradingQuantity.Minimum = this.quotingMaxTradingQuantity.Minimum = 0;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.addButton?.Populate();
            this.warningLabel?.Populate();
            this.baseMaxTradingQuantity?.Populate();
            this.quotingMaxTradingQuantity?.Populate();

            // Each stored symbol goes through AddArbitrageSymbol, so loading builds a row for it,
            // rebuilds Value and, for each symbol with a non-null Symbol, raises OnValueChanged
            // once.
            foreach (ArbitrageSymbol arbitrageSymbol in (this.SettingItem as SettingItemArbitageSymbols).Value as List<ArbitrageSymbol>)
            {
                this.AddArbitrageSymbol(arbitrageSymbol);
            }

            this.baseMaxTradingQuantity.Value = this.arbitrageSettingItem.BaseMaxTradingQuantity;
            this.quotingMaxTradingQuantity.Value = this.arbitrageSettingItem.QuotingMaxTradingQuantity;

            this.ToggleWarningVisible();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // The main add button and the warning block's add button share one handler, so both
            // append a new row.
            this.addButton.Click += new EventHandler(this.addButton_Click);
            this.warningLabel.AddBtnClickedHandler += this.addButton_Click;
            this.baseMaxTradingQuantity.ValueChanged += this.BaseMaxTradingQuantity_ValueChanged;
            this.quotingMaxTradingQuantity.ValueChanged += this.QuotingMaxTradingQuantity_ValueChanged;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            // A freshly created delegate still removes the earlier subscription because delegates
            // compare equal by target and method.
            this.addButton.Click -= new EventHandler(this.addButton_Click);
            this.warningLabel.AddBtnClickedHandler -= this.addButton_Click;
            this.baseMaxTradingQuantity.ValueChanged -= this.BaseMaxTradingQuantity_ValueChanged;
            this.quotingMaxTradingQuantity.ValueChanged -= this.QuotingMaxTradingQuantity_ValueChanged;
        }

        public override void Localize()
        {
            base.Localize();

            this.BindedObject.UpdateHtml(this.ElementId + headerLabelElementID, HtmlAction.SetInnerHtml, loc._(SettingTexts.SettingArbitrageInfo));
            if (this.addButton != null)
            {
                this.addButton.Text = loc._(SettingTexts.Add).ToUpper();
            }

            if (this.warningLabel != null)
            {
                this.warningLabel.LabelText = loc._(SettingTexts.SetValidSymbol);
                this.warningLabel.ButtonText = loc._(SettingTexts.AddSymbol);
            }
        }

        /// <summary>
        /// Child controllers are disposed before the base controller.
        /// </summary>
        public override void Dispose()
        {
            this.addButton?.Dispose();
            this.warningLabel?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// With no rows, only the warning block shows and the table, separator and both quantity
        /// inputs are hidden. Otherwise the warning hides and the table shows; the separator shows
        /// while fewer than two rows are valid, and the quantity inputs show once at least one row
        /// is valid. For example, three rows with one valid show both separator and inputs, and
        /// three rows with two valid hide the separator but show the inputs.
        /// </summary>
        private void ToggleWarningVisible()
        {
            // Computed before the branch but only read when the list is not empty.
            int validSymbolCount = this.arbitrageSettingList.Where(arbitrageSetting => arbitrageSetting.IsValid().State == ValidateState.Done).Count();

            if (this.arbitrageSettingList.Count == 0)
            {
                this.warningLabel.Visible = true;
                this.BindedObject.UpdateHtml(this.ElementId + tableHeaderElementID, HtmlAction.SetVisible, false);
                this.BindedObject.UpdateHtml(this.ElementId + arbitragerItemElementID, HtmlAction.SetVisible, false);
                this.BindedObject.UpdateHtml(this.ElementId + separatorElementID, HtmlAction.SetVisible, false);
                this.BindedObject.UpdateHtml(this.ElementId + arbitragerItemElementID, HtmlAction.SetVisible, false);
                this.BindedObject.UpdateHtml(Consts.BaseConfigValueHtmlPath, HtmlAction.SetVisible, false);
                this.BindedObject.UpdateHtml(Consts.QuotingConfigValueHtmlPath, HtmlAction.SetVisible, false);
            }
            else
            {
                this.warningLabel.Visible = false;
                this.BindedObject.UpdateHtml(this.ElementId + tableHeaderElementID, HtmlAction.SetVisible, true);
                this.BindedObject.UpdateHtml(this.ElementId + arbitragerItemElementID, HtmlAction.SetVisible, true);
                if (validSymbolCount < 2)
                {
                    this.BindedObject.UpdateHtml(this.ElementId + separatorElementID, HtmlAction.SetVisible, true);
                }
                else
                {
                    this.BindedObject.UpdateHtml(this.ElementId + separatorElementID, HtmlAction.SetVisible, false);
                }

                if (validSymbolCount > 0)
                {
                    this.BindedObject.UpdateHtml(this.ElementId + arbitragerItemElementID, HtmlAction.SetVisible, true);
                    this.BindedObject.UpdateHtml(Consts.BaseConfigValueHtmlPath, HtmlAction.SetVisible, true);
                    this.BindedObject.UpdateHtml(Consts.QuotingConfigValueHtmlPath, HtmlAction.SetVisible, true);
                }
                else
                {
                    this.BindedObject.UpdateHtml(Consts.BaseConfigValueHtmlPath, HtmlAction.SetVisible, false);
                    this.BindedObject.UpdateHtml(Consts.QuotingConfigValueHtmlPath, HtmlAction.SetVisible, false);
                }
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            this.AddArbitrageSymbol(new ArbitrageSymbol());
        }

        // arbitrageSetting內容區物件刪除時觸發
        private void ArbitrageSetting_RemoveEvent(ArbitrageSettings arbitrageSetting)
        {
            // The three markers describe only the latest change, so each handler resets them
            // before setting at most one.
            this.arbitrageSettingItem.RemovedSymbol = null;
            this.arbitrageSettingItem.ModifiedSymbol = null;
            this.arbitrageSettingItem.AddedSymbol = null;

            // The query is deferred: it runs here against the list that still holds the removed
            // row, and runs again at the Value rebuild below, after removal, so that rebuild
            // leaves the row out.
            IEnumerable<ArbitrageSettings> validArbitrageSetting = this.arbitrageSettingList.Where(newSetting => newSetting.IsValid().State == ValidateState.Done);
            // Captured before removal so the check below can tell whether the removed row was the
            // first valid one.
            ArbitrageSettings firstSetting = validArbitrageSetting.Count() > 0 ? validArbitrageSetting.FirstOrDefault() : null;

            // remove this item from the list
            bool isRemoved = this.arbitrageSettingList.Remove(arbitrageSetting);
            // The row is unhooked before disposal so no further events from it reach this
            // controller.
            arbitrageSetting.ValueChangedEvent -= ArbitrageSetting_ValueChanged;
            arbitrageSetting.SymbolChangedEvent -= ArbitrageSetting_SymbolChangedEvent;
            arbitrageSetting.RemoveEvent -= ArbitrageSetting_RemoveEvent;
            arbitrageSetting.Dispose();

            // 如果第一套利物件，則判斷要改變到下一物件值
            if (arbitrageSetting == firstSetting)
            {
                // Runs after removal, so the next valid row, if any, becomes the source of the
                // quantity labels and steps.
                this.updateFirstArbitrageSymbol();
            }

            this.arbitrageSettingItem.Value = validArbitrageSetting.Select(arbitrageSetting => arbitrageSetting.ArbitrageSymbol).ToList();

            if (isRemoved)
            {
                // Only a row that was actually in the list is reported as removed.
                this.arbitrageSettingItem.RemovedSymbol = arbitrageSetting.ArbitrageSymbol;
            }

            this.RelabelArbitrageIndex();

            // The change is raised only when the removed row was present and valid, since an
            // invalid row never contributed to Value.
            if (arbitrageSetting.IsValid().State == ValidateState.Done && isRemoved)
            {
                this.OnValueChanged(null);
            }

            this.ToggleWarningVisible();
        }


        private void ArbitrageSetting_ValueChanged(ArbitrageSettings arbitrageSetting)
        {
            this.arbitrageSettingItem.RemovedSymbol = null;
            this.arbitrageSettingItem.ModifiedSymbol = null;
            this.arbitrageSettingItem.AddedSymbol = null;

            // Deferred query; every Count() call below runs validation over all rows again.
            IEnumerable<ArbitrageSettings> validArbitrageSetting = this.arbitrageSettingList.Where(newSetting => newSetting.IsValid().State == ValidateState.Done);

            // 如果第一套利物件，則判斷要改變到下一物件值
            if ((validArbitrageSetting.Count() > 0 ? validArbitrageSetting.FirstOrDefault() : null) == arbitrageSetting || arbitrageSetting.ArbitrageSymbol == this.firstArbitrageSymbol)
            {
                this.updateFirstArbitrageSymbol();
            }

            // Number of symbols stored before this edit; a missing or non-list Value counts as
            // zero.
            List<ArbitrageSymbol> prevValueList = this.arbitrageSettingItem.Value as List<ArbitrageSymbol>;
            int count = prevValueList != null ? prevValueList.Count : 0;
            this.arbitrageSettingItem.Value = validArbitrageSetting.Select(arbitrageSetting => arbitrageSetting.ArbitrageSymbol).ToList();
            // A rise in the count of valid rows means this edit made a row valid (for example 2
            // stored, now 3), so it is reported as an addition, a fall as a removal, otherwise as a modification.
            if (count < validArbitrageSetting.Count())
            {
                this.arbitrageSettingItem.AddedSymbol = arbitrageSetting.ArbitrageSymbol;
            }
            else if (count > validArbitrageSetting.Count())
            {
                this.arbitrageSettingItem.RemovedSymbol = arbitrageSetting.ArbitrageSymbol;
            }
            else
            {
                this.arbitrageSettingItem.ModifiedSymbol = arbitrageSetting.ArbitrageSymbol;
            }

            this.RelabelArbitrageIndex();

            // Unlike the remove and symbol-change handlers, this one raises OnValueChanged every
            // time.
            this.OnValueChanged(null);
            this.ToggleWarningVisible();
        }

        /// <summary>
        /// A symbol change is reported as a modification of the row's symbol; Value and the first
        /// symbol are left as they are, and the change is raised only when the row validates.
        /// </summary>
        private void ArbitrageSetting_SymbolChangedEvent(ArbitrageSettings arbitrageSetting)
        {
            this.arbitrageSettingItem.RemovedSymbol = null;
            this.arbitrageSettingItem.ModifiedSymbol = arbitrageSetting.ArbitrageSymbol;
            this.arbitrageSettingItem.AddedSymbol = null;
            if (arbitrageSetting.IsValid().State == ValidateState.Done)
            {
                this.OnValueChanged(null);
            }
        }

        private void QuotingMaxTradingQuantity_ValueChanged(ViewController sender)
        {
            // The setting item is updated and the change raised only when the input differs from
            // the stored quantity, so a write of the same value, as OnPopulate makes, raises
            // nothing.
            if (this.arbitrageSettingItem.QuotingMaxTradingQuantity != this.quotingMaxTradingQuantity.Value)
            {
                this.arbitrageSettingItem.QuotingMaxTradingQuantity = this.quotingMaxTradingQuantity.Value;
                this.OnValueChanged(this);
            }
        }

        private void BaseMaxTradingQuantity_ValueChanged(ViewController sender)
        {
            // Same guard as the quoting quantity: the stored value is written and the change
            // raised only on a real difference.
            if (this.arbitrageSettingItem.BaseMaxTradingQuantity != this.baseMaxTradingQuantity.Value)
            {
                this.arbitrageSettingItem.BaseMaxTradingQuantity = this.baseMaxTradingQuantity.Value;
                this.OnValueChanged(this);
            }
        }

        /// <summary>
        /// Used both when loading and by the add buttons. It clears the markers, creates the row
        /// and refreshes visibility, then rebuilds Value from the valid rows and reassigns indexes.
        /// The first symbol is computed only while none is cached, so adding rows never replaces an
        /// existing first symbol.
        /// </summary>
        private void AddArbitrageSymbol(ArbitrageSymbol arbitrageSymbol)
        {
            this.arbitrageSettingItem.RemovedSymbol = null;
            this.arbitrageSettingItem.ModifiedSymbol = null;
            this.arbitrageSettingItem.AddedSymbol = null;
            
            this.addArbitrageSetting(arbitrageSymbol);
            this.ToggleWarningVisible();

            IEnumerable<ArbitrageSettings> settings = this.arbitrageSettingList.Where(x => x.IsValid().State == ValidateState.Done);
            if (this.firstArbitrageSymbol == null)
            {
                this.updateFirstArbitrageSymbol();
            }

            this.arbitrageSettingItem.Value = settings.Select(x => x.ArbitrageSymbol).ToList();
            this.RelabelArbitrageIndex();

            // Only a symbol whose Symbol is set is reported as added and raises a change;
            // otherwise the row is added without notification.
            if (arbitrageSymbol.Symbol != null)
            {
                this.arbitrageSettingItem.AddedSymbol = arbitrageSymbol;
                this.OnValueChanged(null);
            }
        }

        // 更新第一套利物件和基準物件
        private void updateFirstArbitrageSymbol()
        {
            // Takes the first row in list order whose validation is Done. When none is valid the
            // cached field becomes null, while the setting item's FirstArbitrageSymbol and the
            // input labels, steps and decimals keep their previous values.
            IEnumerable<ArbitrageSettings> settings = this.arbitrageSettingList.Where(x => x.IsValid().State == ValidateState.Done);
            ArbitrageSettings firstSetting = settings.Count() > 0 ? settings.FirstOrDefault() : null;
            this.firstArbitrageSymbol = firstSetting != null ? firstSetting.ArbitrageSymbol : null;

            if (this.firstArbitrageSymbol != null)
            {
                this.arbitrageSettingItem.FirstArbitrageSymbol = this.firstArbitrageSymbol;
            
                // Labels join the fixed texts with the first symbol's product name and quoting
                // currency name.
                this.baseMaxTradingQuantity.Label = SettingTexts.BaseMaxTradingQuanity + this.firstArbitrageSymbol.Symbol.Product.Name + SettingTexts.UnitQuantity;
                this.quotingMaxTradingQuantity.Label = SettingTexts.QuotingMaxTradingQuanity + this.firstArbitrageSymbol.Symbol.QuotingCurrency.Name + SettingTexts.UnitQuantity;
            
                // Each input steps by the minimum change of its asset and shows as many decimals
                // as that asset's precision, so both inputs follow the first valid symbol's pair.
                this.baseMaxTradingQuantity.Increment = (decimal)this.firstArbitrageSymbol.Symbol.Product.MinimumChange;
                this.quotingMaxTradingQuantity.Increment = (decimal)this.firstArbitrageSymbol.Symbol.QuotingCurrency.MinimumChange;
            
                this.baseMaxTradingQuantity.DecimalPlaces = this.firstArbitrageSymbol.Symbol.Product.Precision;
                this.quotingMaxTradingQuantity.DecimalPlaces = this.firstArbitrageSymbol.Symbol.QuotingCurrency.Precision;
            }
        }

        // 更新顯示的index名稱
        private void RelabelArbitrageIndex()
        {
            // Indexes follow list position whether rows are valid or not; after the middle of
            // three rows is removed, the remaining two get 0 and 1.
            for (int arbitrageId = 0; arbitrageId < this.arbitrageSettingList.Count; arbitrageId++)
            {
                this.arbitrageSettingList[arbitrageId].ArbitrageSymbol.Index = arbitrageId;
            }
        }
    }
}
