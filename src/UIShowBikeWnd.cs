/*
 * Popup that shows one vehicle's picture and name, either as a sale offer or as a bike to use, and
 * then routes the player to it. ShowCar fills the popup and remembers the vehicle and mode;
 * OpenGarage either loads the garage scene with that state stored in PlayerData or, when already
 * in the garage, switches the current vehicle and refreshes the garage panel in place.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using TMPro;

public class UIShowBikeWnd : MonoBehaviour
{
    public Text txtBikeName;
    public Text txtSale;

    public Image vehicleSprie;
    public Sprite[] vehicleSprites;
    private static UIShowBikeWnd _instance;
    private VehicleCfgInfo _curVehicleCfg;
    bool buyBike;

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {

    }

    public void ShowCar(int bikeID, bool showSale = false)
    {
        gameObject.SetActive(true);
        buyBike = showSale;

        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeID);

        // The sprite array is ordered by vehicle id starting at 1: id 3 uses vehicleSprites[2].
        vehicleSprie.sprite = vehicleSprites[bikeID - 1];
        txtBikeName.text = _curVehicleCfg.name;
        txtSale.text = showSale ? Language.instance.GetText(72) : Language.instance.GetText(94);
    }

    public void OpenGarage()
    {
        UIManager.instance.ControlBGisActive(false);
        if (UIController.controlState != UIControlState.Garage)
        {
            // In sale mode the current vehicle is left unchanged; only the buyBike flag goes to
            // the garage.
            PlayerData.instance.buyBike = buyBike;
            if (!buyBike)
            {
                PlayerData.instance.curUseVehicle = _curVehicleCfg.id;
            }
            AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
            PlayerData.instance.enterGarage = true;
            SceneManager.LoadScene("StartGarage");
        }
        else
        {

            // Inside the garage the vehicle is switched whatever the sale mode.
            PlayerData.instance.curUseVehicle = _curVehicleCfg.id;
            GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
            VehicleCfgInfo info = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle);
            GaragePanel.instance.LoadMotor(info);
        }
        gameObject.SetActive(false);
    }

    public void OnExit()
    {
        UIManager.instance.ControlBGisActive(false);
        gameObject.SetActive(false);
    }
}
