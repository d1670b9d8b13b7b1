/*
 * Holds one selectable filter option for display. Title, the two images and FilterOptions are
 * fixed at construction, while Selected drives the visible state. Setting Selected picks
 * ImageSelected or ImageDefault for ImagePath and switches the text and background colors. Each of
 * those setters raises its own change notification before Selected raises its own. SelectedCommand
 * is only stored here for the view to invoke.
 */
using System.Drawing;
using System.Linq.Expressions;
using Selnoren.Core.Enums;
using MvvmCross.Commands;

namespace Selnoren.Core.Models
{
    public class FilterLocationModel : BaseModel
    {
        private bool _selected;
        private string _imagePath;
        private Color _backgroundColor;
        private Color _textColorColor;


        public FilterOptions FilterOptions { get; }
        public string Title { get; }
        public string ImageDefault { get; }
        public string ImageSelected { get; }
        public IMvxCommand<FilterLocationModel> SelectedCommand { get; }

        public bool Selected
        {
            get => _selected;
            set
            {
                // Every write updates all three derived properties and raises four notifications,
                // even when the value is unchanged.
                _selected = value;
                ImagePath = value ? ImageSelected : ImageDefault;
                TextColor = value ? Color.White : Color.FromArgb(55, 55, 54);
                BackgroundColor = value ? Color.FromArgb(34, 166, 81) : Color.White;
                OnPropertyChanged(nameof(Selected));
            }
        }

        public FilterLocationModel(FilterOptions filterOptions, string title, string imageDefault, string imageSelected,
            IMvxCommand<FilterLocationModel> selectedCommand)
        {
            FilterOptions = filterOptions;
            Title = title;
            ImageDefault = imageDefault;
            ImageSelected = imageSelected;
            SelectedCommand = selectedCommand;
            // Goes through the setter rather than the field, so ImagePath and both colors start in
            // the unselected state instead of null and the default Color.
            Selected = false;
        }

        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Color TextColor
        {
            get => _textColorColor;
            set
            {
                _textColorColor = value;
                OnPropertyChanged(nameof(TextColor));
            }
        }
    }
}
