/*
 * Shows one ground-plan image; Prepare copies the thumbnail's Url into ImagePath for the view to
 * bind to.
 */
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Apps.Domain.API;


namespace Selnoren.Core.ViewModels.Main.Location
{
    public class GroundPlanViewModel : BaseViewModel<ThumbnailObject>
    {

        #region overrides

        /// <summary>
        /// Only the Url of the passed thumbnail is kept, so the parameter must be non-null.
        /// </summary>
        public override void Prepare(ThumbnailObject parameter)
        {
            base.Prepare();
            ImagePath = parameter.Url;
        }

        #endregion

        #region Properties

        private string _imagePath;
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                RaisePropertyChanged(() => ImagePath);
            }
        }

        #endregion
    }
}
