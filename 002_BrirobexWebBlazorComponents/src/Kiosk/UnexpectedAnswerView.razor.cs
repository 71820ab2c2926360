/*
 * Shows a call-before-entering warning for a contact alongside a summary of the answers that
 * matched their notify-on option. A breakpoint provider chooses between two layouts. From the
 * small breakpoint up, the warning and a scrolling summary sit side by side with a vertical
 * divider between them. On extra-small screens they stack, with the summary inside an expansion
 * panel and a closing notice that the owner and contact were notified. Both layouts apply the same
 * answer filter and render one AnswerSummary for each match.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.CheckInQuestions;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Users;
using System.Collections.Generic;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class UnexpectedAnswerView : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to plain elements so this component's scoped style rules
    /// apply to them.
    /// </summary>
    private const string CssScope = "b-7dudna7ib7";

    [Parameter]
    public List<QuestionAnswerModel> QuestionAnswers { get; set; }

    [Parameter]
    public ContactDto Contact { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // MudHidden hides its content at the given breakpoint, so each branch below appears
        // exactly where the other is hidden.
        builder.OpenComponent<MudBreakpointProvider>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(provider =>
        {
            provider.OpenComponent<MudHidden>(2);
            // Hidden only at extra-small, so this side-by-side layout shows from small upward.
            provider.AddComponentParameter(3, "Breakpoint", Breakpoint.Xs);
            provider.AddAttribute(4, "ChildContent", (RenderFragment)(wide =>
            {
                wide.OpenElement(5, "div");
                wide.AddAttribute(6, "class", "d-flex flex-row justify-space-between h100");
                wide.AddAttribute(7, CssScope);

                wide.OpenElement(8, "div");
                wide.AddAttribute(9, "class", "pa-8 pa-lg-16 warning-text");
                wide.AddAttribute(10, CssScope);
                wide.OpenComponent<CallBeforeEnteringWarning>(11);
                wide.AddComponentParameter(12, "Contact", Contact);
                wide.CloseComponent();
                wide.CloseElement();

                wide.OpenComponent<MudDivider>(14);
                wide.AddComponentParameter(15, "Vertical", true);
                wide.AddComponentParameter(16, "FlexItem", true);
                wide.CloseComponent();

                wide.OpenElement(18, "div");
                wide.AddAttribute(19, "class", "summary-list h100");
                wide.AddAttribute(20, CssScope);
                wide.OpenComponent<ScrollView>(21);
                wide.AddComponentParameter(22, "Class", "px-8 h100");
                wide.AddAttribute(23, "ChildContent", (RenderFragment)(scroll =>
                {
                    // The heading size depends on width: this one is hidden at small and below, so
                    // the h4 title appears from medium up.
                    scroll.OpenComponent<MudHidden>(24);
                    scroll.AddComponentParameter(25, "Breakpoint", Breakpoint.SmAndDown);
                    scroll.AddAttribute(26, "ChildContent", (RenderFragment)(hidden =>
                    {
                        hidden.OpenComponent<MudText>(27);
                        hidden.AddComponentParameter(28, "Typo", Typo.h4);
                        hidden.AddComponentParameter(29, "Class", "py-4");
                        hidden.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, Resource.Summary)));
                        hidden.CloseComponent();
                    }));
                    scroll.CloseComponent();

                    // Hidden at medium and up, so at small width the smaller h5 title appears
                    // instead; within this layout exactly one of the two headings shows.
                    scroll.OpenComponent<MudHidden>(33);
                    scroll.AddComponentParameter(34, "Breakpoint", Breakpoint.MdAndUp);
                    scroll.AddAttribute(35, "ChildContent", (RenderFragment)(hidden =>
                    {
                        hidden.OpenComponent<MudText>(36);
                        hidden.AddComponentParameter(37, "Typo", Typo.h5);
                        hidden.AddComponentParameter(38, "Class", "py-4");
                        hidden.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, Resource.Summary)));
                        hidden.CloseComponent();
                    }));
                    scroll.CloseComponent();

                    scroll.OpenElement(42, "div");
                    scroll.AddAttribute(43, "class", "d-flex flex-column gap-8");
                    scroll.AddAttribute(44, CssScope);
                    // Keeps answers whose NotifyOnYesNo is set and equals the chosen option. For
                    // example, NotifyOnYesNo Yes with SelectedOption Yes is listed, SelectedOption
                    // No is not, and an answer with NotifyOnYesNo None is never listed.
                    // QuestionAnswers must not be null, because Where throws on a null source.
                    foreach (var questionAnswer in QuestionAnswers.Where(answer =>
                                 answer.NotifyOnYesNo != YesOrNoOption.None && answer.NotifyOnYesNo == answer.SelectedOption))
                    {
                        // Sequence numbers repeat on each iteration; with no keys, the renderer
                        // matches summaries by their position.
                        scroll.OpenComponent<AnswerSummary>(45);
                        scroll.AddComponentParameter(46, "QuestionAnswers", questionAnswer);
                        scroll.CloseComponent();
                    }
                    scroll.CloseElement();
                }));
                wide.CloseComponent();
                wide.CloseElement();

                wide.CloseElement();
            }));
            provider.CloseComponent();

            provider.OpenComponent<MudHidden>(48);
            // Hidden from small upward, so this stacked layout shows only on extra-small screens
            // and complements the branch above.
            provider.AddComponentParameter(49, "Breakpoint", Breakpoint.SmAndUp);
            provider.AddAttribute(50, "ChildContent", (RenderFragment)(narrow =>
            {
                narrow.OpenElement(51, "div");
                narrow.AddAttribute(52, "class", "d-flex flex-column");
                narrow.AddAttribute(53, CssScope);

                narrow.OpenElement(54, "div");
                narrow.AddAttribute(55, "class", "py-8");
                narrow.AddAttribute(56, CssScope);
                narrow.OpenComponent<CallBeforeEnteringWarning>(57);
                narrow.AddComponentParameter(58, "Contact", Contact);
                narrow.CloseComponent();
                narrow.CloseElement();

                narrow.OpenComponent<MudDivider>(60);
                narrow.CloseComponent();

                // The summary sits inside a collapsible panel whose title carries the heading.
                narrow.OpenComponent<MudExpansionPanel>(62);
                narrow.AddAttribute(63, "TitleContent", (RenderFragment)(title =>
                {
                    title.OpenComponent<MudText>(64);
                    title.AddComponentParameter(65, "Typo", Typo.h5);
                    title.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, Resource.Summary)));
                    title.CloseComponent();
                }));
                narrow.AddAttribute(68, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenElement(69, "div");
                    panel.AddAttribute(70, "class", "d-flex flex-column gap-8");
                    panel.AddAttribute(71, CssScope);
                    // Same filter as the wide layout; the two must stay in step so both widths
                    // list the same answers.
                    foreach (var questionAnswer in QuestionAnswers.Where(answer =>
                                 answer.NotifyOnYesNo != YesOrNoOption.None && answer.NotifyOnYesNo == answer.SelectedOption))
                    {
                        panel.OpenComponent<AnswerSummary>(72);
                        panel.AddComponentParameter(73, "QuestionAnswers", questionAnswer);
                        panel.CloseComponent();
                    }
                    panel.CloseElement();
                }));
                narrow.CloseComponent();

                narrow.OpenComponent<MudDivider>(75);
                narrow.CloseComponent();

                // This notice appears only in the narrow layout; the wide layout has no matching
                // line.
                narrow.OpenComponent<MudText>(77);
                narrow.AddComponentParameter(78, "Class", "py-4");
                narrow.AddComponentParameter(79, "Typo", Typo.body2);
                narrow.AddComponentParameter(80, "Align", Align.Center);
                narrow.AddAttribute(81, "ChildContent", (RenderFragment)(text => text.AddContent(82, Resource.TheOwnerAndContactNotified)));
                narrow.CloseComponent();

                narrow.CloseElement();
            }));
            provider.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
