/*
 * Turns settings sections into a flat list of view definitions. A header goes before each section
 * that has a title, followed by one definition per recognised row. Each row's runtime type selects
 * its view type, and in most cases the row itself becomes the data the view binds to. The whole
 * list is rebuilt on each call, and the view is then told to rebind it.
 */
using System;
using Android.Media;
using Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;
using Selnoren.Droid.Shared.Helpers;
using Syretia.BuildingBlocks.Mobile.Droid.Models;
using Selnoren.Core.Enums;
using Selnoren.Core.Models.List;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Settings;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using MvvmCross;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using static System.Net.Mime.MediaTypeNames;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class SettingsDefinitionAdapter : DefinitionBaseAdapter
    {
        public SettingsDefinitionAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Every item of ItemsSource must be a Section, because the foreach casts each item to that
        /// type.
        /// </summary>
        protected override void InitializeDefinitions()
        {

            Definitions.Clear();

            // A null source still triggers a rebind, so old rows are cleared from the screen.
            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }


            foreach (Section model in ItemsSource)
            {
                // The header holder gets the whole section, not just its title. A null or empty
                // title means the section's rows follow the previous ones with no header in
                // between.
                if (!String.IsNullOrEmpty(model.Title))
                {
                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsHeader, model));
                }

                // A section whose Items is null can still contribute its header.
                if (model.Items is not null)
                {
                    foreach (var row in model.Items)
                    {
                        // A null row is skipped, and later rows and sections are still added.
                        if (row == null)
                        {
                            continue;
                        }

                        // The first matching case wins. A row that is both a
                        // BorderButtonActionRowModel and a ButtonActionRowModel gets the border
                        // button view, because that case comes first. Rows of any other type are
                        // dropped without error.
                        switch (row)
                        {
                            case SettingsRowModel data:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsRow, data)); 
                                break;
                            case SettingsSubscriptionInfoRowModel model2:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsSubscriptionInfoRow, model2));
                                break;
                            case InvoiceRowModel model2:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.InvoiceRow, model2));
                                break;
                            case CheckBoxRowModel model2:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.CheckBoxRow, model2));
                                break;
                            case SpaceRowModel model2:
                                // The row model is not passed on: every space row gets the fixed
                                // Large spacing, whatever the model holds.
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, SpacingHelper.SpacingType.Large));
                                break;
                            case BorderButtonActionRowModel model2:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.BorderButton, model2));
                                break;
                            case ButtonActionRowModel button:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Button, button));
                                break;
                            case SettingsKeyValueRowModel keyValue:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsKeyValueRow, keyValue));
                               break;

                            case AddPhoneNumberRowModel addPhoneNumber:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.AddPhoneNumberRow, addPhoneNumber));
                                break;
                            case PhoneNumberEditRowModel phoneModel:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.PhoneNumberEditRow, phoneModel));
                                break;
                            case InputRowModel inputModel:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.InputRow, inputModel));
                                break;
                            case SettingsEditHeaderRowModel headerModel:
                                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsEditHeader, headerModel));
                                break;
                        }
                    }
                }
            }

            // Example: a titled section with two settings rows, plus an untitled section with one
            // space row, gives four definitions.
            NotifyDataSetChanged();
        }
    }
}
