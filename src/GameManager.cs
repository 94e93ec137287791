/*
 * Runs the HUD, settings, ads and restart logic. Each Update turns held touch buttons into h and
 * v, which Car reads while the game runs on Android. It shows or hides the joysticks and steering
 * buttons by driving state and Control preference. It shows an interstitial every AdtimeRate
 * seconds and on game over. It saves the slider settings to PlayerPrefs. Public methods without
 * return values serve as UI event hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public float AdtimeRate = 120;
	public bool isAndroid;
	public bool EnterPressed;
	public bool JumpPressed;
	public Slider QualitySlider;
	public Slider SensitivitySlider;
	public GameObject HUD;
	public GameObject PausedHolder;
	public bool GameOver;

	bool passed;
	public float timestamp;
	public float theTime;
	public Button TiltBtn;
	public Button TouchButton;

	InterstitialAd fullAdmo;

	public DualJoystickTouchContoller TheJoystick;
	public GameObject LeftJoystick;
	public GameObject RightJoystick;

	public bool RightPressed;
	public bool LeftPressed;
	public bool AcceleratePressed;
	public bool DecelleratePressed;

	public float h;
	public float v;

	public GameObject TouchC;

	public GameObject RightLeft;

	void Start() {
		timestamp = Time.time + AdtimeRate;
		RequestFull();
		// Time scale and volume persist across scene loads, so this undoes a pause carried into a
		// restart.
		Time.timeScale = 1f;
		AudioListener.volume = 1;
		// A Begin value of 0 marks the first launch, which gets quality 0 and sensitivity 1. Later
		// launches restore the saved slider values.
		if(PlayerPrefs.GetInt("Begin") == 0) {
			PlayerPrefs.SetInt("Begin",1);
			QualitySlider.value = 0;
			SensitivitySlider.value = 1;
		} else {
			QualitySlider.value = PlayerPrefs.GetInt("Quality");
			SensitivitySlider.value = PlayerPrefs.GetInt("Sensitivity");
		}
	}

	void Update () {
		
		ControlsMonitor();

		// This needs an object tagged Player with a Player component, looked up anew each frame.
		if(GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().IsDriving) {
			TouchC.SetActive(false);
			RightJoystick.GetComponent<RectTransform> ().localPosition = new Vector3(350,50,0);
		} else {
			RightJoystick.GetComponent<RectTransform> ().localPosition = new Vector3(313,-175,0);
		}

		// Control 0 steers cars by tilt (see Car), so only the button that switches to touch is
		// clickable. Control 1 steers by h, and RightLeft appears only while driving.
		if(PlayerPrefs.GetInt("Control") == 0) {
			TouchButton.interactable = true;
			TiltBtn.interactable = false;
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().IsDriving) {
				TheJoystick.leftJoystickAlwaysVisible = false;
				LeftJoystick.SetActive(false);
				RightLeft.SetActive(false);
				TouchC.SetActive(true);
			} else {
				TheJoystick.leftJoystickAlwaysVisible = true;
				LeftJoystick.SetActive(true);
				TouchC.SetActive(false);
			}

		} else {
			TouchButton.interactable = false;
			TiltBtn.interactable = true;
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().IsDriving) {
				TheJoystick.leftJoystickAlwaysVisible = false;
				LeftJoystick.SetActive(false);
				TouchC.SetActive(true);
				RightLeft.SetActive(true);
			} else {
				TheJoystick.leftJoystickAlwaysVisible = true;
				LeftJoystick.SetActive(true);
				TouchC.SetActive(false);
				RightLeft.SetActive(false);
			}
		}

		theTime = Time.time;

		// When the timer passes, it moves AdtimeRate seconds ahead even if no ad was loaded. In
		// that case ShowFullAds only requests a new one.
		if(timestamp <= Time.time) {
			timestamp = Time.time + AdtimeRate;
			ShowFullAds();
		}
		if(GameOver) {
			// GameOver stays true until the reload, so passed limits the ad and the reload to a
			// single call.
			if(!passed) {
				passed = true;
				ShowFullAds();
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);	
			}
		}

		// The sliders are rounded, applied and saved every frame, and Car reads Sensitivity from
		// the saved value.
		QualitySettings.SetQualityLevel(Mathf.RoundToInt(QualitySlider.value));
		PlayerPrefs.SetInt("Quality",Mathf.RoundToInt(QualitySlider.value));
		PlayerPrefs.SetInt("Sensitivity",Mathf.RoundToInt(SensitivitySlider.value));

	}

	/// <summary>
	/// Left and right snap h to ±1. Releasing both eases h back by 0.1 per frame, so from 1 it
	/// reaches 0 in about ten frames, and it zeroes inside ±0.1. Accelerate ramps v up by 0.1 per
	/// frame to 1, while decelerate snaps v to -1.
	/// </summary>
	void ControlsMonitor() {
		if(RightPressed) {
			if(h < 1) {
				h = 1f;
			} else { h = 1f;}
		} else if(LeftPressed) {
			if(h > -1) {
				h = -1f;
			} else {h = -1f;}
		} else if(h > .1f) {
			h -= .1f;
		} else if(h < -.1f) {
			h += .1f;
		} else {
			h = 0f;
		}

		if(AcceleratePressed) {
			if(v < 1) {
				v += .1f;
			} else {v = 1f;}
		} else if(DecelleratePressed) {
			if(v > -1) {
				v = -1f;
			} else {
				v = -1f;
			}
		} else if(v > .1f) {
			v -= .1f;
		} else if(v < -.1f) {
			v += .1f;
		}  else {
			v = 0f;
		}
	}

	/// <summary>
	/// Each down/up pair sets or clears a flag that ControlsMonitor reads.
	/// </summary>
	public void RightDown() {RightPressed = true;}
	public void RightUp() {RightPressed = false;}
	public void LeftDown() {LeftPressed = true;}
	public void LeftUp() {LeftPressed = false;}
	public void AccelerateDown() {AcceleratePressed = true;}
	public void AccelerateUp() {AcceleratePressed = false;}
	public void DecelerateDown() {DecelleratePressed = true;}
	public void DecelerateUp() {DecelleratePressed = false;}

	/// <summary>
	/// The Control preference uses 1 for touch and 0 for tilt. Update and Car read it every frame.
	/// </summary>
	public void TouchControl() {
		PlayerPrefs.SetInt("Control",1);
	}

	public void TiltControl() {
		PlayerPrefs.SetInt("Control",0);
	}
		

	public void QuitGame() {
		Application.Quit();
	}

	/// <summary>
	/// Each call replaces fullAdmo with a new interstitial and starts loading it, so an ad is
	/// pending after each show attempt.
	/// </summary>
	void RequestFull() {
		string adfull = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		fullAdmo = new InterstitialAd (adfull);
		AdRequest request = new AdRequest.Builder ().Build ();
		fullAdmo.LoadAd (request);
	}

	public void ShowFullAds() {
		if(fullAdmo.IsLoaded() ){
			fullAdmo.Show();
			RequestFull();
		} else {
			RequestFull();
		}
	}

	public void EnterVehicleDown() {
		EnterPressed = true;
	}

	/// <summary>
	/// Update keeps running while paused, but Time.time stops advancing, so the ad timer waits too.
	/// </summary>
	public void PauseGame() {
		Time.timeScale = 0;
		AudioListener.volume = 0;
		HUD.SetActive(false);
		PausedHolder.SetActive(true);
	}

	public void ResumeGame() {
		Time.timeScale = 1;
		AudioListener.volume = 1;
		HUD.SetActive(true);
		PausedHolder.SetActive(false);
	}

	public void EnterVehicleUp() {
		EnterPressed = false;
	}

	public void JumpDown() {
		JumpPressed = true;
	}

	public void JumpUp() {
		JumpPressed = false;
	}

	public void RestartGame() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);	
	}
}
