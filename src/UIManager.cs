/*
 * Holds scene references to the UI windows and panels so other classes can reach them through
 * UIManager.instance. Awake stores the instance, so it is null until Awake runs, and the last
 * component to wake replaces any earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	private static UIManager _instance;
	public Transform loadingPanel;
	public GameObject settingWindow;
	public UITweener NoviceIapPanel;
	public UIScaler SpecialIapPanel;
	public UITweener  ipaWnd;
	public UICommonWnd freeGoldsWnd;
	public UICommonWnd DoubleAwardWnd;
	public UICommonWnd PayBackWnd;
	public UICommonWnd BuyCarNeedGoldWnd;
	public UICommonWnd commonWnd;
	public UICommonWnd exitWnd;
	public UIShowBikeWnd bikeWnd;
	public UITryBikeFreeWnd freeBkeWnd;
	public GameObject levelDiffcultyWindow;
	public IapRecommend recommendWindow;
	public IapGoldPackage goldPackageWindow;
	[HideInInspector]
	public HUD hud;
	public MainPanel mainPanel;
	public UIBackground backGround;

	public static UIManager instance {
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}
	/// <summary>
	/// Changes the background Image's raycastTarget and the UIBackground's isActive flag together,
	/// so both always agree.
	/// </summary>
	public void ControlBGisActive(bool isAct)
	{
		backGround.GetComponent<Image> ().raycastTarget = isAct;
		backGround.isActive = isAct;
	}
	private void Destroy()
	{
		Debug.LogError ("Destroy UIMnager");
	}

}
