/*
 * Bindable button state for a filter type. Title, FilterType and ClickCommand are plain settable
 * properties without notifications, and only IsSelected raises PropertyChanged when written.
 */
using Selnoren.Core.Enums;
using MvvmCross.Commands;

namespace Selnoren.Core.Models
{
    public class FilterTypeButtonModel : BaseModel
    {
        private bool _isSelected;

        public IMvxCommand<FilterTypeButtonModel> ClickCommand { get; set; }

        public string Title { get; set; }
        public FilterType FilterType { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
