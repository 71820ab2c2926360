/*
 * Passes add, remove and select events from toggle chips to the three callbacks its owner gives at
 * construction, and keeps no state of its own.
 */
using System;

namespace Brirobex.WebBlazor.Components.Chips;
public sealed class OpToggleChipGroupContext(Action<OpToggleChip> onChipAdded, Action<OpToggleChip> onChipRemoved,
                                             Action<OpToggleChip> onChipSelected)
{
    internal void Add(OpToggleChip chip) => onChipAdded(chip);

    internal void Remove(OpToggleChip chip) => onChipRemoved(chip);

    internal void OnChipSelected(OpToggleChip chip) => onChipSelected(chip);
}
