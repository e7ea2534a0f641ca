/*
 * Shows the warning block used when no arbitrage rows exist: a message label and an add-symbol
 * button whose clicks are raised again through AddBtnClickedHandler. LabelText and ButtonText pass
 * through to the child controllers. Initialization, population and disposal reach the children
 * after the base controller's own step.
 */
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using System;

namespace TradingPlatform.PresentationLayer.Plugins.SymboSetting
{
    internal class WarningViewController : TemplateViewController // 警語
    {
        private ButtonViewController addSymbolButton; // 新增商品按鈕

        private System.Action<object, EventArgs> addBtnClickedEvent; // 新增商品按鈕按下事件
        /// <summary>
        /// Handlers are kept in the private delegate and invoked from the button's click handler,
        /// so subscribers receive this warning controller as sender, not the inner button.
        /// </summary>
        public event System.Action<object, EventArgs> AddBtnClickedHandler
        {
            add {
                this.addBtnClickedEvent += value;
            }

            remove {
                this.addBtnClickedEvent -= value;
            }
        }

        private LabelViewController warningLabel; // 訊息
        

        // 警語區塊存放位置
        protected override HtmlInsertPosition HtmlInsertPosition { get => HtmlInsertPosition.AfterBegin; }

        // 新增說明訊息
        public string LabelText
        {
            // Reads as an empty string while the label or its text is null; a set is ignored when
            // there is no label.
            get => this.warningLabel?.Text ?? string.Empty;
            set
            {
                if (this.warningLabel != null)
                {
                    this.warningLabel.Text = value;
                }
            }
        }

        // 按鈕文字
        public string ButtonText
        {
            get => this.addSymbolButton?.Text ?? string.Empty;
            set
            {
                if (this.addSymbolButton != null)
                {
                    this.addSymbolButton.Text = value;
                }
            }
        }

        public WarningViewController(IHtmlBindable bindedObject, string parentId)
            : base(bindedObject, Consts.WarningHtmlPath, parentId)
        {
            this.addSymbolButton = new ButtonViewController(bindedObject, this.ElementId);
            this.warningLabel = new LabelViewController(bindedObject, this.ElementId);
        }

        // 初始化
        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.addSymbolButton?.Initialize();
            this.warningLabel?.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.addSymbolButton?.Populate();
            this.warningLabel?.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.addSymbolButton.Click += new EventHandler(this.addSymbolButtonClicked);
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.addSymbolButton.Click -= new EventHandler(this.addSymbolButtonClicked);
        }

        protected override void UpdateVisibility()
        {
            // Visibility is applied as a Show or Hide action on this block's own element.
            this.BindedObject.UpdateHtml(this.ElementId, this.Visible ? HtmlAction.Show : HtmlAction.Hide, this.ElementId);
        }

        // 釋放物件
        public override void Dispose()
        {
            base.Dispose();

            this.addSymbolButton?.Dispose();
            this.warningLabel?.Dispose();
        }

        // 按下新增商品按鈕
        private void addSymbolButtonClicked(object sender, EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing; each click passes a new
            // EventArgs.
            this.addBtnClickedEvent?.Invoke(this, new EventArgs());
        }
    }
}
