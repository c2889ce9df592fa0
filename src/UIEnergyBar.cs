/*
 * Draws one vehicle attribute as two sliders, both scaled by the largest value of that attribute
 * across all vehicles: grey for the attribute's maximum and green for its value at the current
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIEnergyBar : MonoBehaviour {
    public Text txtCurVal;
    public Text txtDesc;
    public Slider graySlider;
    public Slider greenSlider;

    private float curVal;
    void Awake() {
    }

    public void Show(int curLevel, float initVal, float maxVal, int maxLevel , int whichVehicleAttr ,bool isUPAttri= false) {
        float maxValueInAllVechile = VehicleManager.instance.GetMaxAttributeFromALL(whichVehicleAttr);
        // Linear between initVal at level 0 and maxVal at maxLevel: init 10, max 30, maxLevel 4
        // and level 2 give 10 + 2 * 20 / 4 = 20.
        curVal = initVal + curLevel * (maxVal - initVal) / maxLevel;
        graySlider.value = maxVal / maxValueInAllVechile;
        greenSlider.value = curVal / maxValueInAllVechile;
        txtCurVal.text = "" + Mathf.CeilToInt(curVal);
        txtDesc.text = "" + Mathf.CeilToInt(maxVal);
        if (isUPAttri) {
            PlayUPAttr();
            txtCurVal.color = new Color(0f, 1f, 0f);
        }
        else {
            txtCurVal.color = new Color(254/255f, 178/255f, 1/255f);
        }
      
    }


    private void PlayUPAttr() {
        // Scales the number to 1.2 over 0.3 s; PlayUPAttrEnd then resets the scale and the orange
        // colour.
        Hashtable scaleTo = iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f, "oncomplete", "PlayUPAttrEnd", "oncompletetarget", gameObject);
        iTween.ScaleTo(txtCurVal.gameObject, scaleTo);
    }

    private void PlayUPAttrEnd() {
        txtCurVal.transform.localScale = new Vector3(1, 1, 1);
        txtCurVal.color = new Color(254 / 255f, 178 / 255f, 1 / 255f);
    }
}
