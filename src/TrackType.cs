/// <summary>
/// Whether a track is one-way or two-way.
/// </summary>
public enum TrackType
{
    OneWay,
    TwoWay
}
