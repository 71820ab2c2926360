/*
 * A phone number input paired with a country selector whose dialing prefix is held in Prefix. On
 * initialization the country list is fetched. A country is then chosen from the incoming Prefix if
 * it matches one; otherwise the service's current country is used, and the choice is pushed out
 * through PrefixChanged. The Prefix setter keeps _selectedCountry in step with the prefix and will
 * not clear a prefix once one is set. Loaded completes after initialization whether or not the
 * service calls succeed, so callers can await it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Portable.Dtos;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Constants;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public partial class PhoneInput : ComponentBase
    {
        [Inject]
        private ICountryService CountryService { get; set; }

        private CountryDto _selectedCountry;
        private string _prefix;
        private BrirobexInput<string> _input;
        private List<CountryDto> _countries = new();

        [Parameter]
        public string Prefix
        {
            get => _prefix;
            set
            {
                // When the value is unchanged, nothing is updated except that the US/Canada prefix
                // constant is pinned to the entry with IsoDualCode "US".
                if (value == _prefix)
                {
                    if (_prefix == PhonePrefixConstants.USOrCanadaPhonePrefix)
                    {
                        _selectedCountry = _countries.FirstOrDefault(c => c.IsoDualCode == "US");
                    }

                    return;
                }

                // An empty incoming value does not clear an existing prefix; the old prefix is
                // sent back through PrefixChanged instead.
                if (string.IsNullOrWhiteSpace(value) && !string.IsNullOrWhiteSpace(_prefix))
                {
                	PrefixChanged.InvokeAsync(_prefix);
                    return;
                }

                _prefix = value;
                // This is null when no loaded country has this prefix, including while _countries
                // is still empty before initialization finishes.
                _selectedCountry = _countries.FirstOrDefault(c => c.PhoneNumberPrefix == _prefix);

                PrefixChanged.InvokeAsync(_prefix);
            }
        }

        [Parameter]
        public EventCallback<string> PrefixChanged { get; set; }

        [Parameter]
        public string Number { get; set; }

        [Parameter]
        public EventCallback<string> NumberChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        [Parameter]
        public string Hint { get; set; }

        [Parameter]
        public bool Immediate { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }
        
        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public int DebounceInterval { get; set; }

        [Parameter]
        public int ValidationDebounceInterval { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public string RootStyle { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new();
        
        public TaskCompletionSource Loaded { get; } = new();

        private string GetCountryFlagFromIsoDualCode(CountryDto context)
        {
            // For example, IsoDualCode "GB" maps to .../images/flags/gb.png.
            return "_content/Brirobex.WebBlazor.Components/images/flags/" + context.IsoDualCode.ToLower() + ".png";
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            try
            {
                _countries = await CountryService.GetCountries();

                if (!string.IsNullOrWhiteSpace(Prefix))
                {
                    var selected = _countries.FirstOrDefault(c => c.PhoneNumberPrefix == Prefix);

                    if (selected is not null)
                    {
                        // A matching incoming prefix takes precedence over the current-country
                        // lookup.
                        CountryChanged(selected);

                        return;
                    }
                }

                var current = await CountryService.GetCurrentCountry();

                CountryChanged(current);
            }
            finally
            {
                // Completed in finally so awaiting callers are released even if a service call
                // throws.
                Loaded.TrySetResult();
            }
        }

        public void ForceShowValidation()
        {
            _input.ForceShowValidation();
        }

        private void CountryChanged(CountryDto selected)
        {
            _selectedCountry = selected;
            // The prefix, or null when no country is given, is reported to the parent rather than
            // assigned to Prefix here.
            PrefixChanged.InvokeAsync(selected?.PhoneNumberPrefix);
        }
    }
}
