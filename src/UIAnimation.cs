using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour {
	public float [] offset = new float[4];
	public float playSpeed = 0.5f;
	public Image image;
	private float _runTime;
	private int _animationIndex;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		_runTime += Time.deltaTime;
		// Every playSpeed seconds the next of four vertical texture offsets is applied. The index
		// wraps with % 4, so offset needs at least four entries.
		if (_runTime >= playSpeed) {
			image.material.SetTextureOffset ("_MainTex",new Vector2 (0f,offset [_animationIndex % 4]));
			_animationIndex++;
			_runTime = 0f;
		} 
	}
}
