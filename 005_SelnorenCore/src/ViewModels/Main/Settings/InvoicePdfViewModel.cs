/*
 * Downloads and shows the PDF of one invoice, identified by the invoice number string received
 * through navigation. Prepare and the bundle overrides keep that number. Initialize starts the
 * download through TaskNotifier without awaiting it, and stores the bytes in Pdf. The Print and
 * Save menu commands do nothing while Pdf is null. Print publishes a PrintMessageModel for a
 * subscriber to handle, and Save requests storage-write permission and writes the bytes through
 * IDeviceService.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class InvoicePdfViewModel : BaseViewModel<string>
    {
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// The messenger carries print requests, and the device service performs the file write.
        /// </summary>
        public InvoicePdfViewModel(IMvxMessenger mvxMessenger, IDeviceService deviceService)
        {
            _mvxMessenger = mvxMessenger;
            _deviceService = deviceService;
        }

        #region Private variables

        private string _invoiceNumber;
        private byte[] _pdf;
        #endregion

        #region Parameters

        public override void Prepare(string parameter)
        {
            _invoiceNumber = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // The number is already a string, so it is stored directly without JSON.
            bundle.Data["parameter"] = _invoiceNumber;
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            Prepare(state.Data["parameter"]);
        }
        public override async Task Initialize()
        {
            await base.Initialize();

            // The download runs in the background, and Pdf stays null until it completes or fails;
            // failures go to HandleExceptionAsync.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                Pdf = await AccountService.GetInvoiceFileAsync(_invoiceNumber);
            },
            HandleExceptionAsync);
        }
        #endregion

        #region Bindable Properties
        /// <summary>
        /// Raising PropertyChanged lets the bound view show the document once the bytes arrive. A
        /// null value also disables Print and Save.
        /// </summary>
        public byte[] Pdf
        {
            get => _pdf;
            set
            {
                _pdf = value;
                RaisePropertyChanged(() => Pdf);
            }
        }
        #endregion

        /// <summary>
        /// Returns a back item on the left plus Print and Download actions on the right on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
                new MenuItem
                {
                    Command = PrintCommand,
                    AndroidPosition = AndroidPosition.Default,
                    IOSPosition = IOSPosition.Right,
                    Icon = MenuItemIcon.Print
                },
                new MenuItem
                {
                    Command = SaveCommand,
                    AndroidPosition = AndroidPosition.Default,
                    IOSPosition = IOSPosition.Right,
                    Icon = MenuItemIcon.Download
                }
            };
        }

        #region Bindable Commands

        public IMvxCommand PrintCommand => new MvxCommand(async () =>
        {
            if (Pdf == null)
                return;

            // The message carries this view model, so a subscriber can reach Pdf through it.
            _mvxMessenger.Publish(new Core.Messages.PrintMessageModel(this));
        });

        public IMvxCommand SaveCommand => new MvxCommand(async () =>
        {
            if (Pdf == null)
                return;

            try
            {
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();

                // The file name joins the app name and invoice number, so application "App" and
                // invoice "123" give "App_123.pdf". SaveFile's bool result picks the success or
                // failure alert.
                if (status == PermissionStatus.Granted)
                    DialogService.Alert(_deviceService.SaveFile(Pdf, AppSettings.ApplicationName + "_" + _invoiceNumber + ".pdf", "application/pdf") ? "FileSaved".Localize() : "FileCouldNotBeSaved".Localize());
                else
                    DialogService.Alert("NoStorageWritePermissions".Localize());
            }
            catch (Exception ex)
            {
                // Exceptions from the permission request or the save are passed on rather than
                // crashing the command. The returned task is not awaited.
                HandleExceptionAsync(ex);
            }
        });
        #endregion

        #region Labels        
        public override string GetTitle() => "Invoice".Localize() + ": " + _invoiceNumber;
        #endregion
    }
}
