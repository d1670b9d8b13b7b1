/*
 * Base for bindable models: derived setters call OnPropertyChanged, which raises PropertyChanged
 * with the caller's member name unless a name is passed. _configuration is left for subclasses to
 * assign.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selnoren.Apps.Domain;

namespace Selnoren.Core.Models
{
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected IAppSettings _configuration;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
