/*
 * Scatters trees, stones and optional houses across two mirrored sides when the object starts.
 * Start first builds a grid of candidate local positions at positive z and a mirror of it at
 * negative z. Each Spawn call instantiates a prefab as a child at a random remaining slot on one
 * side and removes that slot, so no two objects share a slot. Trees and stones are placed as
 * left/right pairs, each pair kept on a coin flip, while each side's house is rolled separately
 * against houseProb.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeSpawner : MonoBehaviour {

    public int ROW = 4;
    public int COL = 4;

    public int minXSpan = 5;
    public int minYSpan = 5;

    public int minTreeCount = 8;
    public int maxTreeCount = 25;

    public int minStoneCount = 1;
    public int maxStoneCount = 1;
    
    public Transform treePrefab;
    public Transform stonePrefab;
    public Transform housePrefab;
    
    public int houseProb = 100;

    int _count;
    Transform _trans;

    Vector2 _xOffset = new Vector2(-7, 7);
    Vector2 _yOffset = new Vector2(13, 80);

    List<Vector3> _rightPositionTable = new List<Vector3>();
    List<Vector3> _leftPositionTable = new List<Vector3>();

    void Start() {
        int area = ROW * COL;
        for (int i = 0; i < area; i++) {
            // Slot i sits in row i / COL and column i % COL; x steps by 14 / ROW from -7, and z
            // steps by 50 / COL from 13. On a 4×4 grid, slot 6 gives x = -7 + 3.5 × 1 = -3.5 and z
            // = 13 + 12.5 × 2 = 38.
            float x = _xOffset.x + (_xOffset.y - _xOffset.x) / ROW * (i / COL);
            float z = _yOffset.x + 50f / COL * (i % COL);

            
            _rightPositionTable.Add(new Vector3 (x, 0.65f, z));
            _leftPositionTable.Add(new Vector3 (x, 0.65f, -z));
        }
        
        // The int overload of Random.Range excludes its upper bound, so at most maxTreeCount - 1
        // trees are rolled. Each spawned pair uses one slot per side; once a side's 16 slots are
        // taken, later spawns on it are skipped.
        int tCount = Random.Range(minTreeCount, maxTreeCount);
        GameObject[] gameObjs = new GameObject[tCount * 2];
        for (int i = 0; i < tCount; i++) {
            if (Random.Range(0, 2) == 1) {
                gameObjs[i * 2] = Spawn(true, treePrefab, 0.65f);
                gameObjs[i * 2 + 1] = Spawn(false, treePrefab, 0.65f);
            }
        }

        int stoneCount = Random.Range(minStoneCount, maxStoneCount);
        for (int i = 0; i < stoneCount; i++) {
            if (Random.Range(0, 2) == 1) {
                Spawn(true, stonePrefab, 0);
                Spawn(false, stonePrefab, 0);
            }
        }
        
        if (housePrefab != null) {

            // The roll falls in 0 to MAX_PROB_VALUE - 1 and is compared with <=, so a houseProb of
            // MAX_PROB_VALUE - 1 or more always passes.
            if (Random.Range (0, GlobalConfig.MAX_PROB_VALUE) <= houseProb) {
                Spawn (true, housePrefab, 0);
            } 

            if (Random.Range (0, GlobalConfig.MAX_PROB_VALUE) <= houseProb) {
                Spawn (false, housePrefab, 0);
            }


        }

    }

    void Update() {
    }

    /// <summary>
    /// Returns null without instantiating once the side's slot list is empty. Otherwise it parents
    /// the instance here, places it at a random remaining slot with the given height, and removes
    /// that slot.
    /// </summary>
    GameObject Spawn(bool isRight, Transform prefab, float y) {
        Vector3 pos = isRight ? RandomRightPosition(y) : RandomLeftPosition(y);
        if ((isRight ? _rightPositionTable.Count : _leftPositionTable.Count) == 0) {
            return null;
        }

        Transform trans = Instantiate(prefab);
        trans.parent = transform;
        
        int cnt = Random.Range(0, isRight ? _rightPositionTable.Count : _leftPositionTable.Count);
        Vector3 v = isRight ? _rightPositionTable[cnt] : _leftPositionTable[cnt];
        
        trans.localPosition = new Vector3(v.x, y, v.z);

        if (isRight) {
            _rightPositionTable.RemoveAt(cnt);
        } else {
            _leftPositionTable.RemoveAt(cnt);
        }

        return trans.gameObject;
    }

    Vector3 RandomRightPosition(float y) {
        float random_x = Random.Range(_xOffset.x, _xOffset.y);
        float random_z = Random.Range(_yOffset.x, _yOffset.y);

        return new Vector3(random_x, y, random_z);
    }
    
    Vector3 RandomLeftPosition(float y) {
        float random_x = Random.Range(_xOffset.x, _xOffset.y);
        float random_z = Random.Range(-_yOffset.y, -_yOffset.x);
        
        return new Vector3(random_x, y, random_z);
    }
}
