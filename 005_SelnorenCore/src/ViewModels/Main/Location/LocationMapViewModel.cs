/*
 * Runs a map screen of locations. Every filter control writes into one query object,
 * _filteredGpsLocation: the filter tiles, the numeric limit fields, the stay picker, the status
 * toggle and the area search. SetMapContent sends that query to the location service and publishes
 * messages telling the native map to redraw its markers. Picking a marker runs
 * ShowLocationDetails, which loads the details, builds the information and services list sections
 * and switches the visible pane, then loads services and transactions for booking and connector
 * navigation. Map-ready events arrive through a messenger subscription that ViewAppearing adds and
 * ViewDisappearing drops, and NeedsRefresh decides whether coming back to the screen reloads the
 * map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Models.Dialog;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.Location
{
    /// <summary>
    /// All screen state lives in bindable properties. Each setter stores the value and raises a
    /// change notification so the bound view updates, and several setters also change the query or
    /// another property as a side effect.
    /// </summary>
    public class LocationMapViewModel : BaseViewModel
    {
        #region Filters Properties

        /// <summary>
        /// Tiles of the facilities tab, rebuilt by SetFacilityFilters.
        /// FacilityFilterSelectedCommand toggles each tile's Selected flag, and AddPropToFilter
        /// copies that flag into the query.
        /// </summary>
        private List<FilterLocationModel> _facilitiyFilterModels;
        public List<FilterLocationModel> FacilitiyFilterModels
        {
            get => _facilitiyFilterModels;
            set
            {
                _facilitiyFilterModels = value;
                RaisePropertyChanged(nameof(FacilitiyFilterModels));
            }
        }

        /// <summary>
        /// Tiles of the terrain tab, rebuilt by SetTerrainFilters and toggled through
        /// TerrainFilterSelectedCommand.
        /// </summary>
        private List<FilterLocationModel> _terrainFilterModels;
        public List<FilterLocationModel> TerrainFilterModels
        {
            get => _terrainFilterModels;
            set
            {
                _terrainFilterModels = value;
                RaisePropertyChanged(nameof(TerrainFilterModels));
            }
        }

        /// <summary>
        /// Tiles of the surroundings tab, rebuilt by SetSurroundingsFilters and toggled through
        /// SurroundingsFilterSelectedCommand.
        /// </summary>
        private List<FilterLocationModel> _surroundingFilterModels;
        public List<FilterLocationModel> SurroundingsFilterModels
        {
            get => _surroundingFilterModels;
            set
            {
                _surroundingFilterModels = value;
                RaisePropertyChanged(nameof(SurroundingsFilterModels));
            }
        }

        /// <summary>
        /// A count followed by the localized word for selected. It is recounted over
        /// FacilitiyFilterModels on every toggle and set back to zero by SetFacilityFilters.
        /// </summary>
        private string _facilitiyFilterSelectedLabel;
        public string FacilitiyFilterSelectedLabel
        {
            get => _facilitiyFilterSelectedLabel;
            set
            {
                _facilitiyFilterSelectedLabel = value;
                RaisePropertyChanged(nameof(FacilitiyFilterSelectedLabel));
            }
        }

        private string _terrainFilterSelectedLabel;
        public string TerrainFilterSelectedLabel
        {
            get => _terrainFilterSelectedLabel;
            set
            {
                _terrainFilterSelectedLabel = value;
                RaisePropertyChanged(nameof(TerrainFilterSelectedLabel));
            }
        }

        private string _surroundingsFilterSelectedLabel;
        public string SurroundingsFilterSelectedLabel
        {
            get => _surroundingsFilterSelectedLabel;
            set
            {
                _surroundingsFilterSelectedLabel = value;
                RaisePropertyChanged(nameof(SurroundingsFilterSelectedLabel));
            }
        }

        /// <summary>
        /// Whether the filter panel is open. OpenCloseFilterCommand flips it and reloads the map
        /// when the panel closes.
        /// </summary>
        private bool _filterVisible;
        public bool FilterVisible
        {
            get => _filterVisible;
            set
            {
                _filterVisible = value;
                RaisePropertyChanged(nameof(FilterVisible));
            }
        }

        /// <summary>
        /// This flag and the two after it are kept exclusive by FilterTypeViewCommand, which turns
        /// one on and the other two off.
        /// </summary>
        private bool _filterFacilitiesVisible;
        public bool FilterFacilitiesVisible
        {
            get => _filterFacilitiesVisible;
            set
            {
                _filterFacilitiesVisible = value;
                RaisePropertyChanged(nameof(FilterFacilitiesVisible));
            }
        }

        private bool _filterTerrainVisible;
        public bool FilterTerrainVisible
        {
            get => _filterTerrainVisible;
            set
            {
                _filterTerrainVisible = value;
                RaisePropertyChanged(nameof(FilterTerrainVisible));
            }
        }

        private bool _filterSurroundingsVisible;
        public bool FilterSurroundingsVisible
        {
            get => _filterSurroundingsVisible;
            set
            {
                _filterSurroundingsVisible = value;
                RaisePropertyChanged(nameof(FilterSurroundingsVisible));
            }
        }

        /// <summary>
        /// Raw text of the two numeric limit fields. Their public setters also parse this text into
        /// the query.
        /// </summary>
        private string _maxNumberPlaces;
        

        private string _maxCamperLength;
        

        /// <summary>
        /// Display name of the chosen stay duration. The numeric value goes to
        /// _filteredGpsLocation.LenghtOfStay separately.
        /// </summary>
        private string _maxStay;
        

        #endregion

        #region MaxNumberOfPlaces Properties
        public string MaxNumberPlaces
        {
            get => _maxNumberPlaces;
            set
            {
                _maxNumberPlaces = value;
                // Text that is not a whole number, including empty or null text, clears the
                // limit. This writes straight into the query filter, so it
                // needs _filteredGpsLocation to be non-null.
                _filteredGpsLocation.MaxPlaces = int.TryParse(value, out var places) ? places : (int?)null;
                RaisePropertyChanged(nameof(MaxNumberPlaces));
            }
        }
        #endregion
        #region MaxCamperLength Properties
        public string MaxCamperLength
        {
            get => _maxCamperLength;
            set
            {
                _maxCamperLength = value;
                // This is the same rule as MaxNumberPlaces: text that is not a whole number,
                // including empty or null text, clears the length limit in the query.
                _filteredGpsLocation.MaxLength = int.TryParse(value, out var length) ? length : (int?)null;
                RaisePropertyChanged(nameof(MaxCamperLength));
            }
        }
        #endregion
        #region MaxStay Properties

        /// <summary>
        /// Choices offered by the stay picker, loaded once in Initialize from LocalizationHelper.
        /// </summary>
        private List<StayDuration> _stayDurations;

        /// <summary>
        /// Only stores display text and, unlike the two limit fields, leaves the query alone. Code
        /// that changes the stay must also set LenghtOfStay, as MaxDurationClickCommand and
        /// SetTerrainFilters do.
        /// </summary>
        public string MaxStay
        {
            get => _maxStay;
            set
            {
                _maxStay = value;
                RaisePropertyChanged(nameof(MaxStay));
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the facility tiles from new models and resets the count label to zero. Each
        /// tile gets the same toggle command plus a default and an enabled image. Every new tile's
        /// Selected state is then pushed into the query, so the query fields these tiles cover
        /// follow the fresh models rather than earlier choices.
        /// </summary>
        private void SetFacilityFilters()
        {
            FacilitiyFilterSelectedLabel = $@"0 {StringExtensions.Localize("Selected")}";
            FacilitiyFilterModels = new List<FilterLocationModel>
            {
                new FilterLocationModel(FilterOptions.DogsAllowed, StringExtensions.Localize("DogsAllowed"), _imageService.FilterDogsAllowedDefault, _imageService.FilterDogsAllowedEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.WheelchairFriendly, StringExtensions.Localize("WheelchairFriendly"), _imageService.FilterWheelchairFriendlyDefault, _imageService.FilterWheelchairFriendlyEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.TrashCan, StringExtensions.Localize("WasteDisposal"), _imageService.FilterTrashCanDefault, _imageService.FilterTrashCanEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.GasAcces, StringExtensions.Localize("GasAccess"), _imageService.FilterGassAccesDefault, _imageService.FilterGassAccesEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Wifi, @"WIFI", _imageService.FilterWifiDefault, _imageService.FilterWifiEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Laundry, StringExtensions.Localize("Laundry"), _imageService.FilterLaundryDefault, _imageService.FilterLaundryEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Shower, StringExtensions.Localize("Shower"), _imageService.FilterShowerDefault, _imageService.FilterShowerEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Toilet, StringExtensions.Localize("Toilet"), _imageService.FilterToiletDefault, _imageService.FilterToiletEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Electricity, StringExtensions.Localize("Electricity"), _imageService.FilterElectricityDefault, _imageService.FilterElectricityEnabled, FacilityFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.Water, StringExtensions.Localize("Water"), _imageService.FilterWaterDefault, _imageService.FilterWaterEnabled, FacilityFilterSelectedCommand)
            };
            // ForEach runs AddPropToFilter once per tile. A tile that is not selected sets its
            // query field to null, which removes that condition from the search.
            FacilitiyFilterModels.ForEach(AddPropToFilter);
        }

        /// <summary>
        /// Rebuilds the terrain tiles like SetFacilityFilters and also clears the three terrain
        /// inputs. Setting MaxCamperLength and MaxNumberPlaces to null goes through their setters,
        /// where TryParse fails and the query limits become null. MaxStay only holds text, so the
        /// stay value in the query is cleared on its own below.
        /// </summary>
        private void SetTerrainFilters()
        {
            TerrainFilterSelectedLabel = $@"0 {StringExtensions.Localize("Selected")}";
            TerrainFilterModels = new List<FilterLocationModel>
            {
                new FilterLocationModel(FilterOptions.TerrainEnclosed, StringExtensions.Localize("TerrainEnclosed"), _imageService.FilterTerrainEnclosedDefault, _imageService.FilterTerrainEnclosedEnabled, TerrainFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.TerrainIlluminated, StringExtensions.Localize("TerrainIlluminated"), _imageService.FilterTerrainIlluminatedDefault, _imageService.FilterTerrainIlluminatedEnabled, TerrainFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.TerrainGrass, StringExtensions.Localize("TerrainGrass"), _imageService.FilterTerrainGrassDefault, _imageService.FilterTerrainGrassEnabled, TerrainFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.TerrainGrassHardened, StringExtensions.Localize("TerrainGrassHardened"), _imageService.FilterTerrainGrassHardenedDefault, _imageService.FilterTerrainGrassHardenedEnabled, TerrainFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.TerrainHardened, StringExtensions.Localize("TerrainHardened"), _imageService.FilterTerrainHardenedDefault, _imageService.FilterTerrainHardenedEnabled, TerrainFilterSelectedCommand)
            };
            // Each surface tile that is not selected removes its own value from Surface, and once
            // the list is empty Surface becomes null.
            TerrainFilterModels.ForEach(AddPropToFilter);
            MaxCamperLength = null;
            MaxNumberPlaces = null;
            MaxStay = null;
            // Needed because the MaxStay setter does not touch the query.
            _filteredGpsLocation.LenghtOfStay = null;
        }

        /// <summary>
        /// Same pattern for the two surroundings tiles: new models, a zero count label, then each
        /// tile's state written into the query.
        /// </summary>
        private void SetSurroundingsFilters()
        {
            SurroundingsFilterSelectedLabel = $@"0 {StringExtensions.Localize("Selected")}";
            SurroundingsFilterModels = new List<FilterLocationModel>
            {
                new FilterLocationModel(FilterOptions.SurroundingGroceryStores, StringExtensions.Localize("NearbyGroceryStores"), _imageService.FilterSurroundingGroceryStoresDefault, _imageService.FilterSurroundingGroceryStoresEnabled, SurroundingsFilterSelectedCommand),
                new FilterLocationModel(FilterOptions.SurroundingRestaurants, StringExtensions.Localize("NearbyRestaurants"), _imageService.FilterSurroundingRestaurantsDefault, _imageService.FilterSurroundingRestaurantsEnabled, SurroundingsFilterSelectedCommand)
            };
            SurroundingsFilterModels.ForEach(AddPropToFilter);
        }

        /// <summary>
        /// Maps one tile's Selected flag onto the matching field of _filteredGpsLocation. Yes/no
        /// fields become true when selected and null, not false, when cleared, so an unselected
        /// tile never excludes locations. Availability fields get the array of Available and
        /// Limited when selected, so a location at either level matches. Surface tiles add or
        /// remove their own value in the shared Surface list.
        /// </summary>
        private void AddPropToFilter(FilterLocationModel filter)
        {
            // One array instance is shared by every availability field set during this call.
            var val = new[]{EFacilityAvailability.Available, EFacilityAvailability.Limited};
            switch (filter.FilterOptions)
            {
                case FilterOptions.DogsAllowed:
                    // Example: selecting gives DogsAllowed = true. A second toggle makes the field
                    // null, so the search ignores dogs entirely.
                    _filteredGpsLocation.DogsAllowed = filter.Selected ? filter.Selected : (bool?) null;
                    break;
                case FilterOptions.WheelchairFriendly:
                    _filteredGpsLocation.FacilitiesForDisabled = filter.Selected ? filter.Selected : (bool?) null;
                    break;
                case FilterOptions.Electricity:
                    _filteredGpsLocation.Electricity = filter.Selected? val  : null;
                    break;
                case FilterOptions.Water:
                    _filteredGpsLocation.Tapwater = filter.Selected? val  : null;
                    break;
                case FilterOptions.GasAcces:
                    _filteredGpsLocation.GasAccess = filter.Selected? val  : null;
                    break;
                case FilterOptions.Wifi:
                    _filteredGpsLocation.Wifi = filter.Selected? val  : null;
                    break;
                case FilterOptions.TrashCan:
                    _filteredGpsLocation.WasteDisposal = filter.Selected? val  : null;
                    break;
                case FilterOptions.Toilet:
                    _filteredGpsLocation.Toilets = filter.Selected? val  : null;
                    break;
                case FilterOptions.Shower:
                    _filteredGpsLocation.Showers = filter.Selected? val  : null;
                    break;
                case FilterOptions.Laundry:
                    _filteredGpsLocation.Laundry = filter.Selected? val  : null;
                    break;
                case FilterOptions.TerrainIlluminated:
                    _filteredGpsLocation.IlluminatedTerrain = filter.Selected ? filter.Selected : (bool?)null;
                    break;
                case FilterOptions.TerrainEnclosed:
                    _filteredGpsLocation.EnclosedTerrain = filter.Selected ? filter.Selected : (bool?)null;
                    break;
                case FilterOptions.TerrainGrass:
                {
                    // Surface is null while no surface tile is on, so an empty list is made before
                    // it is copied.
                    if (_filteredGpsLocation.Surface == null)
                    {
                        _filteredGpsLocation.Surface = new List<TerrainSurfaceObject>();
                    }
                    if (filter.Selected)
                    {
                        // The list is copied with ToList, changed, and assigned back, so Surface
                        // always receives a new list object rather than an in-place edit.
                        var list = _filteredGpsLocation.Surface.ToList();
                        list.Add(new TerrainSurfaceObject{Value = "GRASS"});
                        _filteredGpsLocation.Surface = list;
                    }
                    else
                    {
                        var list = _filteredGpsLocation.Surface.ToList();
                        // RemoveAll drops every entry with this value, so several equal entries
                        // would all go at once.
                        list.RemoveAll(x => x.Value == "GRASS");
                        _filteredGpsLocation.Surface = list;
                    }
                    // An empty list goes back to null so the query carries no surface condition.
                    // Example: turning grass on gives one entry; turning it off leaves zero
                    // entries and Surface becomes null.
                    if (!_filteredGpsLocation.Surface.Any())
                    {
                        _filteredGpsLocation.Surface = null;
                    }
                    break;
                }
                // Same add, remove and empty-to-null steps as the grass case, using this tile's
                // own surface value.
                case FilterOptions.TerrainGrassHardened:
                {
                    if (_filteredGpsLocation.Surface == null)
                    {
                        _filteredGpsLocation.Surface = new List<TerrainSurfaceObject>();
                    }
                    if (filter.Selected)
                    {
                        var list = _filteredGpsLocation.Surface.ToList();
                        list.Add(new TerrainSurfaceObject{Value = "GRASS_HARDENED"});
                        _filteredGpsLocation.Surface = list;
                    }
                    else
                    {
                        var list = _filteredGpsLocation.Surface.ToList();
                        list.RemoveAll(x => x.Value == "GRASS_HARDENED");
                        _filteredGpsLocation.Surface = list;
                    }
                    if (!_filteredGpsLocation.Surface.Any())
                    {
                        _filteredGpsLocation.Surface = null;
                    }
                    break;
                }
                // Same steps again for the third surface value; the three surface cases share one
                // list, so any mix of them can be on together.
                case FilterOptions.TerrainHardened:
                {
                    if (_filteredGpsLocation.Surface == null)
                    {
                        _filteredGpsLocation.Surface = new List<TerrainSurfaceObject>();
                    }
                    if (filter.Selected)
                    {
                        var list = _filteredGpsLocation.Surface.ToList();
                        list.Add(new TerrainSurfaceObject{Value = "HARDENED"});
                        _filteredGpsLocation.Surface = list;
                    }
                    else
                    {
                        var list = _filteredGpsLocation.Surface.ToList();
                        list.RemoveAll(x => x.Value == "HARDENED");
                        _filteredGpsLocation.Surface = list;
                    }
                    if (!_filteredGpsLocation.Surface.Any())
                    {
                        _filteredGpsLocation.Surface = null;
                    }
                    break;
                }
                case FilterOptions.SurroundingGroceryStores:
                    _filteredGpsLocation.NearbyGroceryStores = filter.Selected ? filter.Selected : (bool?)null;
                    break;
                case FilterOptions.SurroundingRestaurants:
                    _filteredGpsLocation.NearbyRestaurants = filter.Selected ? filter.Selected : (bool?)null;
                    break;
                // These options have no query field here, so selecting them changes only the tile
                // and its count.
                case FilterOptions.DischargeWasteWater:
                case FilterOptions.DischargeCassetteToilet:
                case FilterOptions.Sport:
                default:
                    break;
            }
        }

        /// <summary>
        /// Each get builds a new command; a tile keeps the instance it was given when built.
        /// Running it flips the tile, recounts the label over all facility tiles, and then updates
        /// the query for that one tile. Example: with two tiles on, turning a third on makes the
        /// label read 3 followed by the localized word.
        /// </summary>
        public IMvxCommand<FilterLocationModel> FacilityFilterSelectedCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<FilterLocationModel>((FilterLocationModel filter) =>
                {
                    filter.Selected = !filter.Selected;
                    FacilitiyFilterSelectedLabel = $@"{FacilitiyFilterModels.Count(x => x.Selected)} {StringExtensions.Localize("Selected")}";
                    AddPropToFilter(filter);
                });
            }
        }

        /// <summary>
        /// Same toggle, recount and query update for terrain tiles, counting over
        /// TerrainFilterModels.
        /// </summary>
        public IMvxCommand<FilterLocationModel> TerrainFilterSelectedCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<FilterLocationModel>((FilterLocationModel filter) =>
                {
                    filter.Selected = !filter.Selected;
                    TerrainFilterSelectedLabel = $@"{TerrainFilterModels.Count(x => x.Selected)} {StringExtensions.Localize("Selected")}";
                    AddPropToFilter(filter);
                });
            }
        }

        /// <summary>
        /// Same toggle, recount and query update for surroundings tiles, counting over
        /// SurroundingsFilterModels.
        /// </summary>
        public IMvxCommand<FilterLocationModel> SurroundingsFilterSelectedCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<FilterLocationModel>((FilterLocationModel filter) =>
                {
                    filter.Selected = !filter.Selected;
                    SurroundingsFilterSelectedLabel = $@"{SurroundingsFilterModels.Count(x => x.Selected)} {StringExtensions.Localize("Selected")}";
                    AddPropToFilter(filter);
                });
            }
        }



        /// <summary>
        /// Switches the filter panel between its three tabs by showing one and hiding the other
        /// two. Any other value changes nothing.
        /// </summary>
        public IMvxCommand<FilterTypeView> FilterTypeViewCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<FilterTypeView>((FilterTypeView obj) =>
                {
                    switch (obj)
                    {
                        case FilterTypeView.Facilities:
                            FilterFacilitiesVisible = true;
                            FilterTerrainVisible = FilterSurroundingsVisible = false;
                            break;
                        case FilterTypeView.Terrain:
                            FilterTerrainVisible = true;
                            FilterFacilitiesVisible = FilterSurroundingsVisible = false;
                            break;
                        case FilterTypeView.Surroundings:
                            FilterSurroundingsVisible = true;
                            FilterFacilitiesVisible = FilterTerrainVisible = false;
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Resets only the tab passed in by rebuilding its tiles. The other tabs keep their
        /// selections and their query fields.
        /// </summary>
        public IMvxCommand<FilterTypeView> ResetCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<FilterTypeView>((FilterTypeView obj) =>
                {
                    switch (obj)
                    {
                        case FilterTypeView.Facilities:
                            SetFacilityFilters();
                            break;
                        case FilterTypeView.Terrain:
                            SetTerrainFilters();
                            break;
                        case FilterTypeView.Surroundings:
                            SetSurroundingsFilters();
                            break;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the stay picker, whose callback gets the chosen StayDuration or null. Null clears
        /// the query value and sets the shown text to empty, not null. Otherwise the name is shown
        /// and its Value goes into the query.
        /// </summary>
        public IMvxCommand MaxDurationClickCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() =>
                {
                    DialogService.ShowPickerDialogStayDuration(_stayDurations, stay =>
                    {
                        if (stay == null)
                        {
                            _filteredGpsLocation.LenghtOfStay = null;
                            MaxStay = string.Empty;
                            return;
                        }
                        MaxStay = stay.Name;
                        _filteredGpsLocation.LenghtOfStay = stay.Value;
                    });
                });
            }
        }

        private string _informationLabel;

        public string InformationLabel
        {
            get => _informationLabel;
            set
            {
                _informationLabel = value;
                RaisePropertyChanged(nameof(InformationLabel));
            }
        }
        private string _servicesLabel;

        public string ServicesLabel
        {
            get => _servicesLabel;
            set
            {
                _servicesLabel = value;
                RaisePropertyChanged(nameof(ServicesLabel));
            }
        }

        private string _photosLabel;

        public string PhotosLabel
        {
            get => _photosLabel;
            set
            {
                _photosLabel = value;
                RaisePropertyChanged(nameof(PhotosLabel));
            }
        }
        private string _routeLabel;

        public string RouteLabel
        {
            get => _routeLabel;
            set
            {
                _routeLabel = value;
                RaisePropertyChanged(nameof(RouteLabel));
            }
        }
        private string _bookingLabel;

        public string BookingLabel
        {
            get => _bookingLabel;
            set
            {
                _bookingLabel = value;
                RaisePropertyChanged(nameof(BookingLabel));
            }
        }
        private string _reviewsLabel;

        public string ReviewsLabel
        {
            get => _reviewsLabel;
            set
            {
                _reviewsLabel = value;
                RaisePropertyChanged(nameof(ReviewsLabel));
            }
        }

        /// <summary>
        /// True while the detail panel is shown. GetLocationDetails sets it after the details load
        /// and BackCommand clears it. ViewAppearing reloads the details on return only while this
        /// is still true.
        /// </summary>
        private bool _locationDetailVisible;

        public bool LocationDetailVisible
        {
            get => _locationDetailVisible;
            set
            {
                _locationDetailVisible = value;
                RaisePropertyChanged(nameof(LocationDetailVisible));
            }
        }
        /// <summary>
        /// The detail record of the shown location. GetInformationSections, the row builders and
        /// the contact commands all read it, so they work only after GetLocationDetails has set it.
        /// </summary>
        private LocationDetailsObject _locationDetail;

        public LocationDetailsObject LocationDetail
        {
            get => _locationDetail;
            set
            {
                _locationDetail = value;
                RaisePropertyChanged(nameof(LocationDetail));
            }
        }

        /// <summary>
        /// Thumbnails of the shown location, each wired to open full size or the photos pane.
        /// GoFullscreenPhotoCommand finds a photo by its position in this list.
        /// </summary>
        private List<PhotoModel> _photoModels;
        
        public List<PhotoModel> PhotoModels
        {
            get => _photoModels;
            set
            {
                _photoModels = value;
                RaisePropertyChanged(nameof(PhotoModels));
            }
        }

        /// <summary>
        /// InformationVisible, FacilitiesVisible, ReviewsVisible and ServicesViewVisible are
        /// switched together by LocationDetailTypeViewCommand.
        /// </summary>
        private bool _informationVisible;

        public bool InformationVisible
        {
            get => _informationVisible;
            set
            {
                _informationVisible = value;
                RaisePropertyChanged(nameof(InformationVisible));
            }
        }
        private bool _facilitiesVisible;

        public bool FacilitiesVisible
        {
            get => _facilitiesVisible;
            set
            {
                _facilitiesVisible = value;
                RaisePropertyChanged(nameof(FacilitiesVisible));
            }
        }
        private bool _reviewsVisible;

        public bool ReviewsVisible
        {
            get => _reviewsVisible;
            set
            {
                _reviewsVisible = value;
                RaisePropertyChanged(nameof(ReviewsVisible));
            }
        }
        private bool _photosVisible;

        public bool PhotosVisible
        {
            get => _photosVisible;
            set
            {
                _photosVisible = value;
                RaisePropertyChanged(nameof(PhotosVisible));
            }
        }

        /// <summary>
        /// Copied from the chosen marker's SimpleLocation in ShowLocationDetails, before the
        /// details are fetched.
        /// </summary>
        private bool _isLocationWithServices;

        public bool IsLocationWithServices
        {
            get
            {
                return _isLocationWithServices;
            }
            set
            {
                _isLocationWithServices = value;
                RaisePropertyChanged(nameof(IsLocationWithServices));
            }
        }

        private IEnumerable<Selnoren.Core.Models.List.Section> _informationSections;

        public IEnumerable<Selnoren.Core.Models.List.Section> InformationSections
        {
            get => _informationSections;
            set
            {
                _informationSections = value;
                RaisePropertyChanged(nameof(InformationSections));
            }
        }
        private IEnumerable<Selnoren.Core.Models.List.Section> _servicesSections;

        public IEnumerable<Selnoren.Core.Models.List.Section> ServicesSections
        {
            get => _servicesSections;
            set
            {
                _servicesSections = value;
                RaisePropertyChanged(nameof(ServicesSections));
            }
        }

        
        /// <summary>
        /// City and country joined for the panel header, built in GetLocationDetails.
        /// </summary>
        private string _cityCounty;
        public string CityCountry
        {
            get => _cityCounty;
            set
            {
                _cityCounty = value;
                RaisePropertyChanged(nameof(CityCountry));
            }
        }

        /// <summary>
        /// Inline photo viewer flag. Only GoFullscreenPhotoCommand on Android and
        /// HideFullscreenPhotoCommand change it.
        /// </summary>
        private bool _photoViewerVisible;
        public bool PhotoViewerVisible
        {
            get => _photoViewerVisible;
            set
            {
                _photoViewerVisible = value;
                RaisePropertyChanged(nameof(PhotoViewerVisible));
            }
        }

        /// <summary>
        /// Full image of the location's site map, or null when the detail has none.
        /// </summary>
        private PhotoModel _mapPhotoModel;
        public PhotoModel MapPhotoModel
        {
            get => _mapPhotoModel;
            set
            {
                _mapPhotoModel = value;
                RaisePropertyChanged(nameof(MapPhotoModel));
            }
        }

        private bool _mapPhotoViewerVisible;
        public bool MapPhotoViewerVisible
        {
            get => _mapPhotoViewerVisible;
            set
            {
                _mapPhotoViewerVisible = value;
                RaisePropertyChanged(nameof(MapPhotoViewerVisible));
            }
        }

        /// <summary>
        /// Start position for the inline viewer on Android, kept at zero or above.
        /// </summary>
        private int _selectedPhotoIndex;
        public int SelectedPhotoIndex
        {
            get => _selectedPhotoIndex;
            set
            {
                _selectedPhotoIndex = value;
                RaisePropertyChanged(nameof(SelectedPhotoIndex));
            }
        }

        /// <summary>
        /// Loads one location's details and fills the detail panel. The order inside the task
        /// matters. LocationDetail is set first because the photo, header and section builders read
        /// it. Then the pane is chosen and the panel is shown, and only after that are services
        /// loaded, so the panel can appear before the slower service call ends. With showServices
        /// the services pane opens and an extra LocationDetail message is published. Errors go to
        /// HandleExceptionAsync.
        /// </summary>
        private void GetLocationDetails(string locationId, bool showServices = false)
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Expands the panel; the Collapsed setter also picks the chevron image.
                Collapsed = false;
                LocationDetail = await _locationService.GetLocationDetailsAsync(locationId);
                // Each photo model gets the fullscreen command for a tap and the photos-pane
                // command as its second action.
                PhotoModels = LocationDetail.Thumbnails.Select(x => new PhotoModel(x, GoFullscreenPhotoCommand, ShowPhotosCommand)).ToList();
                MapPhotoModel = LocationDetail.LocationMap != null ? new PhotoModel(LocationDetail.LocationMap, null, null) : null;
                // Example: City set and Country empty gives the city alone. Both set gives the
                // city, a comma and the country. City empty gives the country.
                CityCountry = string.IsNullOrEmpty(LocationDetail.Country) ? LocationDetail.City : string.IsNullOrEmpty(LocationDetail.City) ? LocationDetail.Country : $"{LocationDetail.City}, {LocationDetail.Country}";
                ServicesSections = GetServicesSections();
                InformationSections = GetInformationSections();
                if (!showServices)
                {
                    // Tells the native view which pane to animate to and to refresh its table,
                    // then selects the same pane here so the flags match.
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.AnimateInfoOption, DetailTypeView = LocationDetailTypeView.Information});
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.TableUpdate});
                    LocationDetailTypeViewCommand.Execute(LocationDetailTypeView.Information);
                }
                else
                {
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.AnimateInfoOption, DetailTypeView = LocationDetailTypeView.Services});
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.TableUpdate});
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.LocationDetail});
                    LocationDetailTypeViewCommand.Execute(LocationDetailTypeView.Services);
                }
                LocationDetailVisible = true;

                // Sets _currentLocation, ServiceModels and BookingButtonVisible, which
                // BookingCommand and ConnectorListCommand read later.
                await GetServicesAsync(locationId);
                // Applied after the service load so the services view ends in the requested state.
                // In the plain case it stays hidden.
                ServicesViewVisible = showServices;
            }, HandleExceptionAsync);
        }

        /// <summary>
        /// Builds the information pane from up to four sections: a description section, a contact
        /// section, an optional site-map section and an optional short facilities section. The
        /// contact section is always added, even with no rows. The address text uses the longest
        /// join of Address, City and Country in which every part is non-empty.
        /// </summary>
        private List<Section> GetInformationSections()
        {
            var infoRowModels = new List<BaseModel>();
            var completeAddress = string.Empty;
            // Example: Address and Country set but City empty skips the first two branches and
            // gives the address, a comma and the country. If no pair is complete, the text is
            // Address alone, which may be empty.
            if (!string.IsNullOrEmpty(LocationDetail.Address) && !string.IsNullOrEmpty(LocationDetail.City) && !string.IsNullOrEmpty(LocationDetail.Country))
            {
                completeAddress = $@"{LocationDetail.Address}, {LocationDetail.City}, {LocationDetail.Country}";
            }
            else if (!string.IsNullOrEmpty(LocationDetail.Address) && !string.IsNullOrEmpty(LocationDetail.City))
            {
                completeAddress = $@"{LocationDetail.Address}, {LocationDetail.City}";
            }
            else if (!string.IsNullOrEmpty(LocationDetail.Address) && !string.IsNullOrEmpty(LocationDetail.Country))
            {
                completeAddress = $@"{LocationDetail.Address}, {LocationDetail.Country}";
            }
            else if (!string.IsNullOrEmpty(LocationDetail.City) && !string.IsNullOrEmpty(LocationDetail.Country))
            {
                completeAddress = $@"{LocationDetail.City}, {LocationDetail.Country}";
            }
            else
            {
                completeAddress = $"{LocationDetail.Address}";
            }
            if (!string.IsNullOrEmpty(LocationDetail.ContactInformation))
            {
                infoRowModels.Add(new LocationDetailContactInformationInfoRowModel(LocationDetail.ContactInformation));
            }            
            // The address row appears only when Address itself is set, whatever City and Country
            // hold. Tapping the row runs RouteCommand.
            if (!string.IsNullOrEmpty(LocationDetail.Address))
            {
                infoRowModels.Add(new LocationDetailContactInformationRowModel(_imageService.LocationDetailAddress, completeAddress, RouteCommand));
            }
            if (!string.IsNullOrEmpty(LocationDetail.PhoneNumber))
            {
                infoRowModels.Add(new LocationDetailContactInformationRowModel(_imageService.LocationDetailPhone, LocationDetail.PhoneNumber, CallLocationCommand));
            }            
            if (!string.IsNullOrEmpty(LocationDetail.EmailAddress))
            {
                infoRowModels.Add(new LocationDetailContactInformationRowModel(_imageService.LocationDetailEmail, LocationDetail.EmailAddress, EmailLocationCommand));
            }
            if (!string.IsNullOrEmpty(LocationDetail.Website))
            {
                var text = LocationDetail.Website;
                // A value without an http or https prefix gets https in front so Uri can parse it.
                if (!text.StartsWith(@"http://") && !text.StartsWith(@"https://"))
                {
                    text = $"https://{text}";
                }
                try
                {
                    // Keeps only the host part for display. If parsing throws, text stays the
                    // scheme-prefixed value.
                    text = new Uri(text).Host;
                }
                catch (Exception)
                {
                    // ignored
                }
                // The row shows the shortened host, but GoLocationWebCommand opens the full
                // Website value, with the same scheme added when it is missing.
                infoRowModels.Add(new LocationDetailContactInformationRowModel(_imageService.LocationDetailWebsite, text, GoLocationWebCommand){IsWebsite = true});
            }
            // The description row starts at two lines, with its show-more link hidden and a down
            // chevron.
            var sections = new List<Section>
            {
                new Section
                {
                    Title = StringExtensions.Localize("Information"),
                    Items = new List<BaseModel>{new LocationDetailDescriptionRowModel{Description = LocationDetail.Information, Lines = 2, ShowMoreVisible = false, ChevronPath = _imageService.ChevronBlackDown}}
                },
                new Section
                {
                    Title = StringExtensions.Localize("ContactInformation"),
                    Items = infoRowModels
                }
            };
            // The null-conditional access skips the map section both when LocationMap is null and
            // when its thumbnail is empty.
            if (!string.IsNullOrEmpty(LocationDetail.LocationMap?.Thumbnail))
            {
                sections.Add(new Section
                {
                    Title = StringExtensions.Localize("TheMap"), Items = new List<BaseModel>{new LocationDetailMapImageRowModel{ClickCommand = OpenMapPhotoCommand, ImagePath = LocationDetail.LocationMap.Thumbnail}}
                });
            }
            // Shows at most the first four facility rows, followed by a show-all row that opens
            // the full list. Example: seven facilities give four rows plus the show-all row; none
            // gives no facilities section at all.
            const int numberOfFacilities = 4;
            var facilityItems = GetFacilityItems().Take(numberOfFacilities).ToList();
            if (facilityItems.Any())
            {
                facilityItems.Add(new ShowAllRowModel(StringExtensions.Localize("ShowAllServices"), ShowAllFacilitiesCommand));
                sections.Add(new Section
                {
                    Title = StringExtensions.Localize("Facilities"),
                    Items = facilityItems
                });
            }

            return sections;
        }

        /// <summary>
        /// Builds one row per facility the detail reports, in a fixed order. Yes/no fields give a
        /// positive or a negative label depending on their value. Availability fields give a row
        /// only when their Facility is set, with the Translation text as the row's value. Each call
        /// makes new row objects, so the information pane and the services pane hold separate rows.
        /// </summary>
        private List<BaseModel> GetFacilityItems()
        {
            var facilitiesList = new List<BaseModel>{};
            if (LocationDetail.DogsAllowed != null)
            {
                // The cast to bool holds only because of the null test just above.
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterDogsAllowedDefault, (bool)LocationDetail.DogsAllowed ? StringExtensions.Localize("DogsAllowed") : StringExtensions.Localize("DogsNotAllowed"), null));
            }
            if (LocationDetail.FacilitiesForDisabled != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterWheelchairFriendlyDefault, (bool)LocationDetail.FacilitiesForDisabled ? StringExtensions.Localize("FacilitiesForDisabled") : StringExtensions.Localize("FacilitiesNotForDisabled"), null));
            }
            if (LocationDetail.Electricity?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterElectricityDefault, StringExtensions.Localize("Electricity6A"), LocationDetail.Electricity.Translation));
            }
            if (LocationDetail.Tapwater?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterWaterDefault, StringExtensions.Localize("TapWater"), LocationDetail.Tapwater.Translation));
            }
            if (LocationDetail.CassetteToiletWasteDisposal?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterDischargeCassetteToiletDefault, StringExtensions.Localize("CassetteToiletWasteDisposal"), LocationDetail.CassetteToiletWasteDisposal.Translation));
            }
            if (LocationDetail.WasteWaterDisposal?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterDischargeWasteWaterDefault, StringExtensions.Localize("WasteWaterDisposal"), LocationDetail.WasteWaterDisposal.Translation));
            }
            if (LocationDetail.GasAccess?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterGassAccesDefault, StringExtensions.Localize("GasAccess"), LocationDetail.GasAccess.Translation));
            }
            if (LocationDetail.Wifi?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterWifiDefault, @"Wifi", LocationDetail.Wifi.Translation));
            }

            if (LocationDetail.WasteDisposal?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTrashCanDefault, StringExtensions.Localize("WasteDisposal"), LocationDetail.WasteDisposal.Translation));
            }

            if (LocationDetail.Toilets?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterToiletDefault, StringExtensions.Localize("Toilet"), LocationDetail.Toilets.Translation));
            }

            if (LocationDetail.Showers?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterShowerDefault, StringExtensions.Localize("Shower"), LocationDetail.Showers.Translation));
            }

            if (LocationDetail.Laundry?.Facility != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterLaundryDefault, StringExtensions.Localize("Laundry"), LocationDetail.Laundry.Translation));
            }

            return facilitiesList;
        }
        
        /// <summary>
        /// Terrain rows for the services pane. The enclosed and illuminated rows are added whenever
        /// the value is present, whether it is true or false. Limit rows carry formatted values: a
        /// MaxLength of 8 shows as 8M. MaxStayDuration uses the singular day word for 1 or less and
        /// the plural word above, so 3 shows as 3 and the plural word.
        /// </summary>
        private List<LocationDetailServicesRowModel> GetTerrainItems()
        {
            var facilitiesList = new List<LocationDetailServicesRowModel>{};
            if (LocationDetail.EnclosedTerrain != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTerrainEnclosedDefault, StringExtensions.Localize("TerrainEnclosed"), null));
            }
            if (LocationDetail.IlluminatedTerrain != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTerrainIlluminatedDefault, StringExtensions.Localize("TerrainIlluminated"), null));
            }
            if (LocationDetail.MaxLength != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTerrainMaxLength, @StringExtensions.Localize("MaxCamperLength"), string.Format("{0}M",LocationDetail.MaxLength)));
            }
            if (LocationDetail.MaxPlaces != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTerrainMaxPlaces, @StringExtensions.Localize("MaxNumberOfPlaces"), LocationDetail.MaxPlaces.ToString()));
            }
            if (LocationDetail.MaxStayDuration != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterTerrainMaxStay, @StringExtensions.Localize("MaxLengthOfStay"), string.Format("{0} {1}",LocationDetail.MaxStayDuration, LocationDetail.MaxStayDuration <= 1 ? StringExtensions.Localize("Day") : StringExtensions.Localize("Days"))));
            }
            return facilitiesList;
        }

        /// <summary>
        /// Surroundings rows. The last three also pass MoreInfoPopupCommand and the detail's own
        /// text, which that command shows in an alert.
        /// </summary>
        private List<LocationDetailServicesRowModel> GetSurroundingItems()
        {
            var facilitiesList = new List<LocationDetailServicesRowModel>{};
            if (LocationDetail.NearbyGroceryStores != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterSurroundingGroceryStoresDefault, StringExtensions.Localize("NearbyGroceryStores"), null));
            }
            if (LocationDetail.NearbyRestaurants != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterSurroundingRestaurantsDefault, StringExtensions.Localize("NearbyRestaurants"), null));
            }
            if (LocationDetail.SportFacilities != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterSurroundingSportFacilitiesDefault, StringExtensions.Localize("SportFacilities"), StringExtensions.Localize("Details"), MoreInfoPopupCommand, LocationDetail.SportFacilities));
            }
            if (LocationDetail.HikingTrails != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterSurroundingHikingDefault, StringExtensions.Localize("HikingTrails"), StringExtensions.Localize("Details"), MoreInfoPopupCommand, LocationDetail.HikingTrails));
            }
            if (LocationDetail.OtherInterestPoints != null)
            {
                facilitiesList.Add(new LocationDetailServicesRowModel(_imageService.FilterSurroundingOtherDefault, @StringExtensions.Localize("OtherInterestPoints"), StringExtensions.Localize("Details"), MoreInfoPopupCommand, LocationDetail.OtherInterestPoints));
            }
            return facilitiesList;
        }
        
        /// <summary>
        /// Builds the services pane from up to three titled sections, in the order facilities,
        /// terrain, surroundings, leaving out any section with no rows.
        /// </summary>
        private List<Selnoren.Core.Models.List.Section> GetServicesSections()
        {
            var sections = new List<Selnoren.Core.Models.List.Section>();
            var facilityItems = GetFacilityItems();
            if (facilityItems.Any())
            {
                sections.Add(new Selnoren.Core.Models.List.Section()
                {
                    Title = StringExtensions.Localize("Facilities"),
                    Items = facilityItems
                });
            } 
            var terrainItems = GetTerrainItems();
            if (terrainItems.Any())
            {
                sections.Add(new Selnoren.Core.Models.List.Section()
                {
                    Title = StringExtensions.Localize("Terrain"),
                    Items = terrainItems
                });
            }
            var surroundingItems = GetSurroundingItems();
            if (surroundingItems.Any())
            {
                sections.Add(new Selnoren.Core.Models.List.Section()
                {
                    Title = StringExtensions.Localize("Surroundings"),
                    Items = surroundingItems
                });
            }

            return sections;
        }

        /// <summary>
        /// Opens navigation to the location. On iOS it first checks whether the Google Maps URL
        /// scheme can be opened. If not, the platform maps open at once. If so, a three-button
        /// alert offers the platform maps, Google Maps with the coordinates and name as its query,
        /// or cancel. Other platforms open the platform maps directly.
        /// </summary>
        public IMvxCommand RouteCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () =>
                {
                    try
                    {
                        var location = new Xamarin.Essentials.Location(LocationDetail.GpsObject.Latitude, LocationDetail.GpsObject.Longitude);
                        var options = new MapLaunchOptions { NavigationMode = NavigationMode.Default, Name = LocationDetail.Name };
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            if (!await Launcher.CanOpenAsync("comgooglemaps://"))
                            {
                                await Map.OpenAsync(location, options);
                            }
                            else
                            {
                                // Each button action starts its own notify task, so errors after
                                // the alert closes go to HandleExceptionAsync rather than to this
                                // try block.
                                var dictionary = new Dictionary<string, DialogButton>
                                {
                                    {
                                        StringExtensions.Localize("Maps"),
                                        new DialogButton
                                        {
                                            Action = () => { TaskNotifier = SyterelNotifyTask.Create(async () => { await Map.OpenAsync(location, options); }, HandleExceptionAsync); }, ButtonType = DialogButtonType.Default
                                        }
                                    },
                                    {
                                        StringExtensions.Localize("GoogleMaps"),
                                        new DialogButton
                                        {
                                            Action = () => { TaskNotifier = SyterelNotifyTask.Create(async () => { await Launcher.OpenAsync($"comgooglemaps://?q={LocationDetail.GpsObject.Latitude},{LocationDetail.GpsObject.Longitude}({LocationDetail.Name})"); }, HandleExceptionAsync); }, ButtonType = DialogButtonType.Default
                                        }
                                    },
                                    {
                                        StringExtensions.Localize("Cancel"),
                                        new DialogButton
                                        {
                                            Action = () => { }, ButtonType = DialogButtonType.Cancel
                                        }
                                    }
                                };
                                DialogService.Alert(string.Empty, StringExtensions.Localize("WhichNavigationDoYouWantToOpen"), false, dictionary);
                            }
                        }
                        else
                        {
                            await Map.OpenAsync(location, options);
                        }
                        // Keeps the map from reloading when the screen reappears after the maps
                        // app. On the iOS alert path this is set once the alert is shown, before
                        // the user chooses.
                        NeedsRefresh = false;

                    }
                    catch (Exception ex)
                    {
                        // Errors while building the request or opening maps are only written to
                        // the console.
                        Console.WriteLine(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Opens the connector list for the first electricity service of _currentLocation, so it
        /// depends on GetServicesAsync having loaded that location.
        /// </summary>
        public IMvxCommand BookingCommand => new MvvmCross.Commands.MvxCommand(async () =>
        {
            var connector = _currentLocation.Services.First(x => x.ServiceTypeEnum == EServiceType.ELECTRICITY);
            await this.NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters{ ServiceType = connector.ServiceTypeEnum, ServiceName = connector.Name, LocationId = _currentLocation.ExternalId, Location = _currentLocation});
        });

        /// <summary>
        /// Android toggles the inline site-map viewer. Other platforms clear NeedsRefresh, so
        /// coming back does not reload the map, and then navigate to a separate page with the map
        /// thumbnail object.
        /// </summary>
        public IMvxCommand OpenMapPhotoCommand => new MvvmCross.Commands.MvxCommand(async () =>
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                MapPhotoViewerVisible = !MapPhotoViewerVisible;
            }
            else
            {
                NeedsRefresh = false;
                await this.NavigateAsync<GroundPlanViewModel, ThumbnailObject>(LocationDetail.LocationMap);
            }
        });

        /// <summary>
        /// iOS asks the native view, through the messenger, to animate to the facilities pane.
        /// Other platforms just turn the pane flag on.
        /// </summary>
        public IMvxCommand ShowAllFacilitiesCommand => new MvvmCross.Commands.MvxCommand(() =>
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.AnimateInfoOption, DetailTypeView = LocationDetailTypeView.Facilities});
            }
            else
            {
                FacilitiesVisible = true;
            }
        });

        /// <summary>
        /// Only turns the photos flag on and leaves the other pane flags unchanged.
        /// </summary>
        public IMvxCommand ShowPhotosCommand => new MvvmCross.Commands.MvxCommand(() =>
        {
            PhotosVisible = true;
        });

        /// <summary>
        /// Hides the detail panel only; LocationId stays set.
        /// </summary>
        public IMvxCommand BackCommand => new MvvmCross.Commands.MvxCommand(() =>
        {
            LocationDetailVisible = false;
        });
        /// <summary>
        /// Opens a photo full size; NeedsRefresh is cleared first on every platform. On Android it
        /// sets the inline viewer's start index and toggles the viewer. If the photo is not in
        /// PhotoModels, IndexOf returns -1 and the index becomes 0. Other platforms navigate to a
        /// fullscreen page with the whole list and the unclamped index.
        /// </summary>
        public IMvxCommand<PhotoModel> GoFullscreenPhotoCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<PhotoModel>(async obj =>
                {
                    NeedsRefresh = false;
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        SelectedPhotoIndex = Math.Max(0, PhotoModels.IndexOf(obj));
                        PhotoViewerVisible = !PhotoViewerVisible;
                    }
                    else
                    {
                        await this.NavigateAsync<FullscreenPhotoViewModel, Tuple<List<PhotoModel>, int>>(new Tuple<List<PhotoModel>, int>(PhotoModels, PhotoModels.IndexOf(obj)));
                    }
                });
            }
        }

        /// <summary>
        /// Closes one viewer per call: the photo viewer if it is open, else the map viewer.
        /// Example: with both open, the first call closes only the photo viewer.
        /// </summary>
        public IMvxCommand HideFullscreenPhotoCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () =>
                {
                    if (PhotoViewerVisible)
                    {
                        PhotoViewerVisible = false;
                        return;
                    }
                    if (MapPhotoViewerVisible)
                    {
                        MapPhotoViewerVisible = false;
                    }
                });
            }
        }

        /// <summary>
        /// Shows exactly one of the four detail panes and hides the rest. Any other value leaves
        /// them as they are.
        /// </summary>
        public IMvxCommand<LocationDetailTypeView> LocationDetailTypeViewCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<LocationDetailTypeView>((LocationDetailTypeView obj) =>
                {
                    switch (obj)
                    {
                        case LocationDetailTypeView.Information:
                            InformationVisible = true;
                            FacilitiesVisible = ReviewsVisible = ServicesViewVisible = false;
                            break;
                        case LocationDetailTypeView.Facilities:
                            FacilitiesVisible = true;
                            InformationVisible = ReviewsVisible = ServicesViewVisible = false;
                            break;
                        case LocationDetailTypeView.Reviews:
                            ReviewsVisible = true;
                            InformationVisible = FacilitiesVisible = ServicesViewVisible = false;
                            break;
                        case LocationDetailTypeView.Services:
                            ServicesViewVisible = true;
                            InformationVisible = FacilitiesVisible = ReviewsVisible = false;
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Opens the full Website value in the browser, adding https when it has no http or https
        /// prefix. Errors raised while starting are written to the console.
        /// </summary>
        public IMvxCommand GoLocationWebCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() =>
                {
                    try
                    {
                        var url = LocationDetail.Website;
                        if (!url.StartsWith(@"http://") && !url.StartsWith(@"https://"))
                        {
                            url = $"https://{url}";
                        }
                        Browser.OpenAsync(url);
                        NeedsRefresh = false;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Opens a mail draft to the location's address with an empty subject and body. Every
        /// failure, including a device without mail, is ignored.
        /// </summary>
        public IMvxCommand EmailLocationCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () =>
                {
                    try
                    {
                        var message = new EmailMessage
                        {
                            Subject = string.Empty,
                            Body = string.Empty,
                            To = new List<string> { LocationDetail.EmailAddress }
                        };
                        await Email.ComposeAsync(message);
                    }
                    catch (FeatureNotSupportedException)
                    {
                        // Email is not supported on this device
                    }
                    catch (Exception) {}
                });
            }
        }

        /// <summary>
        /// Opens the phone dialer with the location's number. All exceptions are swallowed, so a
        /// missing number or a missing dialer leaves the screen unchanged.
        /// </summary>
        public IMvxCommand CallLocationCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() =>
                {
                    try
                    {
                        PhoneDialer.Open(LocationDetail.PhoneNumber);
                    }
                    catch (ArgumentNullException)
                    {
                        // Number was null or white space
                    }
                    catch (FeatureNotSupportedException)
                    {
                        // PhoneDialer is not supported on this device.
                    }
                    catch (Exception) { }
                });
            }
        }

        /// <summary>
        /// Shows the row's extra text in an alert only when the row's MoreInfoCommand is set; rows
        /// where it is null show nothing.
        /// </summary>
        public IMvxCommand<LocationDetailServicesRowModel> MoreInfoPopupCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand<LocationDetailServicesRowModel>((LocationDetailServicesRowModel s) =>
                {
                    if (s.MoreInfoCommand != null)
                    {
                        DialogService.Alert(s.MoreInfoText);
                    }
                });
            }
        }

        /// <summary>
        /// The setter keeps ChevronPath in step: collapsed shows the up chevron and expanded the
        /// down chevron.
        /// </summary>
        private bool _collapsed;
        public bool Collapsed
        {
            get => _collapsed;
            set
            {
                _collapsed = value;
                ChevronPath = value ? _imageService.ChevronBlackUp : _imageService.ChevronBlackDown;
                RaisePropertyChanged(nameof(Collapsed));
            }
        }

        private string _chevronPath;
        public string ChevronPath
        {
            get => _chevronPath;
            set
            {
                _chevronPath = value;
                RaisePropertyChanged(nameof(ChevronPath));
            }
        }
        
        /// <summary>
        /// Toggles the collapsed state and tells the native view, through the messenger, to apply
        /// it.
        /// </summary>
        public IMvxCommand MoreCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () =>
                {
                    Collapsed = !Collapsed;
                    _messenger.Publish(new MapDelegateMessageModel(this) { Type = MapDelegateType.Collapse });
                });
            }
        }


        #region NativeMap

        /// <summary>
        /// Stores the injected services; no other work happens until Initialize.
        /// </summary>
        public LocationMapViewModel(Services.Interfaces.IImageService imageService, MvvmCross.Plugin.Messenger.IMvxMessenger imMvxMessenger, Services.Interfaces.API.ILocationService locationService, Apps.Domain.IAppSettings appSettings)
        {
            _imageService = imageService;
            _messenger = imMvxMessenger;
            _locationService = locationService;
            _appSettings = appSettings;
        }
        
        /// <summary>
        /// Sets up the screen once. It builds all three filter groups, shows the information pane
        /// and the facilities filter tab, expands the panel, and loads the stay choices.
        /// SetFacilityFilters, SetTerrainFilters and SetSurroundingsFilters write into the query
        /// object from the field initializer. That object is then replaced, so the new query starts
        /// with only Types and Statuses set.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            SetFacilityFilters();
            SetTerrainFilters();
            SetSurroundingsFilters();
            InformationVisible = FilterFacilitiesVisible = true;
            Collapsed = false;
            _stayDurations = LocalizationHelper.GetStayDuration();
            // Types is limited to one location type for the YOREON sub-label and left null
            // otherwise. Statuses holds three values, the same list InformationalFilterCommand
            // restores when its toggle is off.
            _filteredGpsLocation = new FilteredGpsLocation
            {
                Types = _appSettings.SubLabel == ESublabelConstants.YOREON ? new List<string>{ELocationType.Camperplaats.ToString()}: null,
                Statuses = new List<string>{ELocationStatus.AVAILABLE.ToString(), ELocationStatus.ReservedLimited.ToString(), ELocationStatus.ReservedOccupied.ToString()}
            };
        }

        /// <summary>
        /// Subscribes to map-ready messages each time the view appears, and every message centers
        /// the map on the user. The first message asks the view for an area search. Later ones
        /// reload the markers, and the open detail panel, only while NeedsRefresh is true.
        /// NeedsRefresh is then set back to true, so anything that leaves for another app or page
        /// must clear it again to skip one reload.
        /// </summary>
        public override void ViewAppearing()
        {

            // The token lets ViewDisappearing remove this subscription; a new token replaces it on
            // every appearance.
            _mvxSubscriptionToken = _messenger.Subscribe<MapInitMessageModel>(_ =>
                {
                    _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.CenterUserLocation, Distance = 40000, AndroidZoomLevel = 10, AnimateZoom = false});
                    // _firstAppearing is false only until the first map message has been handled;
                    // it then stays true.
                    if (!_firstAppearing)
                    {
                        _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.SearchArea});
                        _firstAppearing = true;
                    }
                    else if (NeedsRefresh)
                    {
                        SetMapContent();
                        if (LocationDetailVisible && LocationId != null)
                        {
                            GetLocationDetails(LocationId);
                        }
                    }
                    NeedsRefresh = true;
                    // A location id left in local storage under the diary key opens that
                    // location's details on the services pane. Removing the key first makes this
                    // happen once.
                    var locationId = LocalStorage.Get<string>(Apps.Domain.Enumeration.Keys.LocationIdFromDiary);
                    if (locationId != null)
                    {
                        LocalStorage.Remove(Apps.Domain.Enumeration.Keys.LocationIdFromDiary);
                        GetLocationDetails(locationId, true);
                    }
                });
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // Drops the subscription so map messages are not handled while the view is hidden.
            _messenger.Unsubscribe<MapInitMessageModel>(_mvxSubscriptionToken);
        }

        #endregion

        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _mvxSubscriptionToken;
        private readonly Services.Interfaces.API.ILocationService _locationService;
        private readonly MvvmCross.Plugin.Messenger.IMvxMessenger _messenger;
        private readonly Services.Interfaces.IImageService _imageService;
        /// <summary>
        /// Created here so setters that write into it, such as MaxNumberPlaces, have an object
        /// before Initialize replaces it.
        /// </summary>
        private FilteredGpsLocation _filteredGpsLocation = new FilteredGpsLocation();
        private bool _firstAppearing = false;

        #region LocalizedLabels
        
        private string _filterLabel;
        public string FilterLabel
        {
            get => _filterLabel;
            set
            {
                _filterLabel = value;
                RaisePropertyChanged(nameof(FilterLabel));
            }
        }
        private string _searchInAreaLabel;
        public string SearchInAreaLabel
        {
            get => _searchInAreaLabel;
            set
            {
                _searchInAreaLabel = value;
                RaisePropertyChanged(nameof(SearchInAreaLabel));
            }
        }
        private string _searchPlaceHolder;
        public string SearchPlaceHolder
        {
            get => _searchPlaceHolder;
            set
            {
                _searchPlaceHolder = value;
                RaisePropertyChanged(nameof(SearchPlaceHolder));
            }
        }
        private string _facilitiesLabel;
        public string FacilitiesLabel
        {
            get => _facilitiesLabel;
            set
            {
                _facilitiesLabel = value;
                RaisePropertyChanged(nameof(FacilitiesLabel));
            }
        }
        private string _terrainLabel;
        public string TerrainLabel
        {
            get => _terrainLabel;
            set
            {
                _terrainLabel = value;
                RaisePropertyChanged(nameof(TerrainLabel));
            }
        }
        private string _surroundingsLabel;
        public string SurroundingsLabel
        {
            get => _surroundingsLabel;
            set
            {
                _surroundingsLabel = value;
                RaisePropertyChanged(nameof(SurroundingsLabel));
            }
        }
        private string _resetLabel;
        public string ResetLabel
        {
            get => _resetLabel;
            set
            {
                _resetLabel = value;
                RaisePropertyChanged(nameof(ResetLabel));
            }
        }
        private string _maxNumberOfPlacesLabel;
        public string MaxNumberOfPlacesLabel
        {
            get => _maxNumberOfPlacesLabel;
            set
            {
                _maxNumberOfPlacesLabel = value;
                RaisePropertyChanged(nameof(MaxNumberOfPlacesLabel));
            }
        }

        /// <summary>
        /// Fixed placeholder text for the number fields.
        /// </summary>
        public string NumberPlaceHolder => "5";
        private string _maxCamperLengthLabel;
        public string MaxCamperLengthLabel
        {
            get => _maxCamperLengthLabel;
            set
            {
                _maxCamperLengthLabel = value;
                RaisePropertyChanged(nameof(MaxCamperLengthLabel));
            }
        }
        private string _maxLengthOfStayLabel;
        public string MaxLengthOfStayLabel
        {
            get => _maxLengthOfStayLabel;
            set
            {
                _maxLengthOfStayLabel = value;
                RaisePropertyChanged(nameof(MaxLengthOfStayLabel));
            }
        }

        /// <summary>
        /// Id of the location whose details were last requested. ViewAppearing uses it to reload an
        /// open detail panel.
        /// </summary>
        private string LocationId { get; set; }
        #endregion

        #region LocationList

        /// <summary>
        /// Full result of the last map query. SearchLocation filters it but never changes it.
        /// </summary>
        private IEnumerable<LocationModel> _allLocations = new List<LocationModel>();
        private string _descriptionInArea;
        public string DescriptionInArea
        {
            get => _descriptionInArea;
            set
            {
                _descriptionInArea = value;
                RaisePropertyChanged(() => DescriptionInArea);
            }
        }
        /// <summary>
        /// Markers shown on the map. SetMapContent sets them to the same list as _allLocations, and
        /// search does not narrow them.
        /// </summary>
        private IEnumerable<LocationModel> _locations = new List<LocationModel>();
        public IEnumerable<LocationModel> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                RaisePropertyChanged(() => Locations);
            }
        }

        /// <summary>
        /// Search result list. Its setter also formats DescriptionInArea with the number of
        /// results.
        /// </summary>
        private IEnumerable<LocationModel> _searchLocations = new List<LocationModel>();
        public IEnumerable<LocationModel> SearchLocations
        {
            get => _searchLocations;
            set
            {
                _searchLocations = value;
                DescriptionInArea = StringExtensions.Localize("DescriptionInArea", value.Count());
                RaisePropertyChanged(nameof(SearchLocations));
            }
        }

        private string _searchTerm;
        /// <summary>
        /// Assigning a term runs the search at once, before the view is notified.
        /// </summary>
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                SearchLocation(value);
                RaisePropertyChanged(nameof(SearchTerm));
            }
        }

        private bool _yoreonFilterEnabled;
        /// <summary>
        /// The setter also sets the button background: a fixed color when on and white when off.
        /// </summary>
        public bool YoreonFilterEnabled
        {
            get => _yoreonFilterEnabled;
            set
            {
                _yoreonFilterEnabled = value;
                YoreonFilterBackgoundColor = value ? Color.FromArgb(34, 166, 81) : Color.White;
                RaisePropertyChanged(nameof(YoreonFilterEnabled));
            }
        }

        private Color _yoreonFilterBackgoundColor;
        public Color YoreonFilterBackgoundColor
        {
            get => _yoreonFilterBackgoundColor;
            set
            {
                _yoreonFilterBackgoundColor = value;
                RaisePropertyChanged(nameof(YoreonFilterBackgoundColor));
            }
        }

        /// <summary>
        /// Filters _allLocations by name, ignoring case by lowering both sides. Example: the term
        /// park matches a name containing Park. A null or empty term restores the whole list.
        /// </summary>
        private void SearchLocation(string searchTerm)
        {
            if (string.IsNullOrEmpty(searchTerm))
            {
                SearchLocations = _allLocations;
                return;
            }
            SearchLocations = _allLocations.Where(item => item.SimpleLocation.Name.ToLower().Contains(searchTerm.ToLower())).ToList();
        }

        /// <summary>
        /// Queries the location service with the current filter, replaces every list with the
        /// result, and asks the map view to clear and redraw its markers. The third delegate given
        /// to SyterelNotifyTask.Create then looks for the location nearest the device within 500
        /// meters. If there is one, it zooms to it and opens its details on the services pane.
        /// </summary>
        private void SetMapContent()
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // A null result becomes an empty list, so later code never sees null. Each model
                // gets GoLocationDetailCommand as its click action.
                Locations = SearchLocations = _allLocations = (await _locationService.GetFilteredGpsLocationsAsync(_filteredGpsLocation))?.Select(x => new LocationModel(x){ClickCommand = GoLocationDetailCommand}).ToList() ?? new List<LocationModel>();
                // Markers are removed before annotations are set up, so old markers do not stay
                // beside the new set.
                _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.RemoveAllMarkers});
                _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.InitializeAnnotations});
            }, HandleExceptionAsync, async () =>
            {
                try
                {
                    // double.MinValue marks that no candidate has been found yet.
                    var closestDistance = double.MinValue;
                    LocationModel closestLocation = null;
                    var center = await Geolocation.GetLastKnownLocationAsync();
                    foreach (var l in Locations)
                    {
                        if (l.Location != null)
                        {
                            // The distance comes in kilometers and is turned into meters for the
                            // cutoff. Example: 0.3 km becomes 300 m, which is under 500 and can be
                            // chosen; 0.6 km becomes 600 m and is skipped.
                            var distance = Xamarin.Essentials.Location.CalculateDistance(l.Location.Latitude, l.Location.Longitude, center.Latitude, center.Longitude, DistanceUnits.Kilometers);
                            var distanceInMeters = distance * 1000;
                            if (distanceInMeters < 500)
                            {
                                // Keeps the smallest distance among the candidates inside the
                                // cutoff.
                                if (closestDistance == double.MinValue || closestDistance > distance)
                                {
                                    closestDistance = distance;
                                    closestLocation = l;
                                }
                            }
                        }
                    }
                    // Nothing happens when no location lies inside the cutoff. Any exception
                    // during this search is swallowed.
                    if (closestLocation != null)
                    {
                        _messenger.Publish(new MapDelegateMessageModel(this) { Type = MapDelegateType.ZoomInToLocationWithGps, Latitude = closestLocation.Location.Latitude, Longitude = closestLocation.Location.Longitude, LocationModel = closestLocation});
                        ShowLocationDetails(closestLocation, true);
                    }
                }
                catch (Exception)
                {
                    
                }
            });
        }
        /// <summary>
        /// Closing the panel applies the filter by reloading the map. Opening it always starts on
        /// the facilities tab.
        /// </summary>
        public IMvxCommand OpenCloseFilterCommand => new MvvmCross.Commands.MvxCommand(async () =>
        {
            FilterVisible = !FilterVisible;
            if (!FilterVisible)
            {
                SetMapContent();                
            }
            else
            {
                FilterTypeViewCommand.Execute(FilterTypeView.Facilities);
            }
        });

        /// <summary>
        /// Toggles the status filter: on keeps AVAILABLE and ReservedLimited, off adds
        /// ReservedOccupied back. The map reloads either way.
        /// </summary>
        public IMvxCommand InformationalFilterCommand => new MvvmCross.Commands.MvxCommand(async () =>
        {
            YoreonFilterEnabled = !YoreonFilterEnabled;
            _filteredGpsLocation.Statuses = YoreonFilterEnabled ? new List<string> { ELocationStatus.AVAILABLE.ToString(), ELocationStatus.ReservedLimited.ToString() } : new List<string> { ELocationStatus.AVAILABLE.ToString(), ELocationStatus.ReservedLimited.ToString(), ELocationStatus.ReservedOccupied.ToString()};
            SetMapContent();
        });
        
        /// <summary>
        /// Centers the query on the visible area and sets its range to half the sum of the latitude
        /// and longitude spans. Example: corners at latitude 52.1 to 52.5 and longitude 4.9 to 5.3
        /// give spans of 0.4 and 0.4, so GpsRange is 0.4.
        /// </summary>
        public IMvxCommand<SearchInAreaParam> SearchInAreaCommand => new MvvmCross.Commands.MvxCommand<SearchInAreaParam>((param) =>
        {
            _filteredGpsLocation.GpsObject = new Apps.Domain.API.GpsObject{Latitude = param.Center.Lat, Longitude = param.Center.Lng};
            _filteredGpsLocation.GpsRange = Math.Abs((param.TopRight.Lat - param.BottomLeft.Lat + param.TopRight.Lng - param.BottomLeft.Lng) / 2.0);
            SetMapContent();
        });

        /// <summary>
        /// Asks the view to center on the user, with smaller distance and zoom values than the
        /// map-ready handler uses.
        /// </summary>
        public IMvxCommand GoOwnLocationCommand => new MvvmCross.Commands.MvxCommand(async () =>
        {
            _messenger.Publish(new MapDelegateMessageModel(this){Type = MapDelegateType.CenterUserLocation, Distance = 1000, AndroidZoomLevel = 12});
        });

        public IMvxCommand<LocationModel> GoLocationDetailCommand => new MvvmCross.Commands.MvxCommand<LocationModel>(async (LocationModel obj) =>
        {
            ShowLocationDetails(obj);
        });

        /// <summary>
        /// Records the location id and the services flag, starts loading the details, and zooms the
        /// map to the marker when it has coordinates. A null model does nothing. GetLocationDetails
        /// returns without waiting, so the zoom message can go out before the details arrive.
        /// </summary>
        private void ShowLocationDetails(LocationModel locationModel, bool showServices = false)
        {
            if (locationModel == null) return;
            LocationId = locationModel.ExternalId;
            IsLocationWithServices = locationModel.SimpleLocation.IsLocationWithServices;
            GetLocationDetails(locationModel.ExternalId, showServices);
            if (locationModel.Location != null)
            {
                _messenger.Publish(new MapDelegateMessageModel(this) { Type = MapDelegateType.ZoomInToLocationWithGps, Latitude = locationModel.Location.Latitude, Longitude = locationModel.Location.Longitude, LocationModel = locationModel});
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the localized labels. The tile count labels are not refreshed here and keep
        /// the text from their last toggle or reset.
        /// </summary>
        public override void UpdateLabels()
        {
            base.UpdateLabels();
            FilterLabel = StringExtensions.Localize("Filters");
            SearchInAreaLabel = StringExtensions.Localize("SearchInArea");
            SearchPlaceHolder = StringExtensions.Localize("Search");
            FacilitiesLabel = StringExtensions.Localize("Facilities");
            TerrainLabel = StringExtensions.Localize("Terrain");
            SurroundingsLabel = StringExtensions.Localize("Surroundings");
            ResetLabel = StringExtensions.Localize("Reset");
            MaxNumberOfPlacesLabel = StringExtensions.Localize("MaxNumberOfPlaces");
            MaxCamperLengthLabel = StringExtensions.Localize("MaxCamperLength");
            MaxLengthOfStayLabel = StringExtensions.Localize("MaxLengthOfStay");

            InformationLabel = StringExtensions.Localize("Information");
            ServicesLabel = StringExtensions.Localize("Services");
            PhotosLabel = StringExtensions.Localize("Photos");
            RouteLabel = StringExtensions.Localize("Route");
            BookingLabel = StringExtensions.Localize("BookNow");
            ReviewsLabel = StringExtensions.Localize("Reviews");
            MoreLabel = StringExtensions.Localize("More");
        }

        /// <summary>
        /// Resolved from the IoC container on each access rather than injected.
        /// </summary>
        private Services.Interfaces.API.IConnectorService _connectorService => MvvmCross.Mvx.IoCProvider.Resolve<Services.Interfaces.API.IConnectorService>();
        private string _moreLabel;

        public string MoreLabel
        {
            get => _moreLabel;
            set
            {
                _moreLabel = value;
                RaisePropertyChanged(nameof(MoreLabel));
            }
        }

        private bool _servicesViewVisible;

        public bool ServicesViewVisible
        {
            get => _servicesViewVisible;
            set
            {
                _servicesViewVisible = value;
                RaisePropertyChanged(nameof(ServicesViewVisible));
            }
        }

        private List<Models.View.ServiceModel> _serviceModels;
        public List<Models.View.ServiceModel> ServiceModels
        {
            get => _serviceModels;
            set
            {
                _serviceModels = value;
                RaisePropertyChanged(nameof(ServiceModels));
            }
        }

        /// <summary>
        /// Location with its services, loaded by GetServicesAsync and used by BookingCommand and
        /// ConnectorListCommand.
        /// </summary>
        private Apps.Domain.API.SplitLocation _currentLocation;
        /// <summary>
        /// User transactions from the last GetServicesAsync call. ConnectorListCommand checks them
        /// for an existing transaction at this location.
        /// </summary>
        private List<Apps.Domain.API.Transaction> _transactions = new List<Apps.Domain.API.Transaction>();
        /// <summary>
        /// Loads the user's subscription transactions and the location's services. It then builds
        /// one model per service except OTHER, sorted by service type, each given the transactions
        /// of its own type. If any OTHER service exists, one combined Other model is added at the
        /// end. Booking is shown only when the first electricity entry in ServiceTypes is
        /// reservable; a missing entry gives false through the null-conditional chain.
        /// </summary>
        private async Task GetServicesAsync(string locationId)
        {
            _transactions = await AccountService.GetSubscriptionTransactionsAsync(null, null, true, null);
            _currentLocation = await _locationService.GetSplitLocationAsync(locationId);
            var serviceModels = _currentLocation.Services.Where(x => x.ServiceTypeEnum != EServiceType.OTHER).OrderBy(x => x.ServiceTypeEnum).Select(service => new Models.View.ServiceModel(service, _currentLocation.LocationTypeEnum, _transactions.Where(x => x.ServiceObject.ServiceTypeEnum == service.ServiceTypeEnum).ToList())).ToList();
            // Example: services of types ELECTRICITY, OTHER and OTHER give one electricity model
            // and a single combined Other model.
            if (_currentLocation.Services.Any(x => x.ServiceTypeEnum == EServiceType.OTHER))
            {
                serviceModels.Add(new Models.View.ServiceModel(new Apps.Domain.API.ServiceObject{ServiceType = EServiceType.OTHER.ToString(), Name = StringExtensions.Localize("Other")}, _currentLocation.LocationTypeEnum, _transactions.Where(x => x.ServiceObject.ServiceTypeEnum == EServiceType.OTHER).ToList()));
            }

            BookingButtonVisible = _currentLocation.ServiceTypes?.FirstOrDefault(x => x.ServiceTypeEnum == EServiceType.ELECTRICITY)?.ReservedTypeEnum == EReserved.RESERVABLE;
            ServiceModels = serviceModels;
        }

        /// <summary>
        /// Hides the services view and leaves the other pane flags as they are.
        /// </summary>
        public IMvxCommand BackToDetailCommand => new MvvmCross.Commands.MvxCommand(() =>
        {
            ServicesViewVisible = false;
        });

        private bool _bookingButtonVisible;

        public bool BookingButtonVisible
        {
            get => _bookingButtonVisible;
            set
            {
                _bookingButtonVisible = value;
                RaisePropertyChanged(nameof(BookingButtonVisible));
            }
        }
        
        /// <summary>
        /// Chooses where tapping a service leads. It first fetches that service type's connectors,
        /// keeping only OTHER ones for the Other model. If the user has a transaction here and the
        /// saved account supports several transactions, one connector opens the matching
        /// transaction or else that connector, and several open the list. Without that support, a
        /// matching transaction opens its detail, else the list. With no transaction here, one
        /// non-reservable connector opens its detail and anything else opens the list.
        /// </summary>
        public IMvxCommand<Models.View.ServiceModel> ConnectorListCommand => new MvvmCross.Commands.MvxCommand<Models.View.ServiceModel>((s) =>
        {
            if (s == null) return;
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Cleared before navigating so coming back does not reload the map; the error
                // handler sets it back to true.
                NeedsRefresh = false;
                var connectors = await _connectorService.GetLocationConnectorsV2Async(_currentLocation.ExternalId, s.ServiceObject.ServiceTypeEnum);
                if (s.ServiceObject.ServiceTypeEnum == EServiceType.OTHER)
                {
                    connectors = connectors.Where(x => x.ServiceTypeEnum == EServiceType.OTHER).ToList();
                }
                if (_transactions != null && _transactions.Any(x => x.LocationId == _currentLocation.ExternalId))
                {
                    if ((await LocalStorage.GetSavedAccountAsync()).IsMultipleTransactionsSupported)
                    {
                        if (connectors.Count() == 1)
                        {
                            if (_transactions.Any(x => x.LocationId == _currentLocation.ExternalId && x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum))
                            {
                                await this.NavigateAsync<TransactionDetailViewModel, Apps.Domain.API.Transaction>(_transactions.First(x => x.LocationId == _currentLocation.ExternalId && x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum));
                            }
                            else
                            {
                                await this.NavigateAsync<ConnectorDetailViewModel, ConnectorDetailParameters>(new ConnectorDetailParameters{Connector = connectors.First(), Location = _currentLocation});
                            }
                        }
                        else
                        {
                            await this.NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters { ServiceType = s.ServiceObject.ServiceTypeEnum, ServiceName = s.ServiceObject.Name, LocationId = _currentLocation.ExternalId, Location = _currentLocation });
                        }
                    }
                    else
                    {
                        if (_transactions.Any(x => x.LocationId == _currentLocation.ExternalId && x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum))
                        {
                            await this.NavigateAsync<TransactionDetailViewModel, Apps.Domain.API.Transaction>(_transactions.FirstOrDefault(x => x.LocationId == _currentLocation.ExternalId && x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum));
                        }
                        else
                        {
                            await this.NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters { ServiceType = s.ServiceObject.ServiceTypeEnum, ServiceName = s.ServiceObject.Name, LocationId = _currentLocation.ExternalId, Location = _currentLocation });
                        }
                    }
                }
                else
                {
                    // Example: a single connector that is RESERVABLE still goes to the list, as do
                    // two or more connectors in any state.
                    if (connectors.Count() == 1 && connectors[0].EReservedStateEnum != EReserved.RESERVABLE)
                    {
                        await this.NavigateAsync<ConnectorDetailViewModel, ConnectorDetailParameters>(new ConnectorDetailParameters{Connector = connectors.First(), Location = _currentLocation});
                    }
                    else
                    {
                        await this.NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters { ServiceType = s.ServiceObject.ServiceTypeEnum, ServiceName = s.ServiceObject.Name, LocationId = _currentLocation.ExternalId, Location = _currentLocation });
                    }
                }
            }, (exception) =>
            {
                NeedsRefresh = true;
                HandleExceptionAsync(exception);
            });
        });
    }
}
