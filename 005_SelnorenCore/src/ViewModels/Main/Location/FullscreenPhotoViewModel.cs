/*
 * Shows a set of photos full screen, starting at a chosen photo, and keeps a "current/total"
 * position label in step with index messages published elsewhere over the MvvmCross messenger.
 * Prepare takes the photo list and the start index from the navigation tuple. ViewAppeared opens
 * the message subscription and ViewDisappearing closes it.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Selnoren.Apps.Domain;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Core.ViewModels.Main.Location
{
    public class FullscreenPhotoViewModel : BaseViewModel<Tuple<List<PhotoModel>, int>>
    {

        private readonly IMvxMessenger _mvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private MvxSubscriptionToken _tokenSelectedIndex;

        #region overrides
        /// <summary>
        /// Item1 is the photo list and Item2 the zero-based start index. The label is one-based, so
        /// index 2 of 5 photos reads "3/5". Item1 must be non-null because its Count is read here.
        /// </summary>
        public override void Prepare(Tuple<List<PhotoModel>, int> parameter)
        {
            base.Prepare();
            SelectedIndex = parameter.Item2;
            DataSource = parameter.Item1;
            SelectedIndexLabel = $"{SelectedIndex + 1}/{DataSource.Count}";
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            // Each message rebuilds only the label from its own index. SelectedIndex keeps the
            // value set in Prepare, and the total still comes from DataSource.Count.
            _tokenSelectedIndex = _mvxMessenger.Subscribe<PhotoIndexMessageModel>(obj =>
            {
                SelectedIndexLabel = $"{obj.SelectedIndex + 1}/{DataSource.Count}";
            });
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // The token is null if ViewAppeared never ran, so the guard keeps Unsubscribe from
            // getting a null token.
            if (_tokenSelectedIndex != null)
            {
                _mvxMessenger.Unsubscribe<PhotoIndexMessageModel>(_tokenSelectedIndex);
            }
        }

        #endregion

        #region Properties

        private string _selectedIndexLabel;
        public string SelectedIndexLabel
        {
            get => _selectedIndexLabel;
            set
            {
                _selectedIndexLabel = value;
                RaisePropertyChanged(() => SelectedIndexLabel);
            }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                RaisePropertyChanged(() => SelectedIndex);
            }
        }

        private List<PhotoModel> _dataSource;
        public List<PhotoModel> DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                RaisePropertyChanged(() => DataSource);
            }
        }

        #endregion


        /// <summary>
        /// A single back-style close item, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>()
            {
                new MenuItem{ Command = CloseCommand, TranslationKey = "Close", Icon = MenuItemIcon.Back, IOSPosition = IOSPosition.Left, AccessibilityIdentifier = "Nav_Btn_Back" }
            };
        }
    }
}
