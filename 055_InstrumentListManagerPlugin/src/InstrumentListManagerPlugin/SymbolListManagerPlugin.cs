/*
 * Shows a window that lists every symbol list in Core.Instance.SymbolList, with one SymbolListItem
 * view per list, and reacts to each item's select, edit and delete events and to a duplicate
 * button. Populate stores its parameters and rebuilds the views. The click handlers later read the
 * callback and symbols from those stored parameters, so Populate must have run with non-null
 * arguments before any click arrives. Editing, delete confirmation, duplication and creation are
 * sent as ApplicationCommandOpenPlugin commands to other plugins. Selecting a list, or deleting
 * the last one, reports the result through the callback parameter. Dispose unsubscribes and
 * disposes the item views, then releases the button.
 */
namespace InstrumentListManagerPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using TradingPlatform.BusinessLayer;    
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;    
    using ListItemViews;
    using TextResources;

    /// <summary>
    /// Symbol list manager plugin
    /// </summary>    
    public class SymbolListManagerPlugin : Plugin
    {
        // fields       
        private IList<SymbolListItem> _symbolListItems;
        /// <summary>
        /// Holds the arguments of the latest Populate call; null means the window has nothing to
        /// show. SelectClicked, the delete confirmation callback, CreateDuplicateClick and
        /// CreateDefaultList all read the callback and symbols from it.
        /// </summary>
        private PluginParameters _currentPluginParams = null;
        private const string ListName = "New list1";
        /// <summary>
        /// A new controller is created on each Populate with arguments. It is disposed and set to
        /// null on a repeated Populate, on a Populate without arguments, and in Dispose.
        /// </summary>
        private ButtonViewController _createDuplicateButton = null;

        /// <summary>
        /// Returns info about plugin
        /// </summary>
        /// <returns></returns>
        public static PluginInfo GetInfo()
        {
            // Example: we define a new plugin info.
            // This info will be visible to TS
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                // define window parameters for loaded application.
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Full,
                    PluginType = PluginType.Service,
                    WindowBehavior = NativeWindowBehavior.Window,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.ContentSize,                     
                    HeaderVisible = false,
                }
            };
        }

        /// <summary>
        /// Returns default size window.
        /// </summary>
        public override Size DefaultSize => new(220, 415);

        /// <summary>
        /// Called when a plugin object is created
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Created here, before any Populate, so that ListListItems can add to it;
            // ClearListListItems still checks for null.
            _symbolListItems = new List<SymbolListItem>();            
        }

        /// <summary>
        /// Starts plugin.
        /// </summary>
        /// <param name="args">Plugin's parameters.</param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // store parameters
            _currentPluginParams = args;

            // Without arguments the window is emptied: item views and the button are released, and
            // no list or button is built.
            if (_currentPluginParams == null)
            {
                ClearListListItems();
                _createDuplicateButton?.Dispose();
                _createDuplicateButton = null;
                return;                
            }
         
            // Releases the controller from an earlier Populate before a new one is bound to the
            // same element id.
            if (_createDuplicateButton != null)
            {
                _createDuplicateButton.Dispose();
                _createDuplicateButton = null;
            }

            ListListItems();

            _createDuplicateButton = new ButtonViewController(Window.Browser, StringTable.DuplicateButtonId()); 
            _createDuplicateButton.Initialize();
            _createDuplicateButton.Click += CreateDuplicateClick;
            // Set enabled attribute for create dupplicate button.
            var symbols = _currentPluginParams.GetParam(StringTable.SymbolsParameterKey()) as List<Symbol>;
            // The button is enabled only when the symbols parameter is a List<Symbol> with at
            // least one entry. If the parameter is missing or of another type, the `as` cast gives
            // null, and the button is disabled, as it is for an empty list.
            _createDuplicateButton.Enabled = symbols is { Count: > 0 };
        }

        /// <summary>
        /// Calls for all elements on the view to locallized theirself
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (_symbolListItems != null)
            {
                foreach (var item in _symbolListItems)
                {
                    item.Localize();
                }
            }           
        }

        #region Symbol List Item List
        /// <summary>
        /// Show instrument groups
        /// </summary>
        void ListListItems()
        {            
            // Clears the old views first, so a rebuild after a delete or a repeated Populate does
            // not show rows twice or leave old handlers attached.
            ClearListListItems();
            
            // get results instruments
            var items = Core.Instance.SymbolList;
            
            // Builds one view per list, all from the same template id. The three handlers added
            // here are removed again in ClearListListItems.
            foreach (var item in items)
            {
                // create instrument group item view model
                var listItem = new SymbolListItem(base.Window.Browser, StringTable.ListItemTemplateId(), item);
                listItem.Initialize();
                listItem.SelectClicked += SelectClicked;
                listItem.EditClicked += EditClicked;
                listItem.DeleteClicked += DeleteClicked;
                
                _symbolListItems.Add(listItem);
            }

            // Toggles the empty-list CSS class: it is added when there are no lists and removed
            // otherwise.
            if (items.Length == 0)
            {
                this.Window.Browser.UpdateHtml(StringTable.EmptyListSelector(), HtmlAction.Add, StringTable.EmptyListCssClass());
            }
            else
            {
                this.Window.Browser.UpdateHtml(StringTable.EmptyListSelector(), HtmlAction.Remove, StringTable.EmptyListCssClass());
            }
        }                

        /// <summary>
        /// Sends command for instrument group editor open
        /// </summary>
        private void EditClicked(SymbolList item)
        {
            // Opens the list editor with the SymbolList itself under the symbols key, along with a
            // localized title and text.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringTable.ListEditorPluginName(),
                Parameters = new PluginParameters(StringTable.SymbolsParameterKey(), item)
                    .Add(StringTable.TitleParameterKey(), loc._(StringTable.EditListTitle(), null, StringTable.LocalizationContext()))
                    .Add(StringTable.TextParameterKey(), loc._(StringTable.EditorText(), null, StringTable.LocalizationContext())),
            });
        }        

        /// <summary>
        /// Invokes callback with the selected list and closes the window
        /// </summary>        
        private void SelectClicked(SymbolList item)
        {
            // invoke callback            
            if (_currentPluginParams.GetParam(StringTable.CallbackParameterKey()) is Action<SymbolList> callback)
            {
                // The callback runs only if the parameter is an Action<SymbolList>; the window
                // closes in either case.
                callback(item);
            }
            // close current list
            this.Window.Close(PluginClosingContext.Save);
        }

        /// <summary>
        /// Sends command for instrument group removing
        /// </summary>        
        private void DeleteClicked(object caller, SymbolList item)
        {
            // calculate top right suggested location
            var p = ((ViewController)caller).Bounds.Location;
            // Moves the suggested location up and to the left of the clicked control. For example,
            // bounds at (100, 200) become (95, 160), which is passed as the confirmation window's
            // location.
            p.Y -= 40;
            p.X -= 5;

            // Nothing is removed here. Removal happens only if the confirmation plugin invokes the
            // Action passed under the callback key.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = StringTable.ConfirmationPluginName(),
                Parameters = new PluginParameters()
                    .Add(StringTable.LocationParameterKey(), p)
                    .Add(StringTable.TextParameterKey(), loc._(StringTable.DeleteConfirmationText(), null, StringTable.LocalizationContext()))
                    .Add(StringTable.CallbackParameterKey(), new Action(() =>
                    {
                        // trying to remove list, if no exception is thrown - remove viewmodels
                        try
                        {
                            // If RemoveSymbolList throws, the rebuild and the null callback are
                            // skipped and the exception is only logged.
                            Core.Instance.RemoveSymbolList(item.Name);
                            this.ListListItems();                            
                            // Once the last list is removed, the caller's callback receives null,
                            // meaning no list is selected.
                            if (Core.Instance.SymbolList.Length == 0)
                            {
                                // invoke callback
                                if (_currentPluginParams.GetParam(StringTable.CallbackParameterKey()) is Action<SymbolList> callback)
                                {
                                    callback(null);
                                }
                            }                            
                        }
                        catch (Exception ex)
                        {
                            Core.Instance.Loggers.Log(ex);
                        }

                        // This check runs after both success and failure, and closes the window
                        // whenever no lists remain.
                        if (Core.Instance.SymbolList.Length == 0)
                        {
                            this.Window.Close(PluginClosingContext.Save);
                        }
                    }))
            });                        
        }

        /// <summary>
        /// Disposes and clears instrument group items list
        /// </summary>
        private void ClearListListItems()
        {   
            // Empties the container HTML before the views are disposed, so no rows are left on the
            // page.
            this.Window.Browser.UpdateHtml(StringTable.ListContainerSelector(), HtmlAction.Replace, string.Empty);            

            if (_symbolListItems == null)
            {
                return;
            }

            foreach (var listItem in _symbolListItems)
            {
                listItem.SelectClicked -= SelectClicked;
                listItem.EditClicked -= EditClicked;
                listItem.DeleteClicked -= DeleteClicked;
                listItem.Dispose();
            }

            // Emptying the collection lets ListListItems refill it without keeping disposed views.
            _symbolListItems.Clear();
        }        
        #endregion

        /// <summary>
        /// Disposes the plugin object
        /// </summary>
        public override void Dispose()
        {
            // Item views are released first, then the duplicate button, then the base plugin.
            this.ClearListListItems();
            _createDuplicateButton?.Dispose();
            _createDuplicateButton = null;
            base.Dispose();
        }

        #region Handlers        
        /// <summary>
        /// Event fired on createDuplicateButton click        
        /// </summary>
        private void CreateDuplicateClick(object sender, EventArgs e)
        {
            // send command for group editor to create duplicate group
            if (Core.Instance.SymbolList.Length != 0)
            {
                // When lists exist, this opens the duplicate plugin with the incoming symbols;
                // they are null if the parameter is absent or not a List<Symbol>.
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.DuplicateListPluginName(),
                    Parameters = new PluginParameters(StringTable.SymbolsParameterKey(), _currentPluginParams.GetParam(StringTable.SymbolsParameterKey()) as List<Symbol>)
                });            
            }
            else
            {
                // With no lists to duplicate from, this opens the editor to create a first list
                // instead.
                CreateDefaultList();
            }
            
            // close list
            this.Window.Close(PluginClosingContext.Save);
        }

        /// <summary>
        /// Creates default list
        /// </summary>        
        void CreateDefaultList()
        {
            // The `?.` gives null symbols when no parameters were stored; the list is built with
            // the default name and is then handed to the editor, not added to Core here.
            var list = new SymbolList(StringTable.DefaultListName(), _currentPluginParams?.GetParam(StringTable.SymbolsParameterKey()) as List<Symbol> );
            // send command for instrument group editor to create new instrument group
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringTable.ListEditorPluginName(),
                Parameters = new PluginParameters(StringTable.SymbolsParameterKey(), list)
                    .Add(StringTable.TitleParameterKey(), loc._(StringTable.CreateListTitle(), null, StringTable.LocalizationContext()))
                    .Add(StringTable.TextParameterKey(), loc._(StringTable.EditorText(), null, StringTable.LocalizationContext())),
            });
        }       
        #endregion
    }
}
