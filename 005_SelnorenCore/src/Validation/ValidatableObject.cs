/*
 * Wraps a value of type T with a list of validation rules, exposing the value, its error messages
 * and a validity flag as bindable properties. Setting Value only stores and announces it; the
 * rules run only when Validate is called. SetError and SetValid set the outcome directly,
 * bypassing the rules. Each setter raises PropertyChanged under its own property name, so bindings
 * to Errors and IsValid update when they are reassigned.
 */
using System;
using Selnoren.Core.Validation.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selnoren.Core.Validation
{
    public class ValidatableObject<T> :  INotifyPropertyChanged, IValid
    {
        /// <summary>
        /// Called with the new value on every Value set, even when the value is unchanged, and
        /// before PropertyChanged is raised.
        /// </summary>
        public Action<T> OnValueChanged { get; set; }

        private List<string> _errors;

        private T _value;

        private bool _isValid;

        private string _placeHolder;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<T>> Validations { get; }

        public List<string> Errors
        {
            get => _errors;
            private set
            {
                _errors = value;
                OnPropertyChanged();
            }
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                OnValueChanged?.Invoke(_value);
                OnPropertyChanged();
            } 
        }

        public string PlaceHolder
        {
            get => _placeHolder;
            set
            {
                _placeHolder = value;
                OnPropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            private set
            {
                _isValid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts valid with no errors, so a new field shows no error until the first Validate.
        /// </summary>
        public ValidatableObject()
        {
            _isValid = true;
            _errors = new List<string>();
            Validations = new List<IValidationRule<T>>();
        }

        public bool Validate()
        {
            Errors.Clear();

            // Every rule runs, with no stop at the first failure, and the messages of failing
            // rules are collected in rule order. With no rules, the result is valid.
            var invalidVal = (from v in Validations where !v.Check(Value) select v.ValidationMessage);

            Errors = invalidVal.ToList();
            // Set after Errors, so a listener reacting to IsValid already sees the new messages.
            IsValid = !Errors.Any();

            return IsValid;
        }

        public void SetError(string text)
        {
            Errors = new List<string> { text };
            IsValid = false;
        }

        public void SetValid()
        {
            Errors = new List<string>();
            IsValid = true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
