/*
 * Holds the editable list of linking colors loaded from Application.Instance.Linking and tracks
 * pending edits in three collections of models to add, update and remove. Adding, deleting and
 * editing move models into these collections, and every change to them recomputes ChangesCount,
 * which together with ErrorText decides IsSavingAllowed. Adds, removes and name edits re-run
 * validation for empty and duplicate names. SaveChanges pushes the pending edits to the linking
 * service in add, update, remove order, keeps any model whose call threw, and closes the window
 * only when no error text remains. Items is assigned only by Populate, so Populate has to run
 * before the item commands are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using LinkTypesManagerScreen.Models;

namespace LinkTypesManagerScreen;

/// <summary>
/// Represents logic for managing link colors.
/// </summary>
/// <remarks>Link colors are used to sync tiles in one link group.</remarks>
public class LinkTypesViewModel : BindableEntity
{
    private ObservableCollection<LinkingColorModel> items;
    /// <summary>
    /// Always the sum of the three pending collections' counts, recomputed by
    /// OnChangesCollectionChanged.
    /// </summary>
    private int changesCount;
    private string errorText;
    private bool isSavingAllowed;
    private ICommand addItemCommand;
    private ICommand deleteItemCommand;
    private ICommand saveCommand;
    private ICommand cancelCommand;
    private readonly ObservableCollection<LinkingColorModel> ItemsToAdd, ItemsToRemove, ItemsToUpdate;
    private readonly Action<object> closeWindowAction;

    /// <summary>
    /// Gets or sets a collection of items representing linking color.
    /// </summary>
    [Bindable("items")]
    private ObservableCollection<LinkingColorModel> Items
    {
        get => this.items;
        set => this.SetValue(ref this.items, value, comparer: null, propertyName: nameof(LinkTypesViewModel.Items));
    }

    /// <summary>
    /// Gets count value representing changes in an equity type collection.
    /// </summary>
    [Bindable("count")]
    private int ChangesCount
    {
        get => this.changesCount;
        set
        {
            // SetValue reports whether the value changed; the saving flag is recomputed only in
            // that case.
            if (!this.SetValue(ref this.changesCount, value))
            {
                return;
            }

            this.UpdateIsSavingAllowed();
        }
    }

    /// <summary>
    /// Gets text representing an error.
    /// </summary>
    [Bindable("error")]
    private string ErrorText
    {
        get => this.errorText;
        set
        {
            // The change notification is raised under the name Error rather than ErrorText; a real
            // change re-evaluates whether saving is allowed.
            if (!this.SetValue(ref this.errorText, value, propertyName: "Error"))
            {
                return;
            }

            this.UpdateIsSavingAllowed();
        }
    }

    /// <summary>
    /// Gets a value indicating whether it is allowed to save changes.
    /// </summary>
    [Bindable("isAllowed")]
    private bool IsSavingAllowed
    {
        get => this.isSavingAllowed;
        set => this.SetValue(ref this.isSavingAllowed, value, comparer: null, propertyName: "IsAllowed");
    }

    /// <summary>
    /// Gets a command to add item.
    /// </summary>
    [Bindable("addCommand")]
    private ICommand AddItemCommand
    {
        get => this.addItemCommand;
        set => this.SetValue(ref this.addItemCommand, value, comparer: null, propertyName: "AddCommand");
    }

    /// <summary>
    /// Gets a command to delete item.
    /// </summary>
    [Bindable("deleteCommand")]
    private ICommand DeleteItemCommand
    {
        get => this.deleteItemCommand;
        set => this.SetValue(ref this.deleteItemCommand, value, comparer: null, propertyName: "DeleteCommand");
    }

    /// <summary>
    /// Gets a command to save changes.
    /// </summary>
    [Bindable("command")]
    private ICommand SaveCommand
    {
        get => this.saveCommand;
        set => this.SetValue(ref this.saveCommand, value, comparer: null, propertyName: "SaveCommand");
    }

    /// <summary>
    /// Gets a command to cancel changes.
    /// </summary>
    [Bindable("cancelCommand")]
    private ICommand CancelCommand
    {
        get => this.cancelCommand;
        set => this.SetValue(ref this.cancelCommand, value, comparer: null, propertyName: "CancelCommand");
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkTypesViewModel"/> class.
    /// </summary>
    public LinkTypesViewModel(Action<object> closeWindowAction)
    {
        this.closeWindowAction = closeWindowAction;

        this.AddItemCommand = new BindingCommand(this.AddItem);
        this.DeleteItemCommand = new BindingCommand(this.RemoveItem);
        this.SaveCommand = new BindingCommand(this.SaveChanges);
        // Cancel discards pending edits simply by invoking the same close action the plugin passed
        // in, without saving.
        this.CancelCommand = new BindingCommand(closeWindowAction);

        // Each pending collection reports to OnChangesCollectionChanged, so ChangesCount follows
        // every add, remove and clear.
        this.ItemsToAdd = new();
        this.ItemsToAdd.CollectionChanged += this.OnChangesCollectionChanged;
        this.ItemsToRemove = new();
        this.ItemsToRemove.CollectionChanged += this.OnChangesCollectionChanged;
        this.ItemsToUpdate = new();
        this.ItemsToUpdate.CollectionChanged += this.OnChangesCollectionChanged;
    }

    #region Public methods

    /// <summary>
    /// Populates the link types collection.
    /// </summary>
    public void Populate()
    {
        // Rebuilds the list from the linking service's current colors; each model shares the
        // delete command and reports edits through OnItemPropertyChanged.
        List<LinkingColorModel> items = new();

        foreach (LinkingColor linkingColor in Application.Instance.Linking.AllColors)
        {
            LinkingColorModel item = new(linkingColor)
            {
                DeleteCommand = this.DeleteItemCommand,
            };
            item.PropertyChanged += this.OnItemPropertyChanged;
            items.Add(item);
        }

        this.Items = new(items);
        // Clearing the error and the pending collections brings ChangesCount to 0, so right after
        // loading, saving stays disabled until an edit is made.
        this.ErrorText = null;

        this.ItemsToAdd.Clear();
        this.ItemsToUpdate.Clear();
        this.ItemsToRemove.Clear();
        this.UpdateIsSavingAllowed();
    }

    #endregion
    private void UpdateErrorText()
    {
        this.ErrorText = this.GetErrorText();
    }
    private string GetErrorText()
    {
        // Empty names are checked first, so the duplicate message appears only when every name is
        // filled in.
        if (this.Items.Any(static item => string.IsNullOrEmpty(item.Name)))
        {
            return loc._(LocalizationKeys.LinkTypes_EnterNameError, format: LocalizationUtils.TitleCaseToSentenceCase);
        }

        // Names are grouped with default string equality, which is case-sensitive: Red and Red are
        // duplicates, Red and red are not. Only the first group with more than one member is
        // reported.
        string name = this.Items
            .GroupBy(static item => item.Name)
            .FirstOrDefault(static group => group.Count() > 1)
            ?.Key;

        if (!string.IsNullOrEmpty(name))
        {
            // The duplicated name is placed between the start and end localization keys before the
            // whole string is localized.
            return loc._($"{LocalizationKeys.LinkTypes_DuplicateText_Start}{name}{LocalizationKeys.LinkTypes_DuplicateText_End}", format: LocalizationUtils.TitleCaseToSentenceCase);
        }

        return null;
    }
    #region Event handling

    private void AddItem(object obj)
    {
        // The new model gets a color that no current item uses and is named after that color.
        Color color = this.GetAvailableRandomColor();

        LinkingColorModel item = new(color.Name, color)
        {
            DeleteCommand = this.DeleteItemCommand,
        };
        item.PropertyChanged += this.OnItemPropertyChanged;

        this.Items.Add(item);

        // A model added in this session is only queued for adding; later edits to it travel with
        // that add, because OnItemPropertyChanged skips models already in ItemsToAdd.
        this.ItemsToAdd.Add(item);
        this.UpdateErrorText();
    }

    private void RemoveItem(object obj)
    {
        if (obj is not ViewController viewController || viewController.BindingContext is not LinkingColorModel item)
        {
            return;
        }

        this.Items.Remove(item);
        this.UpdateErrorText();

        // A model added and removed before saving never reached the linking service, so dropping
        // it from ItemsToAdd is enough; otherwise any queued update is discarded and a removal is
        // queued.
        if (this.ItemsToAdd.Remove(item))
        {
            return;
        }

        this.ItemsToUpdate.Remove(item);
        this.ItemsToRemove.Add(item);
    }

    private void SaveChanges(object obj)
    {
        // Adds run first, then updates, then removals; updates and removals address the stored
        // color by LinkingColorId.
        this.CommitChanges(this.ItemsToAdd, static item => Application.Instance.Linking.AddLinkingColor(item.Name, item.Color));
        this.CommitChanges(this.ItemsToUpdate, static item => Application.Instance.Linking.UpdateLinkingColor(item.LinkingColorId, item.Name, item.Color));
        this.CommitChanges(this.ItemsToRemove, static item => Application.Instance.Linking.RemoveLinkingColor(item.LinkingColorId));

        // A failed call sets ErrorText inside CommitChanges, which keeps the window open with the
        // failed models still pending.
        if (string.IsNullOrEmpty(this.ErrorText))
        {
            this.closeWindowAction?.Invoke(null);
        }
    }

    private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (sender is not LinkingColorModel item)
        {
            return;
        }

        // Models queued for adding are not queued for update, and a model enters ItemsToUpdate at
        // most once however many properties change.
        if (!this.ItemsToAdd.Contains(item) && !this.ItemsToUpdate.Contains(item))
        {
            this.ItemsToUpdate.Add(item);
        }

        // Only a name change can create or clear an empty or duplicate name error, so other
        // properties skip validation.
        if (e.PropertyName == nameof(LinkingColorModel.Name))
        {
            this.UpdateErrorText();
        }
    }

    private void OnChangesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        this.ChangesCount = this.ItemsToAdd.Count + this.ItemsToUpdate.Count + this.ItemsToRemove.Count;
    }

    private void UpdateIsSavingAllowed()
    {
        // Saving needs at least one pending change and no error text; one renamed color with all
        // names unique gives 1 > 0 and no error, so saving is allowed.
        this.IsSavingAllowed = this.ChangesCount > 0 && string.IsNullOrEmpty(this.ErrorText);
    }

    #endregion

    private Color GetAvailableRandomColor()
    {
        // Candidate colors are a fixed slice of the KnownColor values in enum order: the first 27
        // are skipped and the next 140 taken.
        KnownColor[] colors = Enum.GetValues<KnownColor>().Skip(27).Take(140).ToArray();

        List<KnownColor> existColors = new();

        // A color counts as taken when the item's color is a known color, or otherwise when the
        // item's name parses as a KnownColor name.
        foreach (LinkingColorModel item in this.Items)
        {
            if (item.Color.IsKnownColor)
            {
                existColors.Add(item.Color.ToKnownColor());
            }
            else if (Enum.TryParse(item.Name, out KnownColor existColor))
            {
                existColors.Add(existColor);
            }
        }

        KnownColor[] availableColors = colors.Except(existColors).ToArray();

        // The upper bound is exclusive, so the index always falls inside availableColors.
        int index = RandomNumberGenerator.GetInt32(0, availableColors.Length);

        return Color.FromKnownColor(availableColors[index]);
    }

    private void CommitChanges(ObservableCollection<LinkingColorModel> values, Action<LinkingColorModel> action)
    {
        // RemoveAt(i--) keeps the index on the element that slid into the removed slot: with three
        // models where the first succeeds, i drops to -1, the loop raises it to 0 and reaches the
        // former second model. A model whose call throws stays in the collection for a later save,
        // and its message replaces ErrorText and is logged.
        for (int i = 0; i < values.Count; i++)
        {
            LinkingColorModel item = values[i];
            try
            {
                action?.Invoke(item);

                values.RemoveAt(i--);
            }
            catch (Exception ex)
            {
                this.ErrorText = ex.GetFullMessageRecursive();
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
