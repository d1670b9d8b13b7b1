/*
 * Shared base for the row adapters: subclasses fill Definitions with pairs of a ViewType value and
 * that row's data, and this class turns each view type into a holder built from a matching layout
 * resource. The enum is the contract between the two sides: a subclass casts a member to int when
 * it adds a definition, and GetViewHolderForType casts the int back to pick the holder class.
 * Adding a row kind means adding an enum member, a case here and code in a subclass that emits it.
 */
using Android.Runtime;
using Android.Views;
using Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    /// <summary>
    /// Subclasses override InitializeDefinitions to decide which rows appear and in what order; the
    /// holder factory below is shared by all of them.
    /// </summary>
    public abstract class DefinitionBaseAdapter : DefinitionMvxRecyclerViewAdapter
    {
        protected DefinitionBaseAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Creates a new holder for the given view-type int, passing it the layout id, the parent
        /// view group and the Android binding context; each case builds its own holder class, and
        /// this method caches nothing.
        /// </summary>
        protected override DefinitionViewHolder GetViewHolderForType(int viewType, ViewGroup parent, MvxAndroidBindingContext androidBindingContext)
        {
            switch ((ViewType)viewType)
            {
                case ViewType.SessionQuestionInput:
                    return new SessionQuestionInputDefinition(Resource.Layout.definition_sessionquestion, parent, androidBindingContext);

                case ViewType.SessionQuestionLength:
                    return new SessionQuestionLengthDefinition(Resource.Layout.definition_sessionquestionlength, parent, androidBindingContext);

                // DefaultModelsDefinitionAdapter emits this type for ButtonActionRowModel items.
                case ViewType.Button:
                    return new ButtonDefinition(Resource.Layout.definition_button, parent, androidBindingContext);

                case ViewType.SettingsSubscriptionInfoRow:
                    return new SettingsSubscriptionInfoRowDefinition(Resource.Layout.definition_settingssubscriptioninfo, parent, androidBindingContext);

                case ViewType.SettingsRow:
                    return new SettingsRowDefinition(Resource.Layout.definition_settingsrow, parent, androidBindingContext);

                case ViewType.InvoiceRow:
                    return new InvoiceRowDefinition(Resource.Layout.definition_invoice, parent, androidBindingContext);

                case ViewType.SettingsHeader:
                    return new SettingsHeaderDefinition(Resource.Layout.definition_settingsheader, parent, androidBindingContext);

                case ViewType.CheckBoxRow:
                    return new CheckBoxRowDefinition(Resource.Layout.definition_checkbox, parent, androidBindingContext);

                case ViewType.BorderButton:
                    return new BorderButtonActionRowDefinition(Resource.Layout.definition_borderbutton, parent, androidBindingContext);

                case ViewType.SettingsKeyValueRow:
                    return new SettingsKeyValueRowDefinition(Resource.Layout.definition_settingskeyvalue, parent, androidBindingContext);

                // One holder type serves every spacer; the number stored with each definition (15,
                // 20, 30 or 10 in the adapters here) is that row's data, not a separate view type.
                case ViewType.SpaceRow:
                    return new SpaceRowDefinition(Resource.Layout.definition_space, parent, androidBindingContext);

                // AddPhoneNumberRow and PhoneNumberEditRow are built from holders and layouts
                // named for mobile rows.
                case ViewType.AddPhoneNumberRow:
                    return new AddMobileRowDefinition(Resource.Layout.definition_addmobilerow, parent, androidBindingContext);

                case ViewType.InputRow:
                    return new InputRowDefinition(Resource.Layout.definition_input, parent, androidBindingContext);

                case ViewType.PhoneNumberEditRow:
                    return new MobileEditRowDefinition(Resource.Layout.definition_mobileedit, parent, androidBindingContext);

                case ViewType.SettingsEditHeader:
                    return new SettingsEditHeaderDefinition(Resource.Layout.definition_settingseditheader, parent, androidBindingContext);

                case ViewType.LocationDetailHeader:
                    return new LocationDetailHeaderDefinition(Resource.Layout.definition_locationdetail_header, parent, androidBindingContext);

                case ViewType.LocationDetailDescriptionRow:
                    return new LocationDetailDescriptionRowDefinition(Resource.Layout.definition_locationdetail_description, parent, androidBindingContext);

                // LocationDetailDefinitionAdapter emits this type for
                // LocationDetailContactInformationRowModel and the next type for
                // LocationDetailContactInformationInfoRowModel; the two use different layouts.
                case ViewType.LocationDetailContactRow:
                    return new LocationDetailContactRowDefinition(Resource.Layout.definition_locationdetail_contactrow, parent, androidBindingContext);

                case ViewType.LocationDetailContactInformationRow:
                    return new LocationDetailContactInformationRowDefinition(Resource.Layout.definition_locationdetail_contactinformationrow, parent, androidBindingContext);

                case ViewType.LocationDetailServiceRow:
                    return new LocationDetailServiceRowDefinition(Resource.Layout.definition_locationdetail_servicerow, parent, androidBindingContext);

                case ViewType.LocationDetailGroundPlanRow:
                    return new LocationDetailGroundPlanRowDefinition(Resource.Layout.definition_location_groundplan, parent, androidBindingContext);

                // HistoryAdapter adds dividers with null data between history items.
                case ViewType.Divider:
                    return new DividerDefinition(Resource.Layout.definition_linebreak, parent, androidBindingContext);

                case ViewType.KeyValue:
                    return new KeyValueDefinition(Resource.Layout.definition_keyvalue, parent, androidBindingContext);

                case ViewType.LastMessageHeader:
                    return new LastMessageHeaderDefinition(Resource.Layout.definition_lastmessageheader, parent, androidBindingContext);

                case ViewType.LastMessage:
                    return new LastMessageDefinition(Resource.Layout.definition_lastmessage, parent, androidBindingContext);

                case ViewType.ClickableRow:
                    return new ClickableRowDefinition(Resource.Layout.definition_clickablerow, parent, androidBindingContext);

                case ViewType.Value:
                    return new ValueRowDefinition(Resource.Layout.definition_valuerow, parent, androidBindingContext);

                // HistoryAdapter emits this with the whole Section as data, only for sections with
                // a non-empty title.
                case ViewType.HistoryHeader:
                    return new HeaderDefinition(Resource.Layout.definition_historyheader, parent, androidBindingContext);

                case ViewType.HistoryItem:
                    return new HistoryDefinition(Resource.Layout.definition_historyitem, parent, androidBindingContext);

                // HistoryAdapter keeps at most one of these, as the last row, while its view model
                // reports that more can load.
                case ViewType.MoreLoader:
                    return new MoreLoaderDefinition(Resource.Layout.definition_moreloader, parent, androidBindingContext);

                case ViewType.SmallLocationPhoto:
                    return new SmallLocationPhotoDefinition(Resource.Layout.definition_smalllocationphoto, parent, androidBindingContext);

                // BigLocationPhotoAdapter emits one of these per non-null source item.
                case ViewType.BigLocationPhoto:
                    return new BigLocationPhotoDefinition(Resource.Layout.definition_biglocationphoto, parent, androidBindingContext);

                // LocationDetailDefinitionAdapter always puts a spacer with the value 10 right
                // before this row.
                case ViewType.LocationDetailShowAllRow:
                    return new LocationDetailShowAllDefinition(Resource.Layout.definition_locationdetail_showall, parent, androidBindingContext);

                case ViewType.LocationSearchHeader:
                    return new LocationSearchHeaderDefinition(Resource.Layout.definition_locationsearch_header, parent, androidBindingContext);

                case ViewType.LocationSearchItem:
                    return new LocationSearchItemDefinition(Resource.Layout.definition_locationsearch_item, parent, androidBindingContext);

                // Each of the 35 enum members has a case above, so only an int outside the enum,
                // such as 35 or -1, reaches this throw.
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewType), viewType, null);
            }
        }

        /// <summary>
        /// Members take implicit values from 0 in declaration order, so SessionQuestionInput is 0
        /// and SpaceRow is 9; inserting or reordering members renumbers the ones after them, which
        /// stays consistent only while every producer and the switch above use the enum rather than
        /// raw numbers. The order here need not match the case order above.
        /// </summary>
        public enum ViewType
        {
            SessionQuestionInput,
            SessionQuestionLength,
            Button,
            BorderButton,
            SettingsSubscriptionInfoRow,
            SettingsRow,
            InvoiceRow,
            SettingsHeader,
            CheckBoxRow,
            SpaceRow,
            SettingsKeyValueRow,
            AddPhoneNumberRow,
            InputRow,
            PhoneNumberEditRow,
            SettingsEditHeader,
            LocationDetailHeader,
            LocationDetailDescriptionRow,
            LocationDetailContactRow,
            LocationDetailServiceRow,
            LocationDetailGroundPlanRow,
            LocationDetailContactInformationRow,
            Divider,
            KeyValue,
            Value,
            LastMessageHeader,
            LastMessage,
            ClickableRow,
            HistoryHeader,
            HistoryItem,
            MoreLoader,
            SmallLocationPhoto,
            BigLocationPhoto,
            LocationDetailShowAllRow,
            LocationSearchHeader,
            LocationSearchItem,
        }
    }
}
