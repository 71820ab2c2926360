/*
 * Keeps a local copy of the user profile, starting from User, and replaces it with a
 * with-expression copy whenever the title changes, so the original User object is left unchanged.
 */
using MudBlazor;
using Brirobex.WebShared.Auth.Services.Interfaces;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Dtos.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebShared.Common.Extensions;
using Brirobex.WebBlazor.Components.Inputs;
using BriroBex.Portable.Dtos.Registration;
using BriroBex.Blazor.Messenger;
using BriroBex.Portable.Common.Extensions;

namespace Brirobex.WebBlazor.Components.AccountSetup;

public partial class TrialDetailsInfo
{
    private UserPayload UserProfile { get; set; }
    protected override void OnInitialized()
    {
        UserProfile = User;
    }
    private async Task TitleSet(string title)
    {
        if(string.IsNullOrWhiteSpace(title))
        {
            // Blank or whitespace-only input such as "  " clears the title to null instead of
            // storing spaces.
            UserProfile = UserProfile with { Title = null };
            return;
        }
        UserProfile = UserProfile with { Title = title };
    }
}
