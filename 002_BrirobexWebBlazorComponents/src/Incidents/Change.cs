/*
 * Describes one titled change in one of three shapes, chosen by the constructor used: a single
 * before/after string pair, before/after line lists, or nested sub-changes. Members that
 * constructor doesn't set keep their defaults, which are empty lists or unset strings.
 */
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Incidents;

public class Change
{
    internal List<Change> SubChanges { get; set; } = [];
    internal List<string> BeforeLines { get; init; } = [];
    internal List<string> AfterLines { get; init; } = [];

    internal Change(string title, string before, string after)
    {
        Title = title;
        Before = before; 
        After = after;
    }

    internal Change(string title, List<string> beforeLines, List<string> afterLines)
    {
        Title = title;
        BeforeLines = beforeLines;
        AfterLines = afterLines;
    }
    
    internal Change(string title, List<Change> subChanges)
    {
        Title = title;
        SubChanges = subChanges;
    }

    internal string Title { get; init; }
    internal string Before { get; init; }

    internal string After { get; init; }
}
