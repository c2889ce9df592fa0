using UnityEngine;
using UnityEngine.UI;

public class UIGraphicsDebug : MonoBehaviour {

	public GameObject mapNode;

	private bool _disable;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnDisableMap()
	{
		// _disable starts false, so the first call hides the map and the next one shows it again.
		mapNode.SetActive (_disable);
		_disable = !_disable;
	}
}
