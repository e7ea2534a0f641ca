namespace ListItemViews
{
    using System;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TextResources;

    /// <summary>
    /// Instrument group list item
    /// </summary>
    internal class SymbolListItem : TemplateViewController
    {
        // fields
        private ButtonViewController _nameButton;
        /// <summary>
        /// Each button's element id is this item's ElementId plus a fixed suffix, so every row
        /// binds to its own three buttons.
        /// </summary>
        private ButtonViewController _editButton;
        private ButtonViewController _deleteButton;
        private SymbolList _symbolList;
        /// <summary>
        /// The owner subscribes to these events after Initialize and must unsubscribe before
        /// Dispose; the item keeps no references to its listeners.
        /// </summary>
        public event Action<SymbolList> SelectClicked;
        public event Action<SymbolList> EditClicked;
        /// <summary>
        /// The sender is passed through so the owner can read the clicked button's Bounds and
        /// position the confirmation popup near it.
        /// </summary>
        public event Action<object, SymbolList> DeleteClicked;

        /// <summary>
        /// Class for instrument group list item
        /// </summary>
        public SymbolListItem(IHtmlBindable bindedObject, string elementID, SymbolList symbolList) : base(bindedObject, elementID)
        {
            _symbolList = symbolList;
        }

        /// <summary>
        /// Called after properties has been set by platform.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // acts as a select button
            _nameButton = new ButtonViewController(this.BindedObject, this.ElementId + StringTable.NameButtonSuffix());
            // Text is set before Initialize so the list name is in place when the button binds.
            _nameButton.Text = _symbolList.Name;
            _nameButton.Initialize();
            _nameButton.Click += SelectClick;

            // open instrument group editor button
            _editButton = new ButtonViewController(this.BindedObject, this.ElementId + StringTable.EditButtonSuffix());
            _editButton.Initialize();
            _editButton.Click += EditClick;

            // removes instrument group
            _deleteButton = new ButtonViewController(this.BindedObject, this.ElementId + StringTable.DeleteButtonSuffix());
            _deleteButton.Initialize();
            _deleteButton.Click += DeleteClick;

            // Localize runs only after all buttons exist, because it skips any button that is
            // still null.
            this.Localize();
        }

        
        /// <summary>
        /// Disposes used resource
        /// </summary>
        public override void Dispose()
        {
            // The buttons are disposed after the template; the null-conditional covers an item
            // disposed before initialization.
            base.Dispose();
            _nameButton?.Dispose();
            _editButton?.Dispose();
            _deleteButton?.Dispose();
        }

        #region Handlers
        /// <summary>
        /// Event fired on selectButton click
        /// </summary>        
        private void SelectClick(object sender, EventArgs e)
        {
            this.SelectClicked?.Invoke(_symbolList);
        }

        /// <summary>
        /// Event fired on deleteButton click
        /// </summary>        
        private void DeleteClick(object sender, EventArgs e)
        {
            this.DeleteClicked?.Invoke(sender, _symbolList);
        }

        /// <summary>
        /// Event fired on editButton click
        /// </summary>        
        private void EditClick(object sender, EventArgs e)
        {
            this.EditClicked?.Invoke(_symbolList);
        }
        #endregion

        /// <summary>
        /// Calls for all elements on the view to locallized their self
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            // The null checks let Localize be called before OnInitialize, for example through base
            // initialization or by the owner, without throwing.
            if (_editButton != null)
            {
                _editButton.Tooltip = StringTable.EditTooltip();
            }

            if (_deleteButton != null)
            {
                _deleteButton.Tooltip = StringTable.DeleteTooltip();
            }
        }
    }
}
