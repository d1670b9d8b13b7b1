/*
 * Shows the pin codes of a transaction as one untitled section, with a value row for each code
 * followed by a divider row. The transaction arrives through Prepare and is saved to the bundle as
 * JSON and restored from it, so Initialize can rebuild the rows after the view model is recreated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class TransactionPincodesViewModel : BaseViewModel<Transaction>
    {
        Transaction _parameter;
        List<Section> _sections;

        public override void Prepare(Transaction parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        /// <summary>
        /// Restoring goes through Prepare, so Initialize reads the same field either way. The
        /// bundle must contain the key written by SaveStateToBundle.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(JsonConvert.DeserializeObject<Transaction>(state.Data["parameter"]));
        }
        

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            var models = new List<BaseModel>();

            // PinCodes must be non-null, and an empty list gives a section with no rows. A divider
            // follows every code including the last, so two codes give four rows: value, divider,
            // value, divider.
            foreach (var pincode in _parameter.PinCodes)
            {
                models.Add(new ValueRowModel(pincode));
                models.Add(new DeviderRowModel());
            }
            
            Sections = new List<Section>
            {
                new Section { Items = models }
            };
        }

        public override string GetTitle()
        {
            return "Pincodes".Localize();
        }

        /// <summary>
        /// A single back button bound to CloseCommand, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }
    }
}
