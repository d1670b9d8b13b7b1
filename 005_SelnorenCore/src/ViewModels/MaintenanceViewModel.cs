/*
 * Shows a maintenance screen and polls the platform once a minute, moving to the login screen once
 * the returned status says the screen should no longer show. Prepare takes the first response from
 * navigation; the constructor and ViewAppearing start a timer whose ticks call GetStatus, and
 * ViewDisappearing stops it. Each poll whose response still has Show true replaces
 * MaintenanceResponse, whose change notification lets bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Login;
using MvvmCross;
using MvvmCross.Commands;
using Timer = System.Timers.Timer;

namespace Selnoren.Core.ViewModels
{
    public class MaintenanceViewModel : BaseViewModel<MaintenanceResponse>
    {
        private Timer _timer;
        
        #region Properties

        private MaintenanceResponse _maintenanceResponse;
        public MaintenanceResponse MaintenanceResponse 
        {
            get { return _maintenanceResponse;}
            set { _maintenanceResponse = value; RaisePropertyChanged(nameof(MaintenanceResponse));}
        }
        #endregion

        public override void Prepare(MaintenanceResponse parameter)
        {
            MaintenanceResponse = parameter;
        }
        
        #region Constructors

        public MaintenanceViewModel()
        {
            // 60*1000 milliseconds gives one status poll per minute.
            _timer = new Timer(60*1000);
            _timer.Elapsed += async (sender, args) =>
            {
                await GetStatus();
            };
            _timer.Start();
        }

        private async Task GetStatus()
        {
            try
            {
                var response = await PlatformService.GetMaintenanceStatusAsync();
                // A null response leaves the shown state unchanged; only an explicit Show of false
                // navigates away, and the return keeps that response from being stored.
                if (response != null && !response.Show)
                {
                    await NavigateAsync<LoginViewModel>();
                    return;
                }

                if (response != null)
                    MaintenanceResponse = response;
            }
            catch (Exception e)
            {
                // Failures are only logged, so the repeating timer simply tries again on its next
                // tick.
                Console.WriteLine(e);
            }
        }
        
        #endregion
        
        #region IBaseViewModel

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            _timer?.Stop();
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            // The earlier timer is stopped before being replaced so two timers never poll
            // together; the final call polls at once instead of waiting a minute.
            _timer?.Stop();
            _timer = new Timer(60*1000);
            _timer.Elapsed += async (sender, args) =>
            {
                await GetStatus();
            };
            _timer.Start();
            await GetStatus();
        }

        public override string GetTitle()
        {
            return "Maintenance";
        }

        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Icon = MenuItemIcon.None,
                    IOSPosition = IOSPosition.Left
                }
            };
        }

        #endregion

    }
}
