/*
 * Reads an SSO result that arrives in the URL fragment under the key WebAuthenticatorResponse. It
 * deserializes the value from JSON and then rewrites the address without the fragment.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Authentication;

namespace Brirobex.WebBlazor.Client.Services;

public class SsoResponseParserService : ISsoResponseParserService
{
    private NavigationManager _navigationManager;

    public SsoResponseParserService(NavigationManager navigationManager)
    {
        _navigationManager = navigationManager;
    }

    public bool TryParseSsoResponse(out WebAuthenticatorResponse response)
    {
        response = null;
        //parsing URI
        var parseQuery = QueryHelpers.ParseQuery(_navigationManager.ToAbsoluteUri(_navigationManager.Uri).Fragment.TrimStart('#'));

        // A missing key returns before the try block, so the fragment stays in the URL.
        if(!parseQuery.TryGetValue("WebAuthenticatorResponse", out var value))
        {
            return false;
        }
       
        //jsonConvert to WebAuthenticatorResponse
        try
        {
             response = JsonConvert.DeserializeObject<WebAuthenticatorResponse>(value);
            return true;

        }
        catch (JsonException)
        {
            return false;
        }
        finally
        {
            // Runs after success or a JsonException, and also before any other exception
            // propagates.
            RemoveFragmentFromUrl();
        }

       

    }

    private void RemoveFragmentFromUrl()
    {
        var builder = new UriBuilder(_navigationManager.ToAbsoluteUri(_navigationManager.Uri)) { Fragment = "" };
        // With replace set to true the current history entry is swapped out, so Back does not
        // return to the URL that carries the response data.
        _navigationManager.NavigateTo(builder.ToString(), false, true);
    }
}
