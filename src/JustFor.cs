/*
 * Sets up a test state. On start it raises experience, gold and diamonds to large fixed values,
 * unlocks levels 0-99 and buys vehicles 1-11; on every frame it deactivates each object listed in
 * inVisibles.
 */
using UnityEngine;

public class JustFor : MonoBehaviour {

    public GameObject[] inVisibles;

	void Start () 
    {
        PlayerData.instance.playerExp = 300000000;
        PlayerData.instance.gold = 900000000;
        PlayerData.instance.diamond = 1000;
        for (int i = 0; i < 100; ++i)
        {
            PlayerData.instance.UnlockLevel(i);
        }
        for (int i = 1; i < 12; ++i)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(i));           
            
        }
    }
    void Update()
    {
        for (int i = 0; i < inVisibles.Length; ++i)
        {
            inVisibles[i].SetActive(false);
        }
    }
}
