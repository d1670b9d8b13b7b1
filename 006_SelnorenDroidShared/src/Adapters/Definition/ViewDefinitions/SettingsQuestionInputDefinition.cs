/*
 * A text-entry row holder for a QuestionModel. It binds the EditText's text and hint to the model
 * and chooses the keyboard type from the model's Identifier through the paramName property. It
 * also turns IsLastInput into IME options through a converter.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SettingsQuestionInputDefinition : DefinitionBaseAdapter.ViewHolder
    {
        private EditText _input;
        private EParameterName _paramName;

        /// <summary>
        /// Bound one way from Identifier, so the setter runs whenever the bound Identifier changes.
        /// It rewrites InputType on _input, so the keyboard follows whatever row the holder shows.
        /// </summary>
        public EParameterName paramName
        {
            get => _paramName;
            
            set
            {
                _paramName = value;

                // Rows whose identifier is EMAIL get an email address keyboard; every other
                // identifier gets plain text.
                if (value == EParameterName.EMAIL)
                {
                    // The email variation is combined with the text class, because a variation
                    // flag only has meaning together with its input class.
                    _input.InputType = InputTypes.ClassText |
                                       InputTypes.TextVariationEmailAddress;
                }
                else
                {
                    _input.InputType = InputTypes.ClassText;
                }
            }
        }
        
        public SettingsQuestionInputDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // _input must be found here, before any binding runs, since the paramName setter
            // writes to it.
            _input = itemView.FindViewById<EditText>(Resource.Id.txt_input);
            
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<SettingsQuestionInputDefinition, QuestionModel>();
                
                // Text uses the binding's default mode, while the identifier binding below is made
                // one way explicitly.
                set.Bind(_input).For(x => x.Text).To(vm => vm.Text);
                set.Bind(_input).For(x => x.Hint).To(vm => vm.PlaceHolder);
                set.Bind(this).For(x => x.paramName).To(vm => vm.Identifier)
                                                    .OneWay();
                // The boolean IsLastInput becomes an ImeOptions value, and
                // BoolToImeOptionsConverter decides which value each state gets.
                set.Bind(_input).For(x => x.ImeOptions).To(vm => vm.IsLastInput)
                                                       .WithConversion<BoolToImeOptionsConverter>();

                set.Apply();
            });
        }
    }
}
