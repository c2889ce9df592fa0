/// <summary>
/// Shared game constants plus a few static fields that can change at runtime. They cover speed
/// conversion (0.4 is the inverse of 2.5), terrain side borders, overtaking and spawn spacing, view
/// range, revive rules, rating and banner intervals, and the analytics app key. Const values are
/// compiled into each caller, so changing one means rebuilding every user.
/// </summary>
public class GlobalConfig
{
	public static float oneOverMsToKmhFactor = 0.4f;

	public static float RIGHT_BORDER_TERRAIN = 7.26f;
	public static float LEFT_BORDER_TERRAIN = -7.26f;

	public const bool FOR_VIDEO = true;

	public const bool DRIVE_ON_LEFT = false;

	public const float OVERTAKE_VEC_DIST = 5;
	public const float OVERTAKE_HOR_DIST = 1.5f;

	public const float MS_TO_KMH_FACTOR = 2.5f;

	public const float MAX_SPAWN_COUNT = 12;
	public const float MIN_VEHICLE_DISTANCE = 14;

    public const int MAX_LEVEL_COUNT_PET_PAGE = 10;

    public const int VIEW_RANGE = 250;

	public static bool DEBUG = false;
	public const int KM_TO_GOLD = 100;
    //复活增加的时间
	public const int REVIVE_ADD_TIME = 15;
    //复活等待时间
	public const int REVIVE_WAIT_TIME = 5;
    //每局最多看视频复活次数
	public const int PLAY_VIDEO_REVIVE_COUNT = 2;

	public  const int  MAX_PROB_VALUE = 10000;

	public const string UMENG_APP_KEY = "YOUR_UMENG_APP_KEY";

	public const int RATE_INTERVAL = 5;
	public const int SHOW_BANNER_LEVEL_GROUP = 3;

	public const int SHOW_WIND_SPEED_KMH = 60;
    //穿越时间
	public const int INTESECT_PAUSE_SPAN = 90;
    //跳转到下一关插屏预加载时间
	public const int INTESECT_ENDLEVEL_SPAN = 120;
}
