using UnityEngine;

public class AnimationTools : MonoBehaviour
{
    /// <summary>
    /// Fires the trigger on this object's Animator; the clip's own events do the rest.
    /// </summary>
    public void Trigger(string name)
    {
        GetComponent<Animator>().SetTrigger(name);
    }
}
