using System.Drawing;
using System.Windows.Input;
using LinkTypesManagerScreen.ViewModels.ViewModels;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace LinkTypesManagerScreen.Models
{
    /// <summary>
    /// Represents a class defining value of a <see cref="LinkingColor"/>.
    /// </summary>
    public class LinkingColorModel : BindableEntity
    {
        /// <summary>
        /// Backing fields for the bindable properties; each setter goes through SetValue with the
        /// matching LinkingColorModelProperties name.
        /// </summary>
        private string _name;
        private Color _color;
        private ICommand _deleteCommand;
        /// <summary>
        /// Set only by the constructor that takes a LinkingColor; the name-and-colour constructor
        /// leaves it null.
        /// </summary>
        private readonly string _linkingColorId;

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [Bindable("name")]
        public string Name
        {
            get { return _name; }

            set { SetValue(ref _name, value, propertyName: LinkingColorModelProperties.NAME); }
        }

        /// <summary>
        /// Gets or sets linking color.
        /// </summary>
        [Bindable("color")]
        public Color Color
        {
            get { return _color; }

            set { SetValue(ref _color, value, propertyName: LinkingColorModelProperties.COLOR); }
        }

        /// <summary>
        /// Gets or sets the command invoked on delete.
        /// </summary>
        [Bindable("command")]
        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }

            // Neither constructor sets this, so it stays null until the owner assigns a command.
            set { SetValue(ref _deleteCommand, value, propertyName: LinkingColorModelProperties.COMMAND); }
        }

        /// <summary>
        /// Gets linking color id.
        /// </summary>
        public string LinkingColorId
        {
            get { return _linkingColorId; }
        }

        /// <summary>
        /// Initializes a new instance of the class using the specified parameters.
        /// </summary>
        /// <param name="name">The name param.</param>
        /// <param name="color">The color param.</param>
        public LinkingColorModel(string name, Color color)
        {
            // These assign through the setters rather than the fields, so construction takes the
            // same SetValue path as later changes.
            Name = name;
            Color = color;
        }

        /// <summary>
        /// Initializes a new instance of the class using the specified parameters.
        /// </summary>
        /// <param name="linkingColor">The linkingColor param.</param>
        public LinkingColorModel(LinkingColor linkingColor) : this(linkingColor.Name, linkingColor.Color)
        {
            // This runs after the chained constructor has set Name and Color, and it is the only
            // place the id is assigned.
            _linkingColorId = linkingColor.Id;
        }
    }
}
