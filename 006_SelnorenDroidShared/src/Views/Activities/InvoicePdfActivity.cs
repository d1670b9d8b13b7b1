/*
 * Shows a PDF supplied by InvoicePdfViewModel in a Syncfusion viewer and prints it on request.
 * OnCreate inflates the layout, locks the viewer down, and binds the document, menu, title and
 * loader to the view model. While the activity is resumed, a messenger subscription to
 * PrintMessageModel triggers printing of the loaded document.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Selnoren.Core.Messages;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Model.Binding;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using Syncfusion.SfPdfViewer.Android;
using System.IO;

namespace Selnoren.Droid.Shared.Views.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class InvoicePdfActivity : BaseActivity<InvoicePdfViewModel>
    {
        /// <summary>
        /// Holds the print subscription; the messenger keeps it alive only while this token is
        /// undisposed.
        /// </summary>
        private MvxSubscriptionToken _token;
        private SfPdfViewer _sfPdf;

        public byte[] Pdf
        {
            // The getter always returns null because the property only receives the one-way
            // binding.
            get { return null; }
            set
            {
                // Bytes arriving before the viewer is found are dropped, so _sfPdf must be
                // assigned before set.Apply runs.
                if (value == null || _sfPdf == null)
                {
                    return;
                }

                try
                {
                    // If the bytes cannot be loaded, the exception is swallowed and the viewer
                    // keeps its previous content.
                    _sfPdf.LoadDocument(new MemoryStream(value));
                }
                catch (System.Exception)
                {
                }
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            LayoutInflater.Inflate(Resource.Layout.activity_pdfviewer, ContentView, true);

            var set = this.CreateBindingSet<InvoicePdfActivity, InvoicePdfViewModel>();

            _sfPdf = FindViewById<SfPdfViewer>(Resource.Id.sfpdf);
            // Ink annotation is enabled, while the toolbar, search, bookmarks, links, page flip
            // and the selection menu are all turned off.
            _sfPdf.AnnotationMode = AnnotationMode.Ink;
            _sfPdf.BookmarkNavigationEnabled = false;
            _sfPdf.AllowHyperlinkNavigation = false;
            _sfPdf.IsTextSearchEnabled = false;
            _sfPdf.Toolbar.Enabled = false;
            _sfPdf.IsPageFlipEnabled = false;
            _sfPdf.TextSelectionSettings = new TextSelectionSettings() { ShowContextMenu = false };

            set.Bind().For(v => v.Pdf).To(vm => vm.Pdf).OneWay();
            set.Bind().For(v => v.MenuItems).To(vm => vm.MenuItems).OneWay();
            set.Bind().For(v => v.Title).To(vm => vm.ViewTitle).OneWay();
            // The loader's visibility follows the view model's running task, and Int32Conversion
            // converts the boolean for the view.
            set.Bind().For(v => v.LoaderVisible).To(vm => vm.TaskNotifier.IsNotCompleted).OneWay().WithConversion<Int32Conversion>();

            set.Apply();
        }

        private void DeliveryAction(PrintMessageModel obj)
        {
            _sfPdf?.Print();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Disposing the old token first means repeated resumes keep only one subscription.
            _token?.Dispose();
            _token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<PrintMessageModel>(DeliveryAction);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnDestroy()
        {
            // The subscription outlives OnPause and is released only here.
            _token?.Dispose();

            base.OnDestroy();
        }
    }
}
