/*
 * Lays out the in-app purchase screen and keeps the gold and diamond labels current. Start finds
 * the slot objects by name, measures one slot width from the key and life slots, fills ten
 * numbered offers, then calls RefreshIapInfos. That method fills the fixed key and life offers. It
 * hides the promotion slot when there is no promotion and the double coin slot once double coin is
 * bought, narrowing the content by one slot width per hidden slot and shifting the rest to close
 * the gap. NoDoubleCoinIap and NoPromotionIap later apply the same kind of shift for one slot.
 */
using UnityEngine;
using UnityEngine.UI;
public class IapInfos : MonoBehaviour
{
    public Text txtGold;
    public Text txtDiamond;

    GameObject leftIap;
    GameObject rightIap;
    GameObject midIap;
    GameObject content;
    GameObject line;

    GameObject keyIap;
    GameObject lifeIap;

    /// <summary>
    /// Slot width: horizontal distance from the key slot to the life slot, e.g. key at x 100 and
    /// life at 260 give 160.
    /// </summary>
    float dis;
    public static IapInfos instance
    {
        get 
        {
            return TSingletonn<IapInfos>.Instance;
        }
    }
    void Start()
    {
        // GameObject.Find returns only active objects, so these slots must be active when Start
        // runs; a missing key or life slot throws at the distance calculation.
        leftIap = GameObject.Find("Left_Iap");
        rightIap = GameObject.Find("Right_Iap");
        midIap = GameObject.Find("MId_IapInfos");
        content = GameObject.Find("IapContent");
        line = GameObject.Find("line");

        keyIap = GameObject.Find("motorkey_Iap");
        lifeIap = GameObject.Find("motorlife_Iap");
        dis = lifeIap.transform.position.x - keyIap.transform.position.x;

        // Inactive children are included; element 0 is skipped and elements 1 to 10 get offers
        // with ids 1 to 10, so at least eleven IapNodes must exist.
        IapNode[] IapNodes = gameObject.GetComponentsInChildren<IapNode>(true);
        for (int i = 0; i < 10; i++ )
        {
            IapNode iapNode = IapNodes[i + 1];
            iapNode.Init(IapManager.instance.GetIapInfoFromID(i + 1));
        }
        RefreshIapInfos();
    }
    /// <summary>
    /// Sizes and positions change relative to their current values, so each call that hides a slot
    /// shifts the layout again, even if it was already shifted.
    /// </summary>
    public void RefreshIapInfos()
    {
        // Key and life slots are filled on every refresh, whatever else is shown.
        keyIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
        lifeIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addLifeId));
        IapInfo info1 = IapManager.instance.GetPromotionIapInfo();
        if(info1!=null)
        {
            leftIap.GetComponent<IapNode>().Init(info1);
            if(PlayerData.instance.haveBuyDoubleCoin == true)
            {
                if (rightIap != null)
                { 
                    rightIap.SetActive(false);
                }
                // One slot hidden: content shrinks by dis and each side moves dis/2 toward the
                // gap. With dis 160 the content loses 160, mid, left and line move right 80, and
                // key and life move left 80.
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - dis, content.GetComponent<RectTransform>().sizeDelta.y); 
                midIap.transform.position = new Vector3(midIap.transform.position.x + dis / 2, midIap.transform.position.y, midIap.transform.position.z);
                leftIap.transform.position = new Vector3(leftIap.transform.position.x + dis / 2, leftIap.transform.position.y, leftIap.transform.position.z);
                line.transform.position = new Vector3(line.transform.position.x + dis / 2, line.transform.position.y, line.transform.position.z);
                keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis / 2, keyIap.transform.position.y, keyIap.transform.position.z);
                lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
            }
            else
            {
                rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
            }
        }
        else
        {
            if (leftIap != null)
            {
                leftIap.SetActive(false);
            }
            if( PlayerData.instance.haveBuyDoubleCoin == true)
            {
                if (rightIap != null)
                {
                    rightIap.SetActive(false);
                }
                // Both promotion and double coin slots hidden: content shrinks by two slot widths
                // and key and life move left a full dis.
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - dis * 2, content.GetComponent<RectTransform>().sizeDelta.y); 
                keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis, keyIap.transform.position.y, keyIap.transform.position.z);
                lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis, lifeIap.transform.position.y, lifeIap.transform.position.z);

            }
            else
            {
                // Only the promotion slot is hidden here, so every shown item moves left dis/2.
                rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - dis, content.GetComponent<RectTransform>().sizeDelta.y);
                midIap.transform.position = new Vector3(midIap.transform.position.x - dis / 2, midIap.transform.position.y, midIap.transform.position.z);
                line.transform.position = new Vector3(line.transform.position.x - dis / 2, line.transform.position.y, line.transform.position.z);
                rightIap.transform.position = new Vector3(rightIap.transform.position.x - dis / 2, rightIap.transform.position.y, rightIap.transform.position.z);
                keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis / 2, keyIap.transform.position.y, keyIap.transform.position.z);
                lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
            }
        }
    }
    public void NoDoubleCoinIap()
    {
        // Same shift as a hidden double coin slot in RefreshIapInfos.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - dis, content.GetComponent<RectTransform>().sizeDelta.y); 
        rightIap.SetActive(false);
        // Hiding leftIap with SetActive does not null the reference, so this branch runs whenever
        // Start found it. Both branches move mid, line, key and life alike; the left slot itself
        // moves only here.
        if(leftIap != null)
        {

            midIap.transform.position = new Vector3(midIap.transform.position.x + dis / 2, midIap.transform.position.y, midIap.transform.position.z);
            leftIap.transform.position = new Vector3(leftIap.transform.position.x + dis / 2, leftIap.transform.position.y, leftIap.transform.position.z);
            line.transform.position = new Vector3(line.transform.position.x + dis / 2, line.transform.position.y, line.transform.position.z);
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
        else
        {
            midIap.transform.position = new Vector3(midIap.transform.position.x + dis / 2, midIap.transform.position.y, midIap.transform.position.z);
            line.transform.position = new Vector3(line.transform.position.x + dis / 2, line.transform.position.y, line.transform.position.z);
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
    }
    public void NoPromotionIap()
    {
        IapInfo info1 = IapManager.instance.GetPromotionIapInfo();
        // A promotion that still exists is refilled in place with no layout change.
        if(info1!=null)
        {
            leftIap.GetComponent<IapNode>().Init(info1);
        }
        else
        {
            leftIap.SetActive(false);
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x - dis, content.GetComponent<RectTransform>().sizeDelta.y);
            midIap.transform.position = new Vector3(midIap.transform.position.x - dis / 2, midIap.transform.position.y, midIap.transform.position.z);
            line.transform.position = new Vector3(line.transform.position.x - dis / 2, line.transform.position.y, line.transform.position.z);
            if(rightIap!=null)
            {
                rightIap.transform.position = new Vector3(rightIap.transform.position.x - dis / 2, rightIap.transform.position.y, rightIap.transform.position.z);
            }
            keyIap.transform.position = new Vector3(keyIap.transform.position.x - dis / 2, keyIap.transform.position.y, keyIap.transform.position.z);
            lifeIap.transform.position = new Vector3(lifeIap.transform.position.x - dis / 2, lifeIap.transform.position.y, lifeIap.transform.position.z);
        }
    }
    void FixedUpdate()
    {
        // Labels are rewritten every physics step, so balance changes made elsewhere show without
        // an explicit refresh.
        txtGold.text = PlayerData.instance.gold+string.Empty;
        txtDiamond.text = PlayerData.instance.diamond+string.Empty;
    }

    public void OnClose()
    {
        UIManager.instance.ipaWnd.MoveOut();
    }
   
}
