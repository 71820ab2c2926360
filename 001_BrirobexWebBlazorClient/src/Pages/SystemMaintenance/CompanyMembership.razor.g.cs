#pragma warning disable 1591

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance
{
    #line default
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using AngleSharp.Text;
    using Portable.Dtos.Users;
    using Brirobex.WebBlazor.Components.Services.Companies;
#nullable restore
#line 1 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Web.Virtualization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.WebAssembly.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.JSInterop;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Brirobex.WebBlazor.Client;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Brirobex.WebBlazor.Client.Layouts;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Brirobex.WebBlazor.Client.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using MudBlazor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Text.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 17 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Brirobex.WebBlazor.Components.Shared;

#line default
#line hidden
#nullable disable
    [Microsoft.AspNetCore.Authorization.AuthorizeAttribute(
#nullable restore
#line 4 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                  Roles = "SystemAdmin"

#line default
#line hidden
#nullable disable
    )]
    [Microsoft.AspNetCore.Components.RouteAttribute("/SystemMaintenance/companies/{CompanyId:long}/memberships")]
    public class CompanyMembership : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Brirobex.WebBlazor.Components.Shared.BrirobexPageTitle>(0);
            __builder.AddComponentParameter(1, "Title", "Manage Company Memberships");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n\r\n");
            __builder.OpenElement(3, "div");
            __builder.OpenComponent<Brirobex.WebBlazor.Components.Banners.AlertBanner>(4);
            __builder.AddComponentParameter(5, "Icon", 
#nullable restore
#line 11 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                  "icon-alert-circle"

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(6, "Class", "mx-5 mt-8");
            __builder.AddComponentParameter(7, "Title", "Howdy! Looking for Bulk Invite?");
            __builder.AddComponentParameter(8, "Dismissible", 
#nullable restore
#line 14 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                              false

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(9, "Subtitle", "This tool is now a company admin feature - head on down to the company members\r\n                            page to access this feature!");
            __builder.CloseComponent();
            __builder.AddMarkupContent(10, "\r\n\r\n    ");
            __builder.OpenComponent<global::MudBlazor.MudContainer>(11);
            __builder.AddComponentParameter(12, "Class", "d-flex flex-column py-4 form-container");
            __builder.AddAttribute(13, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudText>(14);
                __builder2.AddComponentParameter(15, "Class", "mb-4");
                __builder2.AddComponentParameter(16, "Typo", 
#nullable restore
#line 20 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                   global::MudBlazor.Typo.h5

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(18, "Bulk Add Members (no invite)");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(19, "\r\n        ");
                __Blazor.Brirobex.WebBlazor.Client.Pages.SystemMaintenance.CompanyMembership.TypeInference.CreateMudTextField_0(__builder2, 20, 21, 
#nullable restore
#line 21 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                  Variant.Outlined

#line default
#line hidden
#nullable disable
                , 22, "Emails to add (csv)", 23, 
#nullable restore
#line 21 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                    5

#line default
#line hidden
#nullable disable
                , 24, 
#nullable restore
#line 21 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                      _emailListCsv

#line default
#line hidden
#nullable disable
                , 25, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _emailListCsv = __value, _emailListCsv)));
                __builder2.AddMarkupContent(26, "\r\n        ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Buttons.BrirobexButton>(27);
                __builder2.AddComponentParameter(28, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 25 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                 AddMembers

#line default
#line hidden
#nullable disable
                )));
                __builder2.AddComponentParameter(29, "Class", "my-4");
                __builder2.AddComponentParameter(30, "FullWidth", 
#nullable restore
#line 25 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                                                   false

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(31, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(32, "Add Members");
                }
                ));
                __builder2.CloseComponent();
#nullable restore
#line 27 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
     if (_addResult is not null && (_addResult.SuccessfullyAddedEmails.Any() || _addResult.FailedToAddEmails.Any()))
    {

#line default
#line hidden
#nullable disable
                __builder2.OpenComponent<global::MudBlazor.MudExpansionPanels>(33);
                __builder2.AddAttribute(34, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
#nullable restore
#line 29 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
         if (_addResult.SuccessfullyAddedEmails.Any())
        {

#line default
#line hidden
#nullable disable
                    __builder3.OpenComponent<global::MudBlazor.MudExpansionPanel>(35);
                    __builder3.AddComponentParameter(36, "Style", "background-color: var(--web-emerald-20);");
                    __builder3.AddComponentParameter(37, "Text", 
#nullable restore
#line 31 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                                          $"Successfully added ({_addResult.SuccessfullyAddedEmails.Count})"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddComponentParameter(38, "Dense", 
#nullable restore
#line 31 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                                                                                      true

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(39, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
#nullable restore
#line 32 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                 foreach (var item in _addResult.SuccessfullyAddedEmails)
                {

#line default
#line hidden
#nullable disable
                        __builder4.OpenElement(40, "p");
                        __builder4.AddContent(41, 
#nullable restore
#line 34 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                     item

#line default
#line hidden
#nullable disable
                        );
                        __builder4.CloseElement();
#nullable restore
#line 35 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                }

#line default
#line hidden
#nullable disable
                    }
                    ));
                    __builder3.CloseComponent();
#nullable restore
#line 37 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
        }
  
        if (_addResult.FailedToAddEmails.Any())
        {

#line default
#line hidden
#nullable disable
                    __builder3.OpenComponent<global::MudBlazor.MudExpansionPanel>(42);
                    __builder3.AddComponentParameter(43, "Style", "background-color: var(--web-red);color: var(--web-white);");
                    __builder3.AddComponentParameter(44, "Text", 
#nullable restore
#line 41 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                                                    $"Failed to add ({_addResult.FailedToAddEmails.Count})"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddComponentParameter(45, "Dense", 
#nullable restore
#line 41 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                                                                                                           true

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(46, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
#nullable restore
#line 42 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                 foreach (var item in _addResult.FailedToAddEmails)
                {

#line default
#line hidden
#nullable disable
                        __builder4.OpenElement(47, "p");
                        __builder4.AddContent(48, 
#nullable restore
#line 44 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                     item

#line default
#line hidden
#nullable disable
                        );
                        __builder4.CloseElement();
#nullable restore
#line 45 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
                }

#line default
#line hidden
#nullable disable
                    }
                    ));
                    __builder3.CloseComponent();
#nullable restore
#line 46 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
        }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.CloseComponent();
    }
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
#nullable restore
#line 55 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\Pages\SystemMaintenance\CompanyMembership.razor"
       
    [Parameter]
    public long CompanyId { get; set; }

    string _emailListCsv;
    BulkAddMembersResultDto _addResult;

    async Task AddMembers()
    {
        var emails = (_emailListCsv ?? string.Empty).SplitCommas();
        _addResult = await BulkMembershipService.BulkAdd(CompanyId, emails);
    }

#line default
#line hidden
#nullable disable

        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IBulkMembershipService BulkMembershipService { get; set; }
    }
}
namespace __Blazor.Brirobex.WebBlazor.Client.Pages.SystemMaintenance.CompanyMembership
{
    #line hidden
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
#nullable restore
#line 1 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Web.Virtualization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.WebAssembly.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.JSInterop;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Brirobex.WebBlazor.Client;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using global::Brirobex.WebBlazor.Client.Layouts;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using global::Brirobex.WebBlazor.Client.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using MudBlazor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Text.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 17 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "E:\BrirobexWebv2\Brirobex.WebBlazor.Client\_Imports.razor"
using global::Brirobex.WebBlazor.Components.Shared;

#line default
#line hidden
#nullable disable
    public static class TypeInference
    {
        public static void CreateMudTextField_0<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::MudBlazor.Variant __arg0, int __seq1, global::System.String __arg1, int __seq2, global::System.Int32 __arg2, int __seq3, T __arg3, int __seq4, global::Microsoft.AspNetCore.Components.EventCallback<T> __arg4)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Variant", __arg0);
        __builder.AddComponentParameter(__seq1, "Label", __arg1);
        __builder.AddComponentParameter(__seq2, "Lines", __arg2);
        __builder.AddComponentParameter(__seq3, "Text", __arg3);
        __builder.AddComponentParameter(__seq4, "TextChanged", __arg4);
        __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
