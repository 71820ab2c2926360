/*
 * Shows a list of users as a MudAvatarGroup of UserAvatar children, sorted by display name and
 * capped at MaxAvatarsToDisplay, followed by one marker avatar holding the hidden count when the
 * list is longer. The visible subset and the marker label are cached in fields.
 * UpdateDisplayedUsers recomputes them only when a different list instance is assigned or the
 * limit changes, not on every render. Rendering then just walks the cached list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Profile
{
    public class UserAvatarGroup : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudAvatarGroup>(0);
            __builder.AddComponentParameter(1, "Spacing", (object)Spacing);
            __builder.AddComponentParameter(2, "MaxSize", (object)AvatarSize);
            // MudAvatarGroup gets one more than the limit, so the displayed users plus the marker
            // all fit and the overflow marker comes only from this component.
            __builder.AddComponentParameter(3, "Max", (object)(MaxAvatarsToDisplay + 1));
            __builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                foreach (var user in _usersToDisplay)
                {
                    __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Profile.UserAvatar>(5);
                    __builder2.AddComponentParameter(6, "Size", (object)AvatarSize);
                    __builder2.AddComponentParameter(7, "Name", (object?)user.UserDisplayName);
                    __builder2.AddComponentParameter(8, "ImageUri", (object?)user.ProfileImage?.Uri);
                    __builder2.AddComponentParameter(9, "IsInAvatarGroup", (object)true);
                    __builder2.CloseComponent();
                }
                // This check uses the live count, while the marker's label was fixed at the last
                // recompute.
                if (Users.Count > MaxAvatarsToDisplay)
                {
                    __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Profile.UserAvatar>(10);
                    __builder2.AddComponentParameter(11, "Size", (object)AvatarSize);
                    __builder2.AddComponentParameter(12, "Name", (object?)_maxUser.UserDisplayName);
                    __builder2.AddComponentParameter(13, "IsInAvatarGroup", (object)true);
                    __builder2.AddComponentParameter(14, "IsMaxAvatar", (object)true);
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
        }
        [Parameter]
        public int Spacing { get; set; } = 1;

        [Parameter]
        public Size AvatarSize { get; set; }

        [Parameter]
        public int MaxAvatarsToDisplay { get; set; } = 4;

        private List<UserProfileModel> _usersToDisplay = [];
        /// <summary>
        /// One instance is reused as the marker and only its UserDisplayName is rewritten; it is
        /// passed with IsMaxAvatar so UserAvatar shows the label as it is.
        /// </summary>
        private UserProfileModel _maxUser = new();
        private List<UserProfileModel> _users = [];
        /// <summary>
        /// The limit that _usersToDisplay was built with; it starts at 0, so the first
        /// OnParametersSet with the default limit of 4 always recomputes.
        /// </summary>
        private int _computedMax;

        protected override void OnParametersSet()
        {
            // Blazor may assign Users before MaxAvatarsToDisplay in the same parameter pass, so
            // the setter can run with the old limit; this check then redoes the work with the new
            // one.
            if (_computedMax != MaxAvatarsToDisplay)
            {
                UpdateDisplayedUsers();
            }
        }

        [Parameter]
        public List<UserProfileModel> Users
        {
            get
            {
                return _users;
            }
            set
            {
                // Reference comparison only: adding to or removing from the same list instance
                // does not trigger a recompute.
                if (_users == value)
                {
                    return;
                }
                _users = value;
                UpdateDisplayedUsers();
            }
        }

        /// <summary>
        /// The displayed subset is computed once per assigned list, and again when
        /// MaxAvatarsToDisplay changes.
        /// </summary>
        private void UpdateDisplayedUsers()
        {
            _computedMax = MaxAvatarsToDisplay;
            if (Users.Count > MaxAvatarsToDisplay)
            {
                // OrderBy is stable, so users with equal names keep their list order; the first
                // MaxAvatarsToDisplay by name are shown and the rest are only counted.
                _usersToDisplay = [.. Users.OrderBy(u => u.UserDisplayName).Take(MaxAvatarsToDisplay)];

                int hiddenUserCount = Users.Count - MaxAvatarsToDisplay;

                // Examples with a limit of 4: 7 users hide 3 and the label is "+3"; 20 users hide
                // 16 and the label is "16" with no plus; 104 or more users reach the last arm and
                // get ":D".
                _maxUser.UserDisplayName = hiddenUserCount switch
                {
                    <= 9 => $"+{hiddenUserCount}",
                    <= 99 => $"{hiddenUserCount}",
                    _ => ":D",
                };
            }
            else
            {
                _usersToDisplay = [.. Users.OrderBy(u => u.UserDisplayName)];
            }
        }
    }
}
