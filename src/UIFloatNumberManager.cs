/*
 * Pools floating-number objects. Start preloads POOL_ITEM_COUNT instances of the FloatText
 * resource, ShowDamage fetches one and starts its animation, and Despawn takes it back when
 * UIFloatNumber finishes moving.
 */
using UnityEngine;
using Phoenix;

public class UIFloatNumberManager : MonoBehaviour {
    public const int POOL_ITEM_COUNT = 5; // 目前一帧中最多出现5个伤害数字

    private GameObjectCache _pool;

    void Start() {
        _pool = new GameObjectCache("FloatNumberPool", true);

        for (int i = 0; i < POOL_ITEM_COUNT; i++) {
            GameObject txtGo = Instantiate<GameObject>(Resources.Load<GameObject>("FloatText"));
            _pool.Add(txtGo);
        }
    }

    // show the damage number of the attack
    public void ShowDamage(Vector3 startPos, string content) {
        var txtGo = _pool.Fetch();
        txtGo.transform.SetParent(this.gameObject.transform);
        // Reset so a reused item's old offset and scale do not carry over; Show then sets its
        // anchored position.
        txtGo.transform.localPosition = Vector3.zero;
        txtGo.transform.localScale = Vector3.one;
        UIFloatNumber txtCom = txtGo.GetComponent<UIFloatNumber>();
        txtCom.Show(startPos, 0f, content);
    }

    public void Init() {
    }

    public void Update() {
    }

    public void Despawn(GameObject go) {
        _pool.Add(go);
    }
}
