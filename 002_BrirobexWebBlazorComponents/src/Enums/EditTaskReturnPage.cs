/*
 * Return-page choices start at 1, so the default value 0 matches no member.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum EditTaskReturnPage
{
    Dashboard = 1,
    TaskListView = 2
}
