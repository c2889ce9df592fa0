/*
 * An empty component that adds no fields or behaviour to its GameObject.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
}
