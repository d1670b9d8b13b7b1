/*
 * Flattens question sections into row definitions for a settings question screen: each titled
 * section adds a header and each QuestionModel adds an input row. Items of other types and null
 * items add nothing. The list is cleared first, and the bound view is notified once when the
 * rebuild ends, or right away when there are no sections.
 */
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.Settings;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class SettingsQuestionAdapter : DefinitionBaseAdapter
    {
        public SettingsQuestionAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (Sections == null)
            {
                NotifyDataSetChanged();
                return;
            }

            foreach (var section in Sections)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Definitions.Add(new Definition(ViewType.SettingsQuestionHeader, section));
                }

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        // Only question models are turned into rows here.
                        if (item is QuestionModel question)
                        {
                            Definitions.Add(new Definition(ViewType.SettingsQuestionInput, question));
                        }
                    }
                }
            }

            NotifyDataSetChanged();
        }
    }
}
