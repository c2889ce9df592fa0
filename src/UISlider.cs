/*
 * Page-indicator dots: Start builds one dot per vehicle or per level page depending on type, and
 * SetIndex marks the dot for the current page.
 */
using UnityEngine;
using UnityEngine.UI;


public class UISlider : MonoBehaviour
{
    enum PointType
    {
        Bike,
        Level
    }

    int _index;
    public Sprite[] pointSprites;
    public Image[] imgPoints;
    public int type;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (type == (int)PointType.Bike)
        {
            SetPoints(VehicleManager.instance._vehicleInfos.Count);
        }
        else if (type == (int)PointType.Level)
        {
            System.Collections.Generic.List<LevelInfo> infos = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
            // The page count is the last level's group divided by levels per page, rounded down.
            SetPoints(infos[infos.Count - 1].group / GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPoints(int count)
    {
        // The first assigned image is the template and the array is replaced by clones spaced 70
        // units around it: count 5 gives offsets -140 to 140, count 4 gives -140 to 70.
        Image img = imgPoints[0];
        imgPoints = new Image[count];
        for (int i = 0; i < count; i++)
        {
            Image imgPoint = Instantiate<Image>(img);
            imgPoint.transform.parent = transform;
            imgPoint.rectTransform.anchoredPosition3D = new Vector3(img.rectTransform.anchoredPosition3D.x + ((i - count / 2) * 70), img.rectTransform.anchoredPosition3D.y, 0);
            imgPoint.rectTransform.localScale = Vector3.one;
            imgPoint.gameObject.SetActive(true);
            imgPoints[i] = imgPoint;
        }
        // Reapplies the stored index to the new dots.
        SetIndex(_index);
    }

    public void SetIndex(int idx)
    {
        _index = idx;
        for (int i = 0; i < imgPoints.Length; i++)
        {
            // Sprite 0 marks the selected dot, sprite 1 the others; an out-of-range index leaves
            // every dot unselected.
            if (i == idx)
            {
                imgPoints[i].sprite = pointSprites[0];
            }
            else
            {
                imgPoints[i].sprite = pointSprites[1];
            }
        }
    }

}
