/*
 * Lists the four balloon tooltip icon choices, from None to Error.
 */
namespace Drarenor.TextOut
{
    public enum BalloonToolTipIcon
    {
        None,
        Info,
        Warning,
        Error
    }
}
