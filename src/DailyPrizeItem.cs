/// <summary>
/// One row of Cfg/dailyPrize; id n is the prize of the n-th day of the login streak.
/// </summary>
public class DailyPrizeItem
{
    public int id { get; set; }
    public string title { get; set; }
    public int gold { get; set; }
    public int diamond { get; set; }
}
