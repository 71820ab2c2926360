/*
 * Edits a CheckInQuestionModel that the parent passes in. Each private property reads and writes
 * the model directly. When a value really changes, the setter raises FormChanged, so the parent
 * learns of every edit without diffing the model. Setting a property to its current value does
 * nothing. Delete requests go back to the parent through OnDelete, along with the model.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Properties.Questions;

namespace Brirobex.WebBlazor.Components.CheckInQuestions
{
    public partial class CheckInQuestionForm : ComponentBase
    {
        [Parameter]
        public int QuestionNumber { get; set; }
        [Parameter]
        public CheckInQuestionModel? Question { get; set; }
        [Parameter]
        public EventCallback<CheckInQuestionModel?> OnDelete { get; set; }
        [Parameter]
        public EventCallback FormChanged { get; set; }
        [Parameter]
        public List<QuestionTypeAndOptions> AvailableQuestionTypes { get; set; }
        [Parameter]
        public bool IsPublicProperty { get; set; }

        /// <summary>
        /// Every accessor below dereferences Question without a check, so the component must be
        /// given a non-null Question before it renders.
        /// </summary>
        private bool CurrentOptionIsNotNone => Question.NotifyOnOption != null;

        /// <summary>
        /// Turning this on sets NotifyOnOption to the first option of the selected type, and
        /// turning it off clears it. If the type has no options, FirstOrDefault yields null, so the
        /// flag stays false.
        /// </summary>
        private bool HasNotifyForOption
        {
            get => CurrentOptionIsNotNone;
            set
            {
                if (value == CurrentOptionIsNotNone)
                {
                    return;
                }
                Question.NotifyOnOption = value ? Question.SelectedQuestionType.Options.FirstOrDefault() : null;
                FormChanged.InvokeAsync();
            }
        }

        private string QuestionName
        {
            get => Question.Name;
            set
            {
                if (value != Question.Name)
                {
                    Question.Name = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        private QuestionTypeAndOptions SelectedQuestionType
        {
            get => Question.SelectedQuestionType;
            set
            {
                if (value != Question.SelectedQuestionType)
                {
                    Question.SelectedQuestionType = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        private string QuestionText
        {
            get => Question.Text;
            set
            {
                if (value != Question.Text)
                {
                    Question.Text = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        private Option NotifyOnOption
        {
            get => Question.NotifyOnOption;
            set
            {
                if (value == Question.NotifyOnOption)
                {
                    return;
                }
                Question.NotifyOnOption = value;
                FormChanged.InvokeAsync();
            }
        }

        /// <summary>
        /// Passes the bound Question to the parent's handler. Nothing is removed here, so the
        /// parent must drop the question itself.
        /// </summary>
        private void OnDeleteClicked()
        {
            OnDelete.InvokeAsync(Question);
        }
    }
}
