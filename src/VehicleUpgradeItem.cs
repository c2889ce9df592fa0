/*
 * Shows one attribute's upgrade row.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleUpgradeItem : MonoBehaviour {
	public Text txtConsume;
	public GameObject btnLevelUp;
	public GameObject upArrow;
	public GameObject textMax;
	public GameObject levelUpTip;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// A null info means the attribute is at max: Max is shown and the button, arrow and tip are
	/// hidden. Otherwise the tip shows only when gold covers the cost, for example gold 500 against
	/// cost 300.
	/// </summary>
	public void SetLevelUpInfo(VehicleLevelUpInfo info,int attrIndex)
	{
		if (info != null) {
			txtConsume.text = info.consumeGold [attrIndex] + string.Empty;
			upArrow.SetActive (true);
			textMax.SetActive (false);
			btnLevelUp.SetActive (true);
			levelUpTip.SetActive (PlayerData.instance.gold >= info.consumeGold[attrIndex]);
		} else {
			upArrow.SetActive (false);
			textMax.SetActive (true);
			btnLevelUp.SetActive (false);
			levelUpTip.SetActive (false);
		}
	}
}
