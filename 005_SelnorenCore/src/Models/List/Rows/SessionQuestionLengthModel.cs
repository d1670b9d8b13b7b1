/*
 * Backs a length question answered with two pickers, one for metres and one for centimetres. The
 * constructor builds both choice lists and then seeds the selection from the subscription's
 * previous length or from the question's own value. The picker commands write back into Meters and
 * Centimeters, Validate recomputes IsValid, and GetQuestion writes the selection into the shared
 * question as "metres.centimetres".
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Models.List.Rows.Interfaces;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnoren.Core.Models.List.Rows
{
    public class SessionQuestionLengthModel : BaseModel, ISessionQuestion
    {
        #region Fields

        private Selnoren.Apps.Domain.API.SessionQuestion _question;
        /// <summary>
        /// Pickers and parsing select entries from these lists rather than creating new UnitModels.
        /// </summary>
        private List<UnitModel> _metersList;
        private List<UnitModel> _centimetersList;
        private UnitModel _meters;
        private UnitModel _centimeters;
        /// <summary>
        /// Starts true, so a new row counts as valid until Validate runs.
        /// </summary>
        private bool _isValid = true;

        #endregion

        #region Constructor

        public SessionQuestionLengthModel(SessionQuestion question, Subscription subscription)
        {
            _question = question;
            // Metre choices are labelled "M" and centimetre choices "CM". SetValue must run after
            // both lists exist, because it selects from them.
            _metersList = 1.StepRange(200, 1).Select(x => new UnitModel(x, "M")).ToList();
            _centimetersList = 0.StepRange(90, 10).Select(x => new UnitModel(x, "CM")).ToList();
            SetValue(question, subscription);
        }

        #endregion

        #region Properties

        public string Title => _question.QuestionLabel;

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        public UnitModel Meters
        {
            get
            {
                return _meters;
            }
            set
            {
                _meters = value;
                OnPropertyChanged(nameof(Meters));
            }
        }

        public UnitModel Centimeters
        {
            get
            {
                return _centimeters;
            }
            set
            {
                _centimeters = value;
                OnPropertyChanged(nameof(Centimeters));
            }
        }

        #endregion

        #region Public Methods

        public void Validate()
        {
            IsValid = true;

            // Exactly 200 metres accepts no centimetres: 200 m 0 cm stays valid, while 200 m 10 cm
            // is invalid.
            if (Meters.Value == 200 && Centimeters.Value > 0)
            {
                IsValid = false;
            }
        }

        /// <summary>
        /// Returns the cached flag and does not run Validate again.
        /// </summary>
        bool ISessionQuestion.IsValid()
        {
            return IsValid;
        }

        public SessionQuestion GetQuestion()
        {
            // Mutates and returns the same question instance given to the constructor. For 5 m and
            // 30 cm the value becomes "5.30".
            _question.Value = $"{Meters.Value}.{Centimeters.Value}";
            return _question;
        }

        #endregion

        #region Private Methods

        private void SetValue(SessionQuestion question, Subscription subscription)
        {
            try
            {
                // The subscription's previous length wins unless it is null, empty, "0" or "0.0".
                // Only then is the question's own value used, with the same emptiness test.
                if (subscription == null || string.IsNullOrEmpty(subscription.PreviousObjectLength) || subscription.PreviousObjectLength == "0" || subscription.PreviousObjectLength == "0.0")
                {
                    if (string.IsNullOrEmpty(question.Value) || question.Value == "0" || question.Value == "0.0")
                    {
                        Meters = _metersList.First();
                        Centimeters = _centimetersList.First();
                    }
                    else
                    {
                        ParseExistingValue(question.Value);
                    }

                }
                else
                {
                    ParseExistingValue(subscription.PreviousObjectLength);
                }
            }
            catch (System.Exception)
            {
                // Any exception while choosing a starting value resets both pickers to their first
                // entries.
                Meters = _metersList.First();
                Centimeters = _centimetersList.First();
            }
        }

        private void ParseExistingValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                Meters = _metersList.First();
                Centimeters = _centimetersList.First();
                return;
            }

            // Commas count as decimal points, so "5,3" and "5.3" parse alike.
            var split = value.Replace(',', '.').Split('.');
            if (split.Any())
            {
                int.TryParse(split.FirstOrDefault(), out int resultM);
                // A value with no separator has no centimetre part, because TryParse on null gives
                // 0. A failed parse also leaves 0.
                int.TryParse(split.Length > 1 ? split.LastOrDefault() : null, out int resultCM);

                // A single fractional digit is read as tenths: "5.3" gives 3, which is scaled to
                // 30 cm, while "5.30" already gives 30.
                if (resultCM < 10)
                {
                    resultCM *= 10;
                }

                // A number with no matching choice falls back to the first entry, so the selection
                // is not left null.
                Meters = _metersList.FirstOrDefault(x => x.Value == resultM) ?? _metersList.First();
                Centimeters = _centimetersList.FirstOrDefault(x => x.Value == resultCM) ?? _centimetersList.First();
            }
            else
            {
                Meters = _metersList.First();
                Centimeters = _centimetersList.First();
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new command. The dialog service is resolved only when the command
        /// runs, and the picker opens on the current selection and stores the chosen item through
        /// the setter.
        /// </summary>
        public IMvxCommand MeterClickCommand => new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IDialogService>().ShowPickerDialog(_metersList, (value) =>
            {
                Meters = (UnitModel)value;
            }, Meters);
        });

        public IMvxCommand CentimeterClickCommand => new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IDialogService>().ShowPickerDialog(_centimetersList, (value) =>
            {
                Centimeters = (UnitModel)value;
            }, Centimeters);
        });

        #endregion
    }
}
