/*
 * Event data naming a visiting user by id, with a Revert flag.
 */
using System;

namespace Brirobex.WebBlazor.Components.Events
{
    public class InductionUpdatedEventArgs : EventArgs
    {
        public long VisitingUserId { get; set; }
        public bool Revert { get; set; }
    }
}
