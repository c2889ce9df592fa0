/// <summary>
/// One row of Cfg/playerExp: the total exp a level needs and the prize for reaching it.
/// </summary>
public class PlayerExpInfo
{
    public int level { get; set; }
    public int exp { get; set; }
    public int gold { get; set; }
    public int diamond { get; set; }
}
