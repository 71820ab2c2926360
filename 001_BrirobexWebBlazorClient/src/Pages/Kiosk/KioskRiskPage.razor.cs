/*
 * A kiosk page that steps a visitor through a property's risks, one risk at a time. On
 * initialisation it loads the property boundary and all risks. Unless the user has already viewed
 * unread risks this session, it also loads the risks that are unread since their last induction.
 * With no risks it goes straight to check-in; otherwise it shows the unread risks if there are
 * any, or else all risks. The carousel, the single-risk view, the map, the counter and the footer
 * buttons are all driven by the shared RiskIndex, RisksToShow and CurrentRisk state. On the last
 * risk, Next records an induction event for the unread risks and then either continues to check-in
 * or empties the list so the body offers a full review.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Client.Layouts;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Layout(typeof(KioskLayout))]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/risks")]
    [Route("/checkin/{PropertyId:long}/{AuthCode}/risks")]
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/PropertyRisks")]
    [Route("/CheckIn/{PropertyId:long}/{AuthCode}/PropertyRisks")]
    public class KioskRiskPage : ComponentBase
    {
        /// <summary>
        /// Added as an empty attribute to every element this class renders directly, so selectors
        /// in the page's scoped stylesheet match them.
        /// </summary>
        private const string CssScope = "b-kjnwsdye30";

        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        /// <summary>
        /// Body and footers are passed as method-group RenderFragments, so they read the page's
        /// current state each time the template renders them; the auto-redirect timeout is passed
        /// as a nullable int.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "h100");
            builder.AddAttribute(2, CssScope);
            builder.OpenComponent<KioskTemplate>(3);
            builder.AddComponentParameter(4, "PropertyId", PropertyId);
            builder.AddComponentParameter(5, "AuthCode", AuthCode);
            builder.AddComponentParameter(6, "Heading", Resource.Risks);
            builder.AddComponentParameter(7, "LegacyHeading", true);
            builder.AddComponentParameter(8, "KioskSecondsBeforeAutoRedirect", (int?)RedirectTimeoutSeconds);
            builder.AddComponentParameter(9, "Body", (RenderFragment)BuildBody);
            builder.AddComponentParameter(10, "FooterLeft", (RenderFragment)BuildFooterLeft);
            builder.AddComponentParameter(11, "FooterCenter", (RenderFragment)BuildFooterCenter);
            builder.AddComponentParameter(12, "FooterRight", (RenderFragment)BuildFooterRight);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders nothing until ContentLoaded is set, then either the empty panel or the risk
        /// content; both branches test ContentLoaded so the first render during loading stays
        /// blank.
        /// </summary>
        private void BuildBody(RenderTreeBuilder builder)
        {
            // The list becomes empty after loading when OnNextClicked clears it at the end of an
            // unread-only pass; the button below refills it with every risk.
            if (ContentLoaded && !HasRisksToShow)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "d-flex flex-column align-center gap-4");
                builder.AddAttribute(22, CssScope);

                builder.OpenElement(23, "img");
                builder.AddAttribute(24, "class", "no-risks-img");
                builder.AddAttribute(25, "src", ImagePath.AddRisk.Item1);
                builder.AddAttribute(26, "alt", ImagePath.AddRisk.Item2);
                builder.AddAttribute(27, CssScope);
                builder.CloseElement();

                builder.OpenComponent<ResponsiveText>(28);
                builder.AddComponentParameter(29, "Typo", Typo.h3);
                builder.AddComponentParameter(30, "InvertTypo", Typo.h5);
                builder.AddComponentParameter(31, "Breakpoint", Breakpoint.SmAndUp);
                builder.AddComponentParameter(32, "Class", "px-4 font-bold");
                builder.AddComponentParameter(33, "Style", "color: var(--web-mist);");
                builder.AddComponentParameter(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, Resource.NoNewRisks)));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexButton>(36);
                builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowAllRisks));
                builder.AddComponentParameter(38, "Type", ButtonType.Secondary);
                builder.AddComponentParameter(39, "Size", ButtonSize.Large);
                builder.AddComponentParameter(40, "ChildContent", (RenderFragment)(content => content.AddContent(41, Resource.ReviewAllRisks)));
                builder.CloseComponent();

                builder.CloseElement();
                return;
            }

            if (ContentLoaded && HasRisksToShow)
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "id", "risks-content-wrapper");
                builder.AddAttribute(52, "class", "d-flex h100 justify-space-between flex-column flex-md-row gap-4 gap-md-12");
                builder.AddAttribute(53, CssScope);

                // The small-screen view indexes RisksToShow directly, so RiskIndex must be inside
                // the list here; ShowUnreadRisks and ShowAllRisks reset it to 0 whenever they
                // replace the list.
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "d-md-none");
                builder.AddAttribute(56, CssScope);
                builder.OpenComponent<KioskRiskMobileItem>(57);
                builder.AddComponentParameter(58, "Risk", RisksToShow[RiskIndex]);
                builder.CloseComponent();
                builder.CloseElement();

                // Wider screens get a carousel with one item per risk and no arrows, bullets or
                // auto-cycling, so it moves only through the footer buttons; its selected index is
                // bound both ways to RiskIndex.
                builder.OpenComponent<MudCarousel<object>>(59);
                builder.AddComponentParameter(60, "Class", "h100 w100 d-none d-md-block");
                builder.AddComponentParameter(61, "ShowArrows", false);
                builder.AddComponentParameter(62, "ShowBullets", false);
                builder.AddComponentParameter(63, "AutoCycle", false);
                builder.AddComponentParameter(64, "SelectedIndex", RiskIndex);
                // When the carousel changes slide, this writes RiskIndex, whose setter then moves
                // CurrentRisk and scrolls the wrapper back to the top.
                builder.AddComponentParameter(65, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, (int value) => { RiskIndex = value; }));
                builder.AddComponentParameter(66, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (var risk in RisksToShow)
                    {
                        items.OpenComponent<MudCarouselItem>(67);
                        items.AddComponentParameter(68, "Class", "h100");
                        items.AddComponentParameter(69, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenElement(70, "div");
                            item.AddAttribute(71, "class", "h100 w100 overflow-y-auto");
                            item.AddAttribute(72, CssScope);
                            item.OpenComponent<KioskRiskCarouselItem>(73);
                            item.AddComponentParameter(74, "Risk", risk);
                            item.CloseComponent();
                            item.CloseElement();
                        }));
                        items.CloseComponent();
                    }
                }));
                // The captured reference is what OnNextClicked and OnBackClicked use to call Next
                // and Previous; it is only set once this branch has rendered.
                builder.AddComponentReferenceCapture(75, value => _carousel = (MudCarousel<object>)value);
                builder.CloseComponent();

                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "class", "w100 pb-4 d-flex flex-column gap-4");
                builder.AddAttribute(78, CssScope);

                builder.OpenElement(79, "div");
                builder.AddAttribute(80, "class", "risk-map-component");
                builder.AddAttribute(81, CssScope);
                builder.OpenComponent<RiskMap>(82);
                builder.AddComponentParameter(83, "Property", _propertyLocation);
                // The map receives every risk in the current list and highlights CurrentRisk; a
                // selection made in the map is written back through SelectedRiskChanged.
                builder.AddComponentParameter(84, "Risks", RisksToShow.Cast<BaseRiskModel>().ToList());
                builder.AddComponentParameter(85, "Interactive", false);
                builder.AddComponentParameter(86, "SelectedRisk", CurrentRisk);
                builder.AddComponentParameter(87, "SelectedRiskChanged", EventCallback.Factory.Create<BaseRiskModel>(this, (BaseRiskModel value) => { CurrentRisk = value; }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(88, "div");
                builder.AddAttribute(89, "class", "d-flex flex-column d-md-none gap-4");
                builder.AddAttribute(90, CssScope);
                // The current risk's images are listed under the map only below the md breakpoint,
                // where the carousel item that would show them is hidden.
                foreach (var image in RisksToShow[RiskIndex].Images)
                {
                    builder.OpenElement(91, "img");
                    builder.AddAttribute(92, "alt", Resource.RiskImage);
                    builder.AddAttribute(93, "src", image.Uri);
                    builder.AddAttribute(94, "class", "w100");
                    builder.AddAttribute(95, CssScope);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The left and centre footers hold the same two pieces swapped by breakpoint: below sm the
        /// counter is on the left and Back in the centre, from sm upwards Back is on the left and
        /// the counter in the centre; the counter appears only while risks are listed.
        /// </summary>
        private void BuildFooterLeft(RenderTreeBuilder builder)
        {
            if (HasRisksToShow)
            {
                builder.AddContent(100, RiskCountDisplay("d-flex d-sm-none"));
            }
            builder.AddContent(101, PreviousRiskButton("d-none d-sm-flex"));
        }

        private void BuildFooterCenter(RenderTreeBuilder builder)
        {
            builder.AddContent(110, PreviousRiskButton("d-flex d-sm-none"));
            if (HasRisksToShow)
            {
                builder.AddContent(111, RiskCountDisplay("d-none d-sm-flex"));
            }
        }

        private void BuildFooterRight(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskFooterButton>(120);
            // Text and icon follow ShowGotItText; the button stays disabled until loading finishes
            // and while an induction event is being saved.
            builder.AddComponentParameter(121, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, OnNextClicked));
            builder.AddComponentParameter(122, "Text", ProceedButtonText);
            builder.AddComponentParameter(123, "IconEnd", NextIcon);
            builder.AddComponentParameter(124, "Color", KioskButtonColor.Primary);
            builder.AddComponentParameter(125, "Disabled", !ContentLoaded || _loading);
            builder.AddComponentParameter(126, "Loading", _loading);
            builder.CloseComponent();
        }

        private RenderFragment RiskCountDisplay(string displayClass) => builder =>
        {
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", displayClass + " justify-center align-center flex-column h100");
            builder.AddAttribute(132, CssScope);
            builder.OpenComponent<MudText>(133);
            builder.AddComponentParameter(134, "Typo", Typo.h6);
            builder.AddComponentParameter(135, "ChildContent", (RenderFragment)(text =>
                text.AddContent(136, string.Format(Resource.XOfY, RiskIndex >= 0 ? (RiskIndex + 1).ToString() : "1", RisksToShow.Count.ToString()))));
            builder.CloseComponent();
            builder.CloseElement();
        };
        
        private RenderFragment PreviousRiskButton(string displayClass) => builder =>
        {
            builder.OpenElement(140, "div");
            // A null class is written as an empty string, so the attribute is always present.
            builder.AddAttribute(141, "class", displayClass ?? "");
            builder.AddAttribute(142, CssScope);
            builder.OpenComponent<KioskBackButton>(143);
            builder.AddComponentParameter(144, "OnButtonClicked", EventCallback.Factory.Create(this, OnBackClicked));
            // Back is usable as soon as content is loaded; _backButtonLoading turns on only when
            // the page is leaving through browser history.
            builder.AddComponentParameter(145, "Disabled", !ContentLoaded);
            builder.AddComponentParameter(146, "Loading", _backButtonLoading);
            builder.AddComponentParameter(147, "Style", "min-width: 150px;");
            builder.CloseComponent();
            builder.CloseElement();
        };
        
        private const int RedirectTimeoutSeconds = 120;
        public bool ContentLoaded { get; private set; }
        
        private int _riskIndex;
        /// <summary>
        /// Assigning the current value returns early, so re-binding the same index neither
        /// reselects the risk nor scrolls. A new value selects the matching risk, or null when the
        /// index is past the end: with three risks, index 3 gives null. The scroll task is started
        /// without being awaited, so the setter stays synchronous for the carousel callback.
        /// </summary>
        private int RiskIndex
        {
            get { return _riskIndex; }
            set
            {
                if (_riskIndex == value) return;
                _riskIndex = value;
                
                CurrentRisk = (RisksToShow.Count > _riskIndex) ? RisksToShow[_riskIndex] : null;
                ScrollToTop().FireForgetSafely();
            }
        }
        
        [Inject] private IKioskContentService KioskContentService { get; set; }
        [Inject] private IKioskService KioskService { get; set; }
        [Inject] private IJSRuntime Js { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        
        private PropertyLocationDto _propertyLocation;

        private List<RiskModel> _risksToShow = new List<RiskModel>();
        private List<RiskModel> _allRisks = new List<RiskModel>();
        private List<RiskModel> _unreadRisks = new List<RiskModel>();
        private bool _backButtonLoading;
        private PageScrollInteropWrapper _pageScroll;
        
        private MudCarousel<object> _carousel;

        private BaseRiskModel _currentRisk;
        /// <summary>
        /// Holds the risk selected on the map; it is written by the RiskIndex and RisksToShow
        /// setters, by the map callback, and set to null before an induction event is saved.
        /// </summary>
        private BaseRiskModel CurrentRisk
        {
            get { return _currentRisk; }
            set
            {
                if (CurrentRisk == value) return;
                
                _currentRisk = value;
            }
        }
        
        /// <summary>
        /// Replacing the list recomputes CurrentRisk from the existing index. This matters because
        /// assigning RiskIndex = 0 afterwards does nothing when the index is already 0, so without
        /// this step CurrentRisk would keep pointing at the old list.
        /// </summary>
        private List<RiskModel> RisksToShow
        {
            get { return _risksToShow; }
            set
            {
                _risksToShow = value;
                CurrentRisk = RisksToShow.Count > RiskIndex ? RisksToShow[RiskIndex] : null;
            }
        }
        
        /// <summary>
        /// -1 when the list is empty, so RiskIndex 0 is then never treated as the last risk.
        /// </summary>
        private int LastRiskIndex => RisksToShow.Count - 1;
        private bool HasRisksToShow => RisksToShow.Any();

        private string NextIcon {
            get
            {
                if (ShowGotItText)
                {
                    return null;
                }
                
                return "icon-chevron-right";
            }
        }

        private string ProceedButtonText => ShowGotItText ? Resource.GotIt : Resource.Next;

        private bool ShowGotItText
        {
            get
            {
                // Worked example with five risks of which two are unread, on the second unread
                // risk: isLastRisk is true and hasReadAllRisks is (5 > 2 && 2 > 0), which is true,
                // so the button says Next because the review panel still follows. If nothing is
                // unread, or every risk is unread, the last risk shows Got it. An empty list
                // always shows Got it.
                var isLastRisk = RiskIndex == LastRiskIndex;
                var hasReadAllRisks = (_allRisks.Count > _unreadRisks.Count) && _unreadRisks.Count > 0;
                var showGotItText = (isLastRisk && !hasReadAllRisks) || !RisksToShow.Any();
                
                return showGotItText;
            }
        }
        
        private bool _loading;

        /// <summary>
        /// The scroll wrapper is created first because the RiskIndex setter scrolls through it.
        /// ContentLoaded is set last, so the body stays blank and the buttons disabled until the
        /// risks are in place.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _pageScroll = new PageScrollInteropWrapper(Js);
            await _pageScroll.Init();
            _propertyLocation = await KioskContentService.GetPropertyBoundary(PropertyId, AuthCode);
            await LoadRisks();
            
            if (_allRisks.Count < 1)
            {
                // With no risks at all the page is skipped and the user goes straight to check-in.
                NavigationManager.NavigateTo(PageUrls.Kiosk.KioskCheckIn(PropertyId, AuthCode, KioskService.IsCheckInLink));
            }
            else if (_unreadRisks.Count > 0)
            {
                ShowUnreadRisks();
            }
            else
            {
                ShowAllRisks();
            }

            ContentLoaded = true;
        }

        /// <summary>
        /// Assigning an empty list through the property also resets CurrentRisk. Unread risks are
        /// fetched only if the user has not yet viewed them in this session; otherwise _unreadRisks
        /// keeps its current contents, which start empty. The unread query is bounded by the user's
        /// LastInductionUtc.
        /// </summary>
        private async Task LoadRisks()
        {
            RisksToShow = new List<RiskModel>();
            var risks = await KioskContentService.GetAllRiskDtos(PropertyId, AuthCode);
            _allRisks = risks.Select(r => r.ToModel()).ToList();
            if (!KioskService.CurrentUser.HasViewedUnreadRisksInCurrentSession)
            {
                var unreadRisks = await KioskContentService.GetUnreadRiskDtos(PropertyId, AuthCode, KioskService.CurrentUser.LastInductionUtc);
                _unreadRisks = unreadRisks.Select(r => r.ToModel()).ToList();
            }
        }

        private void ShowUnreadRisks()
        {
            // ToList copies the source list, so the later RisksToShow.Clear() empties only the
            // displayed copy and leaves _unreadRisks and _allRisks intact.
            RisksToShow = _unreadRisks.ToList();
            RiskIndex = 0;
        }
        
        private void ShowAllRisks()
        {
            RisksToShow = _allRisks.ToList();
            RiskIndex = 0;
        }

        private async Task ScrollToTop()
        {
            await _pageScroll.ScrollToTop("risks-content-wrapper");
        }
        
        /// <summary>
        /// There are three paths. With an empty list, Next continues to check-in. Before the last
        /// risk it advances the carousel, and the carousel's index callback updates RiskIndex. On
        /// the last risk it finishes the pass.
        /// </summary>
        private async Task OnNextClicked()
        {
            if (!HasRisksToShow)
            {
                NextPage();
            }
            else if (RiskIndex < LastRiskIndex)
            {
                _carousel.Next();
            }
            else
            {
                // Clearing CurrentRisk removes the map selection, and _loading disables the Next
                // button and shows its spinner while the event is saved.
                CurrentRisk = null;
                _loading = true;
                
                if (_unreadRisks.Any())
                {
                    // get the most recently modified unread risk
                    var lastUnreadRiskModified = _unreadRisks.Max(r => r.LastModifiedUtc);
                    // The induction event is stamped with the newest LastModifiedUtc among the
                    // unread risks. The session flag stops a later LoadRisks from fetching them
                    // again, and clearing the list makes ShowGotItText and later clicks treat
                    // every risk as read.
                    await KioskService.CreateInductionEvent(PropertyId, AuthCode, lastUnreadRiskModified);
                    KioskService.CurrentUser.HasViewedUnreadRisksInCurrentSession = true;
                    _unreadRisks.Clear();
                }

                _loading = false;
                
                // The page moves on only if the full list was shown. After an unread subset it
                // stays, and the cleared list makes the body show the "review all" panel.
                if (RisksToShow.Count == _allRisks.Count)
                {
                    NextPage();
                }
                
                // The list is cleared on both paths, including right after navigation has been
                // requested.
                RisksToShow.Clear();
            }
        }

        /// <summary>
        /// Back steps the carousel back while there is an earlier risk; from the first risk, or
        /// from the empty panel, it returns to the previous page in browser history.
        /// </summary>
        private async Task OnBackClicked()
        {
            if (HasRisksToShow && RiskIndex != 0)
            {
                _carousel.Previous();
            }
            else
            {
                // Both flags stay set, which keeps Next disabled and Back spinning while the
                // browser navigates away.
                _loading = true;
                _backButtonLoading = true;
                await JavaScriptMethods.GoBack(Js);
            }
        }
        
        private void NextPage()
        {
            // Uses the same check-in URL as the no-risk case in OnInitializedAsync, passing
            // IsCheckInLink through.
            NavigationManager.NavigateTo(PageUrls.Kiosk.KioskCheckIn(PropertyId, AuthCode, KioskService.IsCheckInLink));
        }
    }
}
