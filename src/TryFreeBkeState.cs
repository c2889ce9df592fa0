/// <summary>
/// Show is the offer with a video and an exit, which the window handles as Exit.
/// </summary>
public enum TryFreeBkeState
{
    Exit,
    Try,
    Buy,
    Show = Exit
}
