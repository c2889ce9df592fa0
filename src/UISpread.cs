/*
 * Scales the object to (1,1,1) with iTween, after a delay and over animationDuration. It can also
 * tween a value so the object's OnFade handler receives the fade. Start calls it with None, which
 * gives a scale-only spread.
 */
using System.Collections;
using UnityEngine;

public class UISpread : MonoBehaviour
{
	public float delay;
	public float animationDuration = 3f;
	// Use this for initialization
	void Start ()
	{
		Show (delay, true, AlphaTweenType.None);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void Show (float delay, bool goOutWhenFinished, AlphaTweenType att)
	{
		Hashtable ht = new Hashtable ();
		ht.Add ("scale", new Vector3 (1, 1, 1));
		ht.Add ("delay", delay);
		ht.Add ("time", animationDuration);
		ht.Add ("easetype", iTween.EaseType.easeInSine);
		iTween.ScaleTo (gameObject, ht);

		if (att != AlphaTweenType.None) {
			Hashtable ht2 = new Hashtable ();
			ht2.Add ("easetype", iTween.EaseType.easeInSine);
			// ToOne fades from 0 to 1, and any other non-None type fades from 1 to 0.
			ht2.Add ("from", (att == AlphaTweenType.ToOne ? 0f : 1f));
			ht2.Add ("to", (att == AlphaTweenType.ToOne ? 1f : 0f));
			ht2.Add ("delay", delay);
			ht2.Add ("time", animationDuration);
			ht2.Add ("onupdatetarget", gameObject);
			ht2.Add ("onupdate", "OnFade");
			iTween.ValueTo (gameObject, ht2);
		}
	}
}
