/*
 * Holds a separator row that has no bound data, so its constructor only passes the view and the
 * context to the base.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class LineBreakDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public LineBreakDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {

        }
    }
}
