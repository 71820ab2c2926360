namespace Brirobex.WebBlazor.Components.Enums;

public enum IconSize
{
    /// <summary>
    /// Xxs has no pixel size noted here, unlike the other members.
    /// </summary>
    Xxs,

    /// <summary>
    /// 12px
    /// </summary>
    Xs,

    /// <summary>
    /// 16px
    /// </summary>
    Sm,

    /// <summary>
    /// 20px
    /// </summary>
    Md,

    /// <summary>
    /// 24px
    /// </summary>
    Lg,

    /// <summary>
    /// 32px
    /// </summary>
    Xl,

    /// <summary>
    /// 40px
    /// </summary>
    Xxl
}
