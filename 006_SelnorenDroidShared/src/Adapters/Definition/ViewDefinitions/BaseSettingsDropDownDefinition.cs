/*
 * A spinner row holder that passes the user's choice on to the bound SettingsRow. It registers
 * itself as the spinner's selection listener. From the second selection event onward, it runs
 * DropDownCommand with the DropDownItems entry at the chosen position.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.Settings;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class BaseSettingsDropDownDefinition : DefinitionBaseAdapter.ViewHolder, AdapterView.IOnItemSelectedListener
    {
        protected MvxSpinner _spinner;
        /// <summary>
        /// Counts selection callbacks since construction and is never reset afterward, so only the
        /// first callback this holder ever receives is skipped.
        /// </summary>
        private int check = 0;
        
        public BaseSettingsDropDownDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _spinner = itemView.FindViewById<MvxSpinner>(Resource.Id.Spinner);
            _spinner.OnItemSelectedListener = this;
            check = 0;
        }

        public virtual void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            check += 1;
            
            // The spinner reports a selection when it is first laid out, and that one does not run
            // the command.
            if (check > 1)
            {
                if (DataContext is SettingsRow row)
                {
                    // Position indexes DropDownItems directly, so position 2 passes the third item
                    // to both CanExecute and Execute.
                    if (row.DropDownCommand != null && 
                        row.DropDownCommand.CanExecute(row.DropDownItems.ElementAt(position)))
                    {
                        row.DropDownCommand.Execute(row.DropDownItems.ElementAt(position));
                    }
                }
            }
        }

        public void OnNothingSelected(AdapterView parent)
        {
        }
    }
}
