/*
 * Tries to parse an SSO response, following the Try pattern with a bool result and an out value.
 */
using Portable.Dtos.Authentication;

namespace Brirobex.WebBlazor.Components.Services;

public interface ISsoResponseParserService
{
    bool TryParseSsoResponse(out WebAuthenticatorResponse response);
}
