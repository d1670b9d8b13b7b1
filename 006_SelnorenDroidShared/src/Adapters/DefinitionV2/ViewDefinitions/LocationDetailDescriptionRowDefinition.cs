/*
 * Shows a location description that starts collapsed to three lines when it is long enough, and
 * that can be expanded or collapsed by tapping an expander view. Binding writes the model's
 * Description into the Text property, whose setter calls SetText. SetText and the click handler
 * share the expanded flag and the line limit of the same TextView.
 */
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.Extensions;
using Selnoren.Droid.Shared.Models;
using MvvmCross.Plugin.Messenger;
using MvvmCross;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationDetailDescriptionRowDefinition : DefinitionViewHolder
    {
        private readonly TextView _tvDescription;
        private readonly View _ivExpander;
        private bool _isExpanded;
        private const int MaxLines = 3;

        public string Text
        {
            get { return ""; }
            set { SetText(value); }
        }

        public LocationDetailDescriptionRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            _tvDescription = ItemView.FindViewById<TextView>(Resource.Id.tvDescription);
            _ivExpander = ItemView.FindViewById(Resource.Id.ivExpander);

            // Removing the handler before adding it keeps this handler subscribed only once.
            _ivExpander.Click -= IvExpanderOnClick;
            _ivExpander.Click += IvExpanderOnClick;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, LocationDetailDescriptionRowModel>();
                set.Bind(this)
                    .For(x => x.Text)
                    .To(m => m.Description);

                set.Apply();
            });
        }

        private void IvExpanderOnClick(object sender, System.EventArgs e)
        {
            _isExpanded = !_isExpanded;
            if (_isExpanded)
            {
                _tvDescription.SetMaxLines(int.MaxValue);
                _tvDescription.RequestLayout();
                _ivExpander.Animate()?.Rotation(180)?.Start();

                // The message is posted so it goes out after the expanded layout has been
                // requested, and it carries this view holder.
                _tvDescription.Post(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowMoreTextViewMessageModel(this)));
            }
            else
            {
                // Collapsing sets the limit to MaxLines - 1, which is two lines.
                _tvDescription.SetMaxLines(MaxLines - 1);
                _tvDescription.RequestLayout();
                _ivExpander.Animate()?.Rotation(0)?.Start();
            }
        }

        public void SetText(string val)
        {
            _tvDescription.Text = val;
            // LineCount is read in a posted action because it only reflects the new text after the
            // TextView has laid it out.
            _tvDescription.Post(() =>
            {
                var lineCount = _tvDescription.LineCount;
                // Only text of five or more lines is collapsed: 4 lines gives 4 - 3 = 1, which is
                // not above 1, so the text stays in full; 5 lines gives 2, so it is cut to three
                // lines and the expander is shown.
                if (lineCount > MaxLines && lineCount - MaxLines > 1)
                {
                    _tvDescription.SetMaxLines(MaxLines);
                    _ivExpander.Visibility = ViewStates.Visible;
                }
            });
        }
    }
}
