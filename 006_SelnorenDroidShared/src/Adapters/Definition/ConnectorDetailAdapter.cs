/*
 * Flattens the adapter's sections into the flat row list the base adapter displays. Each titled
 * section gets a header row, and each non-null item gets a key/value or value row followed by a
 * divider. The list is rebuilt from scratch each time Sections is assigned, then the view is
 * notified once.
 */
using Android.Gms.Common.Apis;
using Selnoren.Core.Models.List;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ConnectorDetailAdapter : DefinitionBaseAdapter
    {
        public ConnectorDetailAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Initialize the adapter memberdata
        /// </summary>
        protected override void InitializeDefinitions()
        {
            // Clearing first makes a new Sections assignment replace the old rows instead of
            // appending to them.
            Definitions.Clear();

            // A null Sections still notifies, so the list view drops any rows it showed before and
            // ItemCount becomes 0.
            if (Sections == null) {
                NotifyDataSetChanged();
                return;
            }

            foreach (var t in Sections)
            {
                if (!string.IsNullOrEmpty(t.Title))
                    Definitions.Add(new Definition(ViewType.Header, t));

                if (t.Items != null) {
                    foreach (var item in t.Items)
                    {
                        if (item != null) {
                            // Each item maps to at most one row type, and the types are tested in
                            // this order. Example: a titled section with two key/value items
                            // yields header, keyvalue, divider, keyvalue, divider, which is 5
                            // rows.
                            if (item is KeyValueRowModel keyValueModel) {
                                Definitions.Add(new Definition(ViewType.KeyValue, keyValueModel));
                            } else if (item is ValueRowModel valueModel) {
                                Definitions.Add(new Definition(ViewType.ValueRow, valueModel));
                            }

                            Definitions.Add(new Definition(ViewType.Divider));
                        }
                    }
                }
            }

            // One notification after the whole rebuild, rather than one per added row.
            NotifyDataSetChanged();
        }
    }
}
