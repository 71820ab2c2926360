/*
 * Renders one read-only summary row for a kiosk check-in question. The row holds a numbered chip,
 * the question text, a No button and a Yes button, and a line naming the wanted answer. All
 * content comes from the QuestionAnswers parameter while BuildRenderTree runs. The button that
 * matches SelectedOption gets the is-selected class. The two private helpers turn NotifyOnYesNo
 * into the text of its opposite option for the last line. Neither button is given a click handler,
 * so the component only displays the stored answer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.CheckInQuestions
{
    public class AnswerSummary : ComponentBase
    {
        /// <summary>
        /// Added with no value to each of the three div elements built here, but not to the
        /// MudChip, MudButton or ResponsiveText components, so only those plain elements carry it.
        /// </summary>
        private const string ScopeAttribute = "b-120rxtdjcb";

        /// <summary>
        /// SVG path markup passed as the StartIcon of the No button.
        /// </summary>
        private const string CloseIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12 19 6.41z\"/>";

        /// <summary>
        /// SVG path markup passed as the StartIcon of the Yes button.
        /// </summary>
        private const string CheckIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41L9 16.17z\"/>";

        [Parameter]
        public QuestionAnswerModel? QuestionAnswers { get; set; }

        /// <summary>
        /// The sequence numbers 0 to 49 are fixed per call site and must stay constant between
        /// renders, because Blazor's diff matches frames by them; a new frame needs a fresh, unused
        /// number rather than a renumbering of the others.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-row gap-4");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "flex-grow-0");
            builder.AddAttribute(5, ScopeAttribute);
            builder.OpenComponent<MudChip<string>>(6);
            builder.AddComponentParameter(7, "Color", Color.Dark);
            builder.AddComponentParameter(8, "Style", "color: var(--web-white);");
            // The chip shows a one-based number: an OrderNum of 0 becomes "1" and an OrderNum of 4
            // becomes "5".
            builder.AddComponentParameter(9, "Text", (QuestionAnswers.OrderNum + 1).ToString());
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n    ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex flex-column gap-4");
            builder.AddAttribute(13, ScopeAttribute);

            builder.OpenComponent<ResponsiveText>(14);
            builder.AddComponentParameter(15, "Style", "overflow-wrap: anywhere;");
            builder.AddComponentParameter(16, "Typo", Typo.h6);
            builder.AddComponentParameter(17, "InvertTypo", Typo.subtitle1);
            builder.AddComponentParameter(18, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(20, QuestionAnswers.Text);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\r\n        ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "d-flex flex-row gap-4");
            builder.AddAttribute(24, ScopeAttribute);

            builder.OpenComponent<MudButton>(25);
            builder.AddComponentParameter(26, "Variant", Variant.Filled);
            builder.AddComponentParameter(27, "Ripple", false);
            builder.AddComponentParameter(28, "DropShadow", false);
            builder.AddComponentParameter(29, "StartIcon", CloseIcon);
            // Only a SelectedOption of No adds is-selected; otherwise the empty string leaves two
            // spaces between class names, which the browser ignores, so SelectedOption Yes gives
            // "option-button  px-4 px-md-8" here.
            builder.AddComponentParameter(30, "Class", "option-button " + (QuestionAnswers.SelectedOption == YesOrNoOption.No ? "is-selected" : "") + " px-4 px-md-8");
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(32, Resource.No);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\r\n            ");

            builder.OpenComponent<MudButton>(34);
            builder.AddComponentParameter(35, "Variant", Variant.Filled);
            builder.AddComponentParameter(36, "Ripple", false);
            builder.AddComponentParameter(37, "DropShadow", false);
            builder.AddComponentParameter(38, "StartIcon", CheckIcon);
            // Mirrors the No button: is-selected appears only when SelectedOption is Yes, so at
            // most one of the two buttons is highlighted.
            builder.AddComponentParameter(39, "Class", "option-button " + (QuestionAnswers.SelectedOption == YesOrNoOption.Yes ? "is-selected" : "") + " px-4 px-md-8");
            builder.AddAttribute(40, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(41, Resource.Yes);
            }));
            builder.CloseComponent();

            // Closes the row that holds the two buttons; the two closes after the expected-answer
            // text then end the column div and the outer row div, in that order.
            builder.CloseElement();
            builder.AddMarkupContent(42, "\r\n        ");

            builder.OpenComponent<ResponsiveText>(43);
            builder.AddComponentParameter(44, "Class", "expected-answer-text pb-8");
            builder.AddComponentParameter(45, "Typo", Typo.h6);
            builder.AddComponentParameter(46, "InvertTypo", Typo.subtitle1);
            builder.AddComponentParameter(47, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(content =>
            {
                // The wanted answer is the opposite of NotifyOnYesNo: NotifyOnYesNo Yes goes
                // through GetOppositeOption to No, and Resource.No is formatted into
                // WasTheWantedAnswer; NotifyOnYesNo No yields Resource.Yes instead.
                content.AddContent(49, string.Format(Resource.WasTheWantedAnswer, YesNoOptionToText(GetOppositeOption(QuestionAnswers.NotifyOnYesNo))));
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Every value that is not Yes yields Resource.No, so the output is always one of the two
        /// resource strings.
        /// </summary>
        private string YesNoOptionToText(YesOrNoOption option)
        {
            return option switch
            {
                YesOrNoOption.Yes => Resource.Yes,
                _ => Resource.No,
            };
        }

        /// <summary>
        /// Every value other than Yes maps to Yes, so only an input of Yes produces No.
        /// </summary>
        private YesOrNoOption GetOppositeOption(YesOrNoOption option)
        {
            return option switch
            {
                YesOrNoOption.Yes => YesOrNoOption.No,
                _ => YesOrNoOption.Yes,
            };
        }
    }
}
