namespace Drarenor.TextOut
{
    /// <summary>
    /// Icon shown on a balloon tooltip; None shows no icon.
    /// </summary>
    public enum BalooonToolTipIcon
    {
        None,
        Info,
        Warning,
        Error
    }
}
