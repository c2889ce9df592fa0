/*
 * Popup that offers one bike in three modes. Exit offers a video for a free bike, Try uses the
 * free bike, and Buy is a timed discounted purchase. ShowCar sets the content and which widgets
 * are visible for the given state, OnSure and OnExit act according to that state, and FixedUpdate
 * runs a 60-second countdown in Buy mode before closing. Several close paths reset the player's
 * failure counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UITryBikeFreeWnd : MonoBehaviour {
	public Text txtTitle;
	public Text txtMes;
	public Text txtBtn;
	public Text txtname;
	public Text txtprice;
	public Text txtoldprice;
	public Text txttime;
	public GameObject objExit;
	public GameObject objBuyCloseHit;
	public Image vehicleSprie;
	public Image priceOffSprie;
	public Sprite[] vehicleSprites;
	public AnimationTools animation;
	private static UITryBikeFreeWnd _instance;
	private VehicleCfgInfo _curVehicleCfg;
	private IapInfo _curVehicleIapInof;
	private TryFreeBkeState _curState;
	private System.DateTime leftTime;
	public UITryBikeFreeWnd()
	{
	}
	private void Awake()
	{
		_instance = this;
	}
	private void Start ()
	{
	}
	public void ShowCar(string title,string mes,string btntxt,int bikeID,TryFreeBkeState sta)
	{
		gameObject.SetActive (true);
		_curState = sta;
		_curVehicleCfg = VehicleManager.instance.GetVehicleInfo (bikeID);
		// The IAP id is bikeID + 30, so bike 2 looks up IAP 32.
		_curVehicleIapInof = IapManager.instance.GetIapInfoFromID (bikeID + 30);

		// Sprites are indexed from bikeID − 1, so bikeID must be between 1 and the array length.
		vehicleSprie.sprite = vehicleSprites [bikeID-1];
		txtTitle.text = title;
		txtMes.text = mes;
		txtBtn.text = btntxt;
		objBuyCloseHit.SetActive (false);
		if (_curState == TryFreeBkeState.Exit) {
			objExit.SetActive (true);
			txtname.gameObject.SetActive (true);
			txtprice.gameObject.SetActive (false);
			txtoldprice.gameObject.SetActive (false);
			txttime.gameObject.SetActive (false);
			priceOffSprie.gameObject.SetActive (false);
			txtname.text = _curVehicleCfg.name;
		} else if (_curState == TryFreeBkeState.Try) {
			objExit.SetActive (false);
			txtname.gameObject.SetActive (true);
			txtprice.gameObject.SetActive (false);
			txtoldprice.gameObject.SetActive (false);
			txttime.gameObject.SetActive (false);
			priceOffSprie.gameObject.SetActive (false);
			txtname.text = _curVehicleCfg.name;
		} else if (_curState == TryFreeBkeState.Buy) {
			objExit.SetActive (true);
			txtname.gameObject.SetActive (false);
			txtprice.gameObject.SetActive (true);
			txtoldprice.gameObject.SetActive (true);
			txttime.gameObject.SetActive (true);
			priceOffSprie.gameObject.SetActive (true);
			txtprice.text = "$ " + _curVehicleIapInof.price;
			txtoldprice.text = "$ "+_curVehicleIapInof.oldPrice;
			// The deadline uses the system clock and is 60 s from now; the label starts at 01:00.
			leftTime = DateTime.Now.AddSeconds(60);
			txttime.text = "time left : 01:00";
		}
	}
	private void FixedUpdate()
	{
		if (_curState == TryFreeBkeState.Buy) {
			TimeSpan ts = leftTime-DateTime.Now;
			if (ts.TotalSeconds > 0) {
				// Only the Seconds part is shown, with a fixed "00:" prefix. With 42.7 s left it
				// shows "00:42".
				txttime.text = "time left : 00:"+ts.Seconds.ToString ().PadLeft (2, '0');
			} else {
				txttime.text = "time left : 00:00";
				// When time runs out, the counters are reset and the window hides, the same as
				// OnClose.
				PlayerData.instance.totalLevelFailedCount = 0;
				PlayerData.instance.curFailedLevelGroup = 0;
				gameObject.SetActive (false);
			}
		}
	}
	public void OnSure()
	{
		if (_curState == TryFreeBkeState.Exit) {
			Umeng.Analytics.Event ("PlayVideo", "FREEBIKE");
			// The callback ignores code and reopens this window, through UIManager's reference, in
			// Try state for the free vehicle.
			AdManager.instance.PlayVideo (AdManager.FREEBIKE_TYPE, (code) => {
				VehicleCfgInfo temp = VehicleManager.instance.GetFreeVehicleInfo();
				UIManager.instance.freeBkeWnd.ShowCar(Language.instance.GetText(70),Language.instance.GetText(100),Language.instance.GetText(97),temp.id,TryFreeBkeState.Try);
			});

		} else if (_curState == TryFreeBkeState.Try) {
			PlayerData.instance.UseFreeBike = true;
			LevelManager.instance.ResetLevel ();
			// _curState is still Try here, so OnExit only hides the window.
			OnExit ();
		} else if (_curState == TryFreeBkeState.Buy) {
			PlayerData.instance.BuyFreeBike = true;
			IapManager.instance.InPurchasing (_curVehicleIapInof);
		}
	}
	public void OnExit()
	{
		if (_curState == TryFreeBkeState.Exit) {
			PlayerData.instance.totalLevelFailedCount = 0;
			PlayerData.instance.curFailedLevelGroup = 0;
			gameObject.SetActive (false);
		} else if (_curState == TryFreeBkeState.Try) {
			gameObject.SetActive (false);
		} else if (_curState == TryFreeBkeState.Buy) {
			// In Buy mode, exit does not close the window; it shows objBuyCloseHit instead.
			objBuyCloseHit.SetActive (true);
		}
	}
	public void OnClose()
	{
		PlayerData.instance.totalLevelFailedCount = 0;
		PlayerData.instance.curFailedLevelGroup = 0;
		gameObject.SetActive (false);
	}
}
