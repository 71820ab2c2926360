// Temporary entry point while src/Program.cs is out of the build (see the csproj); removed when it comes in.
namespace Brirobex.WebBlazor.Client;

internal static class BuildPlaceholder
{
    public static void Main() { }
}
