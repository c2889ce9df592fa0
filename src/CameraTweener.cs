using UnityEngine;

/// <summary>
/// Moves the menu camera between its normal view and the close view of the garage.
/// </summary>
public class CameraTweener : MonoBehaviour
{
    public Vector3 normalPosition;
    public Vector3 closePosition;
    public float animationDuration = 0.5f;

    public void MoveToNormal(float delay, bool tween)
    {
        MoveTo(normalPosition, delay, tween);
    }

    public void MoveToClose(float delay, bool tween)
    {
        MoveTo(closePosition, delay, tween);
    }

    void MoveTo(Vector3 target, float delay, bool tween)
    {
        if (tween)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", target, "delay", delay, "time", animationDuration, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            transform.position = target;
        }
    }
}
