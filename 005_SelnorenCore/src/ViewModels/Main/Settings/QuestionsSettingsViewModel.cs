/*
 * Builds an editable list of up to three session questions, which are license plate, object name
 * and object length. Each is prefilled from the subscription's previous values and shown only when
 * the platform has cached question text for it. SaveCommand collects the rows that implement
 * ISessionQuestion, validates all of them and copies their values back onto the subscription. It
 * then updates the subscription and closes the screen. Models is the state shared between
 * SetModels and SaveCommand, so Initialize must have run before Save is used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.List.Rows.Interfaces;
using Selnoren.Core.Models.UI;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class QuestionsSettingsViewModel : BaseViewModel
    {
        private Subscription _subscription;
        private List<BaseModel> _models;
        
        public override async Task Initialize()
        {
            await base.Initialize();
            TaskNotifier = NaltaNotifyTask.Create(
                async () =>
                {
                    _subscription = await AccountService.GetSubscriptionAsync();
                    SetModels();
                },
                HandleExceptionAsync);
        }

        private void SetModels()
        {
            // The leading spacer row is why the later check tests for more than one model rather
            // than for any.
            List<BaseModel> models = new List<BaseModel> {new SpaceRowModel()};
            // The lookup key is built as "EParameterQuestions.", then the parameter name, then
            // "_SHORT". A null result or blank text hides that question.
            var sessionQuestion1 = PlatformService.GetCachedText($"EParameterQuestions.{EParameterName.OBJECT_LICENSEPLATE}_SHORT");

            if (!string.IsNullOrWhiteSpace(sessionQuestion1?.Text))
            {
                // Each question model also receives the shared subscription object.
                models.Add(new SessionQuestionModel(new SessionQuestion
                {
                    Name = EParameterName.OBJECT_LICENSEPLATE,
                    Value = _subscription.PreviousObjectId,
                    QuestionLabel = sessionQuestion1.Text
                }, _subscription));
            }
            
            var sessionQuestion2 = PlatformService.GetCachedText($"EParameterQuestions.{EParameterName.OBJECT_NAME}_SHORT");
            if (!string.IsNullOrWhiteSpace(sessionQuestion2?.Text))
            {
                models.Add(new SessionQuestionModel(new SessionQuestion
                {
                    Name = EParameterName.OBJECT_NAME,
                    Value = _subscription.PreviousObjectName,
                    QuestionLabel = sessionQuestion2.Text
                }, _subscription));
            }
            
            var sessionQuestion3 = PlatformService.GetCachedText($"EParameterQuestions.{EParameterName.OBJECT_LENGTH}_SHORT");
            if (!string.IsNullOrWhiteSpace(sessionQuestion3?.Text))
            {
                // The object length uses the length model, unlike the other two questions.
                models.Add(new SessionQuestionLengthModel(new SessionQuestion()
                {
                    Name = EParameterName.OBJECT_LENGTH,
                    Value = _subscription.PreviousObjectLength,
                    QuestionLabel = sessionQuestion3.Text
                }, _subscription));
            }

            // The Save button appears only when at least one question was added; otherwise the
            // list holds just the spacer.
            if (models.Count > 1)
            {
                models.Add(new ButtonActionRowModel("Save".Localize(), SaveCommand)
                {
                    
                });
            }

            Models = models;
        }

        public List<BaseModel> Models
        {
            get => _models;
            set => SetProperty(ref _models, value);
        }

        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            TaskNotifier =
                NaltaNotifyTask.Create(
                    async () =>
                    {
                        // Only rows implementing ISessionQuestion are kept, so the spacer and the
                        // Save button are skipped.
                        List<ISessionQuestion> questions = new List<ISessionQuestion>();

                        foreach (var model in Models)
                        {
                            if (model is ISessionQuestion sessionQuestion)
                            {
                                questions.Add(sessionQuestion);
                            }
                        }
                        
                        // Every question is validated before any result is checked, so each row
                        // updates its own state instead of stopping at the first invalid one.
                        questions.ForEach(x=>x.Validate());

                        // If any answer is invalid, one dialog is shown, nothing is written, and
                        // the screen stays open.
                        if (!questions.TrueForAll(x => x.IsValid()))
                        {
                            DialogInteraction.Raise(new Dialog
                            {
                                Message = "InvalidValue".Localize().ToLower(),
                                PositiveButton = "OK".Localize(),
                                Action = _ => { }
                            });
                            return;
                        }
                        
                        // Each question name is mapped to its subscription property; a name
                        // outside these three cases changes nothing.
                        foreach (var question in questions)
                        {
                            switch (question.GetQuestion().Name)
                            {
                                case EParameterName.OBJECT_LICENSEPLATE:
                                    _subscription.PreviousObjectId = question.GetQuestion().Value;
                                    break;
                                case EParameterName.OBJECT_NAME:
                                    _subscription.PreviousObjectName = question.GetQuestion().Value;    
                                    break;
                                case EParameterName.OBJECT_LENGTH:
                                    _subscription.PreviousObjectLength = question.GetQuestion().Value;
                                    break;
                            }
                        }
                        // The screen closes only after the update has been awaited, so an update
                        // failure leaves it open.
                        await AccountService.UpdateSubscriptionAsync(_subscription);
                        await CloseAsync();
                    },
                    HandleExceptionAsync);
        });

        /// <summary>
        /// A single back item bound to CloseCommand, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        public override string GetTitle()
        {
            return "AdditionalInformation".Localize();
        }
    }
}
