/*
 * Holds one row of a settings screen, where flags such as IsSwitch, IsDropDown and IsLocation mark
 * the kind of row. Setting SelectedObject also fills DisplayName when the value is a
 * SimpleLocation or LanguageModel, so each new choice is raised as a change to both properties.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Selnoren.Apps.Domain.API;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Selnoren.Core.Models.Settings
{
    public class SettingsRow : BaseModel
    {
        public string Title { get; set; }

        private object _selectedObject;
        public IMvxCommand Command { get; set; }

        public ICommand DropDownCommand { get; set; }

        public bool Enabled { get; set; }

        public bool IsDropDown { get; set; }

        public bool IsLocation { get; set; }

        public IEnumerable<object> DropDownItems { get; set; }
        
        public string BtnTitle { get; set; }

        public bool IsSwitch { get; set; }
        public bool SwitchValue { get; set; }

        private string _displayName;

        public object SelectedObject
        {
            get => _selectedObject;
            set
            {
                _selectedObject = value;

                // Any other type, including null, leaves DisplayName at its previous value.
                if (value is SimpleLocation location)
                {
                    DisplayName = location.DisplayName;
                }

                if (value is LanguageModel language)
                {
                    DisplayName = language.DisplayName;
                }
                // This comes after DisplayName's own notification, so listeners to SelectedObject
                // already see the updated name.
                OnPropertyChanged("SelectedObject");
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged();
            }
        }
    }
}
