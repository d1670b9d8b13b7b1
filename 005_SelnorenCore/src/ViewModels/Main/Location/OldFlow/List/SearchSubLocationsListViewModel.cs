/*
 * Shows the sub-locations of one top-level group, received as navigation input. Prepare stores the
 * list, and the list is also saved to the state bundle as JSON under "parameter" and read back on
 * reload, so GetDataAsync can rebuild the rows. Each SimpleLocation becomes its own LocationModel,
 * and the base class handles search. Selecting a row opens StartStop, but only when a saved
 * account exists.
 */
using Selnoren.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Core.Extensions;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models;
using MvvmCross.Commands;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Models.UI.Menu;
using Newtonsoft.Json;


namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.List
{
    public class SearchSubLocationsListViewModel : BaseSearchLocationsListViewModel,
        MvvmCross.ViewModels.IMvxViewModel<List<SimpleLocation>>
    {
        private List<SimpleLocation> _locations;

        public void Prepare(List<SimpleLocation> parameter)
        {
            _locations = parameter;
        }

        protected override void SaveStateToBundle(MvvmCross.ViewModels.IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The bundle key "parameter" must match the key read in ReloadFromBundle.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_locations);
        }

        protected override void ReloadFromBundle(MvvmCross.ViewModels.IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _locations = JsonConvert.DeserializeObject<List<SimpleLocation>>(state.Data["parameter"]);
        }

        public override async Task<List<LocationModel>> GetDataAsync()
        {
            // Wraps each SimpleLocation one-to-one, so the number of rows equals the number of
            // sub-locations passed in.
            return _locations.Select(x => new LocationModel(x)).ToList();
        }

        public override IMvxCommand<LocationModel> SelectedCommand => new MvxCommand<LocationModel>(async obj =>
        {

            // Any exception from the account lookup or from navigation is caught and passed to
            // HandleExceptionAsync.
            try
            {
                if (await LocalStorage.GetSavedAccountAsync() == null)
                {
                    DialogService.Alert(ExceptionCode.ACCOUNT_REQUIRED.ToString().Localize());
                    return;
                }

                await NavigateAsync<StartStopViewModel, string>(obj.SimpleLocation.ExternalId);
            }
            catch (Exception ex)
            {
                HandleExceptionAsync(ex);
            }
        });
    }
}
