/// <summary>
/// The three bike attributes; the value is the index into the attribute arrays.
/// </summary>
public enum VehicleAttr
{
    Speed = 0,
    Acceleration = 1,
    Handling = 2
}
