/*
 * Wraps a session question in a single text field whose input type, starting value and rules
 * depend on the question's Name. The constructor stores the question, picks the input type, and
 * then builds the ValidatableObject, seeding it from the question or from values stored on the
 * subscription. GetQuestion copies the edited value back into the shared question.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Models.List.Rows.Interfaces;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;

namespace Selnoren.Core.Models.List.Rows
{
    public class SessionQuestionModel : BaseModel, ISessionQuestion
    {
        #region Properties

        /// <summary>
        /// GetQuestion returns this same instance, so edits change the caller's question object.
        /// </summary>
        private SessionQuestion Question { get; }

        public SessionQuestionModel(SessionQuestion question, Subscription subscription)
        {
            Question = question;
            // Both setup steps switch on Question.Name, so Question must be assigned first.
            SetInputType();
            SetValidatableObject(question, subscription);
        }

        public string Title => Question.QuestionLabel;

        public ValidatableObject<string> ValidatableObject { get; set; }

        public InputTypeEnum InputType { get; set; }

        #endregion

        #region Public Methods

        public void Validate()
        {
            // Runs the rules added in SetValidatableObject. IsValid only reads the resulting state
            // and does not call this.
            ValidatableObject.Validate();
        }

        public bool IsValid()
        {
            return ValidatableObject.IsValid;
        }

        public SessionQuestion GetQuestion()
        {
            // Writes the edited text into the question and returns that same instance.
            Question.Value = ValidatableObject.Value;
            return Question;
        }

        #endregion

        #region Private Methods

        private void SetInputType()
        {
            // Object length takes decimal input, person counts and free integers take integer
            // input, and every other name falls back to text.
            switch (Question.Name)
            {
                case Apps.Domain.API.EParameterName.OBJECT_LENGTH:
                    {
                        InputType = InputTypeEnum.Decimal;
                        break;
                    }
                case Apps.Domain.API.EParameterName.FREEFORM_INT:
                    {
                        InputType = InputTypeEnum.Integer;
                        break;
                    }
                case Apps.Domain.API.EParameterName.NR_OF_PERSONS:
                    {
                        InputType = InputTypeEnum.Integer;
                        break;
                    }
                default:
                    {
                        InputType = InputTypeEnum.Text;
                        break;
                    }
            }
        }

        private void SetValidatableObject(SessionQuestion question, Subscription subscription)
        {
            ValidatableObject = new ValidatableObject<string>();
            // Every question must be non-empty, and type-specific rules are appended below.
            ValidatableObject.Validations.Add(new IsNotNullOrEmptyRule<string>());

            // A name not matched here gets only the non-empty rule and no starting value.
            switch (Question.Name)
            {
                case Apps.Domain.API.EParameterName.OBJECT_LENGTH:
                    {
                        ValidatableObject.PlaceHolder = "0.0";
                        // A previous length that is null, empty, "0" or "0.0" is ignored; any
                        // other previous length overrides the question's value.
                        if (subscription == null || string.IsNullOrEmpty(subscription.PreviousObjectLength) || subscription.PreviousObjectLength == "0" || subscription.PreviousObjectLength == "0.0")
                        {
                            // An empty or "0" question value becomes an empty field, leaving only
                            // the "0.0" placeholder; a value of "0.0" is kept as text.
                            ValidatableObject.Value = string.IsNullOrEmpty(question.Value) || question.Value == "0" ? string.Empty : question.Value;
                        }
                        else
                        {
                            ValidatableObject.Value = subscription.PreviousObjectLength;
                        }

                        ValidatableObject.Validations.Add(new ObjectLengthRule());
                        break;
                    }
                case Apps.Domain.API.EParameterName.OBJECT_NAME:
                    {
                        // The question's value wins. The previous name is used only when that
                        // value is null, not when it is empty, and a null subscription gives null.
                        ValidatableObject.Value = question.Value ?? subscription?.PreviousObjectName;
                        break;
                    }
                case Apps.Domain.API.EParameterName.OBJECT_LICENSEPLATE:
                    {
                        // Uses the same fallback rule as the name, with the previous object
                        // identifier.
                        ValidatableObject.Value = question.Value ?? subscription?.PreviousObjectId;
                        break;
                    }
                case Apps.Domain.API.EParameterName.NR_OF_PERSONS:
                    {
                        ValidatableObject.Value = question.Value;
                        ValidatableObject.Validations.Add(new NrPersonsRule());
                        break;
                    }
                case Apps.Domain.API.EParameterName.FREEFORM_INT:
                    {
                        ValidatableObject.Value = question.Value;
                        ValidatableObject.Validations.Add(new FreeFormIntRule());
                        break;
                    }
            }
        }
        #endregion
    }
}
