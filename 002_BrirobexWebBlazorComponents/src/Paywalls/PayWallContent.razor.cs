/*
 * Takes the same paywall parameters as the card, plus a feature type that picks a set of slides.
 * Each time parameters are set, a non-null FeatureType reloads the slide list from PaywallSlides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Paywalls;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Paywalls
{
    public partial class PayWallContent : ComponentBase
    {
        [Parameter] public string Header { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public EventCallback OnButtonClick { get; set; }
        [Parameter] public string Href { get; set; }
        [Parameter] public string BodyText { get; set; } = Resource.PaywallContentBody;
        [Parameter] public Type FeatureType { get; set; }

        private List<SlideModel> _slides = new List<SlideModel>();
        private int _selectedIndex;

        /// <summary>
        /// With three slides this is true only at index 2; with an empty list it compares against
        /// -1.
        /// </summary>
        private bool IsLastSlide => _selectedIndex == _slides.Count - 1;

        protected override void OnParametersSet()
        {
            // A null FeatureType leaves the current list as it is, which is the empty starting
            // list until a type has been given.
            if (FeatureType != null)
            {
                _slides = PaywallSlides.GetAllPaywallSlides(FeatureType).ToList();
            }
        }
    }
}
