using System;
using UnityEngine;

public class UIShaker : MonoBehaviour
{
    public float shakeDecay = 5.0f;
    public float shakeIntensity = 2f;

    private Vector3 _originPosition;
    private float _shakeVal;

    private Transform _trans;

    public void Shake()
    {
        // Each call restarts the shake at full strength; it then decays linearly to zero.
        _shakeVal = shakeIntensity;
    }

    // Use this for initialization
    void Start()
    {
        _trans = transform;
        // Stays at the position from Start, so moving this object later makes the shake snap back
        // to the old spot.
        _originPosition = _trans.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (_shakeVal > 0)
        {
            // With defaults the shake lasts 2 / 5 = 0.4 s; the last frame stops at zero, on the
            // origin.
            _shakeVal = Mathf.Max(0, _shakeVal - shakeDecay * Time.deltaTime);
            _trans.position = _originPosition + UnityEngine.Random.insideUnitSphere * _shakeVal;
        }

    }

}
