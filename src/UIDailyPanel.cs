using UnityEngine;
using System.Collections.Generic;

public class UIDailyPanel : MonoBehaviour {
    public GameObject itemsPanel;

    /// <summary>
    /// Rows are matched to config entries by index, so child order must follow dailyPrizeList and
    /// the counts must be equal or no row is initialised.
    /// </summary>
    void Start() {
        UIDailyItem[] items = itemsPanel.GetComponentsInChildren<UIDailyItem>();
        List<DailyPrizeItem> prizeItemList = DailyPrizeManager.instance.dailyPrizeList;
        if (prizeItemList.Count != items.Length) {
            Debug.LogError("Cfg Error!");
            return;
        }
        for (int i = 0; i < items.Length; i++) {
            items[i].Init(prizeItemList[i]);
        }
    }

    void Update() {
        // In the editor, pressing A wipes all PlayerPrefs.
        #if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A)){
            PlayerPrefs.DeleteAll();
        }
        #endif
    }

    public void OnClose() {
        MainPanel.instance.CloseDailyPanel();
    }
}
