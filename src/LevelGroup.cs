/*
 * Fills one page of level buttons. The group index times the page size gives the first level
 * index, and each child LevelNode receives a 1-based level number and its config. For example,
 * groupIndex 2 with a page size of 10 starts at index 20 and numbers the nodes 21, 22 and so on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGroup : MonoBehaviour
{
    public int groupIndex = 0;

    void Start()
    {
        LevelNode[] levelNodeAry = gameObject.GetComponentsInChildren<LevelNode>(true);
        int index = groupIndex * GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE;
        List<LevelInfo> levelInfoList = LevelManager.instance.GetGroupLevels(index);

        for (int i = 0; i < levelNodeAry.Length; ++i)
        {
            LevelNode node = levelNodeAry[i];

            // Nodes beyond the levels returned for this page are left as they are.
            if (i < levelInfoList.Count)
            {
                node.Init(index + i + 1, levelInfoList[i]);
            }
        }

        List<LevelInfo> list = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");

        // The last CommonLevel row's group divided by the page size is the first page index to
        // hide. For example, a last group of 30 and a page size of 10 hide pages 3 and up.
        if (groupIndex >= list[list.Count - 1].group/GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE)
        {
            transform.gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }
}
