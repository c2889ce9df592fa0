using UnityEngine;

public class UIAdapater : MonoBehaviour {
    public UISettlement settlement;
    public HUD hud;

    void Start() {
    }

    /// <summary>
    /// Registers this scene's HUD with UIManager; must be called before anything reads
    /// UIManager.instance.hud.
    /// </summary>
    public void Init () {
        UIManager.instance.hud = hud;
    }

    // Update is called once per frame
    void Update () {
    }
}
