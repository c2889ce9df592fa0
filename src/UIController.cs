/*
 * Runs the main menu's screen flow: an entry "touch to start" screen, then the Main, Garage, Level
 * and GameMode states held in the static controlState. Start loads the preview vehicle and, when
 * PlayerData says the game was already entered, skips the entry screen after one frame. Update
 * pulses the start label during Entry, routes Escape to OnClickBack, and keeps btnPlay outside
 * only in GameMode and Entry. Opening the garage sets _openFromGarage, and the back and play
 * handlers read that flag to decide whether to return to the garage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIController : MonoBehaviour
{
		public UIMover btnPlay;
		public Camera mainCamera;
		public CameraTweener tweenCamara;
		public CameraOrbit rotationCamera;
		/// <summary>
		/// Static, so every instance shares it and other classes can read it. TouchStart and
		/// OpenGaragePanel set it here, and Update reads it every frame.
		/// </summary>
		public static UIControlState controlState {
				get;
				set;
		}
		public MainPanel mainPanel;
		public Animator levelAnimator;
		public AnimationTools animationTools;
		public GameObject entryTouchPanel;
		public GameObject garagePanel;
		public GameObject motorPreview;
		public UnityEngine.UI.Text lblTouchToStart;
		private bool _bStart;
		private float _runTimer;
		private float _touchTime;
		/// <summary>
		/// Set when the garage opens or PlayNextFromGarage runs, and cleared by BackToMain or by
		/// Play pressed in Main state. It decides whether leaving game mode leads back to the
		/// garage.
		/// </summary>
		private bool _openFromGarage;
		private bool _oldIsCameraRotatorActive = true;

		// Use this for initialization
		void Start ()
		{
				btnPlay.isInside = false;
				if (PlayerData.instance.enterGame) {
						// TouchStart runs at the end of the first frame, not inside Start.
						StartCoroutine (YieldTouchStart());
				}
				ShowMotor ();
		}

		private IEnumerator YieldTouchStart ()
		{
				yield return new WaitForEndOfFrame ();
				TouchStart ();
		}

		// Update is called once per frame
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						// Escape does nothing while any of the newBie, guideToUpAttribute or
						// newBieBuyMotor flags is set.
						if (!PlayerData.instance.newBie && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor) {
								OnClickBack ();
						}
				}
				if (controlState == UIControlState.Entry) {
						_runTimer += Time.deltaTime;
						// Alpha follows sin(2t), which repeats about every 3.14 s. It reaches 1
						// when _runTimer is about 0.785 and goes below zero for half of each
						// cycle.
						lblTouchToStart.color = new Color (1, 1, 1, Mathf.Sin (2 * _runTimer));
				} else {
						if (!_bStart) {
								_bStart = true;
						}
				}
				btnPlay.isInside = !(controlState == UIControlState.GameMode || controlState == UIControlState.Entry);
		}

		[ComBind]
		public void OnTouchStartBegin ()
		{
				_touchTime = Time.time;
		}

		[ComBind]
		public void OnTouchStartEnd ()
		{
				// Only a press shorter than 0.5 s counts as a tap. It measures against the
				// _touchTime that OnTouchStartBegin recorded: down at 10.0 and up at 10.3 starts
				// the game, while up at 10.6 does not.
				if (Time.time - _touchTime < 0.5f) {
						TouchStart ();
				}
				LoggerHelper.Debug ("click elpase:" + (Time.time - _touchTime));
		}

		private void TouchStart ()
		{
				entryTouchPanel.SetActive (false);
				tweenCamara.MoveToNormal (0, true);
				btnPlay.isInside = true;
				mainPanel.gameObject.SetActive (true);
				controlState = UIControlState.Main;
				mainPanel.TouchToStart ();
				// Setting enterGame makes later scene loads skip the entry screen through Start.
				PlayerData.instance.enterGame = true;
				// enterGarage is cleared after use, so it only applies once. newBieBuyMotor is not
				// cleared here; ShowMotor clears it when a current vehicle exists.
				if (PlayerData.instance.enterGarage || PlayerData.instance.newBieBuyMotor) {
						OpenGaragePanel ();
						PlayerData.instance.enterGarage = false;
				}
		}

		[ComBind]
		public void OnClickPlay ()
		{
				if (controlState == UIControlState.Main) {
						_openFromGarage = false;
				}

				if (controlState == UIControlState.Garage) {
						garagePanel.GetComponent<AnimationTools> ().Trigger ("Hide");
						mainPanel.OpenGameMode ();
				} else if (controlState == UIControlState.Level) {
						// The level is loaded only if a LevelInfo is found for curLevel; a null
						// result does nothing.
						LevelInfo info = LevelManager.instance.GetLevelFromGroup (PlayerData.instance.curLevel);
						if (info != null) {
								LevelManager.instance.LoadLevel (info);
						}
				} else {
						mainPanel.OpenGameMode ();
				}
		}

		/// <summary>
		/// Returns a point moved toward the world origin along the camera's position vector; the
		/// camera itself does not move. Example: camera at (0,3,4) has magnitude 5, and with dis 1
		/// the result is (0,2.4,3.2). If dis is larger than the magnitude, the point ends up on the
		/// opposite side of the origin.
		/// </summary>
		public Vector3 setMianCameraPosition (float dis)
		{
				Vector3 pos = mainCamera.transform.position; 
				float magnitude = pos.magnitude; 
				magnitude -= dis; 
				pos = pos.normalized * magnitude;
				return pos;
		}

		public void OnClickBack ()
		{
				// The result depends on controlState. Garage returns to main and re-enables the
				// garage's play button. Main shows the exit ad. Any other state goes through the
				// _openFromGarage flag.
				if (controlState == UIControlState.Garage) {
						GaragePanel.instance.btnPlay.interactable = true;
						tweenCamara.MoveToNormal (0, true);
						GaragePanel.instance.BackToMain ();
						mainPanel.BackToMain ();
				} else if (controlState == UIControlState.Main) {
			Debug.Log ("press escape");
						AdManager.instance.curAd.ShowExit();
				} else if (_openFromGarage) {
						mainPanel.BackFromGarage ();
						if (controlState == UIControlState.Garage) {
								OpenGaragePanel ();
						}
				} else {
						mainPanel.BackToMain ();
				}
		}

		public void OnTestClick ()
		{
				Debug.Log ("Click BG");
		}

		public void OnClickTestButton ()
		{
				Debug.Log ("Click Button");
		}

		public void OpenGaragePanel ()
		{
				_openFromGarage = true;
				tweenCamara.MoveToClose (0, true);
				controlState = UIControlState.Garage;
				AdManager.instance.curAd.ShowBanner (AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
				garagePanel.SetActive (true);
		}

		[ComBind]
		public void PlayNextFromGarage ()
		{
				garagePanel.SetActive (false);
				mainPanel.GetComponent<MainPanel> ().OpenGameMode ();
				_openFromGarage = true;
		}

		[ComBind]
		public void BakeToMainFromGarage ()
		{
				garagePanel.SetActive (false);
		}

		[ComBind]
		public void BackToMain ()
		{
				// Reopens the garage panel only if the flow started there, then clears the flag
				// either way.
				if (_openFromGarage) {
						garagePanel.SetActive (true);
				}
				_openFromGarage = false;
		}

		private IEnumerator HideMainPanel ()
		{
				yield return new WaitForSeconds (0.5f);
				garagePanel.SetActive (true);
		}

		private void ShowMotor ()
		{
				VehicleInfo info = PlayerData.instance.curVehicle;
				if (info != null) {
						PlayerData.instance.newBieBuyMotor = false;
						GameObject model = VehicleManager.instance.LoadPreviewModel (info.cfg, new Vector3 (0, 120, 0));
						PlayerData.instance.curPreviewMotor = model;
				} else {
						// With no current vehicle, a fixed entry of _vehicleInfos is previewed,
						// and newBieBuyMotor is left unchanged.
						GameObject model = VehicleManager.instance.LoadPreviewModel (VehicleManager.instance._vehicleInfos [7], new Vector3 (0, 120, 0));
						PlayerData.instance.curPreviewMotor = model;
				}

		}
}
