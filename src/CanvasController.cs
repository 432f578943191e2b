/*
 * Drives the in-game overlay: pause, a timed quest progress banner, the win/lose panel, and scene
 * changes to the menu, a restart or the next level. Each scene change resets the time scale and
 * may show a Unity Ads ad. It then plays the loading animation and lets EndLoad switch scenes
 * after two seconds. The PlayerPrefs keys FL, ShowAd and LoadLevel carry state to the menu scene
 * and between levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CanvasController : MonoBehaviour
{
	public Text WinText;
	public Canvas rccCanvas;
	public GameObject pauseBtn;
	public GameObject endLayer;
	public GameObject blur;
	public GameObject nextBtn;
	public GameObject loadingLayer;
	public Button screenBtn;
	public GameObject QuestLayer;
	public Text currText;
	public Text finishText;

	private Animator anim;
	private bool pause;

	void Start ()
	{
		anim = GetComponent<Animator>();
		PlayerPrefs.SetInt ("ShowAd", 0);
	}

	void Update ()
	{
	}

	public void OnPause()
	{
		// Freezes the game by setting Time.timeScale to 0, and a second press restores 1.
		if(!pause)
		{
			blur.SetActive(true);
			anim.SetBool("Pause", true);
			Time.timeScale = 0;
			pause = true;
		}
		else
		{
			blur.SetActive(false);
			anim.SetBool("Pause", false);
			Time.timeScale = 1;
			pause = false;
		}

	}

	public void ShowQuestProgress(string name, int curr,int finish)
	{
		currText.text = curr.ToString ();
		finishText.text = finish.ToString ();

		// Closing is scheduled only when the banner is hidden, so updates made while it is shown
		// reuse the running timer.
		if (!QuestLayer.activeInHierarchy)
			StartCoroutine (QuestClose ());
		
		QuestLayer.SetActive (true);
		anim.SetTrigger("Quest");
	}

	IEnumerator QuestClose()
	{
		// WaitForSeconds runs on scaled time, so a pause also delays the close.
		yield return new WaitForSeconds (4f);
		anim.SetTrigger("Drop");
		yield return new WaitForSeconds (0.5f);
		QuestLayer.SetActive (false);
	}

	public void OnMenu ()
	{
		Time.timeScale = 1;
		// Random.Range(0, 2) returns 0 or 1, so an ad is tried half the time. ShowAd and FL tell
		// the menu scene how it was reached.
		if (Random.Range (0, 2) > 0) 
		{
			if (Advertisement.IsReady ()) {
				PlayerPrefs.SetInt ("ShowAd", 1);
				Advertisement.Show ();
			}
		}
		PlayerPrefs.SetInt ("FL", 1);
		screenBtn.enabled = false;
		anim.SetTrigger ("Loading");
		loadingLayer.SetActive (true);
		StartCoroutine (EndLoad (false,false));

	}

	public void OnRestart ()
	{
		Time.timeScale = 1;
		// The ad chance here is one in six.
		if (Random.Range (0, 6) == 0) 
		{
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			}
		}
		screenBtn.enabled = false;
		anim.SetTrigger ("Loading");
		loadingLayer.SetActive (true);
		StartCoroutine (EndLoad (true,false));
	}


	public void NextLevel ()
	{
		Time.timeScale = 1;
		if (Random.Range (0, 6) == 0) 
		{
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			}
		}
		screenBtn.enabled = false;
		anim.SetTrigger ("Loading");
		loadingLayer.SetActive (true);
		StartCoroutine (EndLoad (false, true));
	}

	IEnumerator EndLoad(bool restart, bool next)
	{
		yield return new WaitForSeconds (2);
		if (restart)SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		else if(!next)SceneManager.LoadScene ("Menu");
		else
		{
			print("!" );
			// Next advances LoadLevel by one. Levels 5 and 6 use build index 2 and the others use
			// index 1.
			PlayerPrefs.SetInt("LoadLevel", PlayerPrefs.GetInt("LoadLevel")+1);
			var currLevel = PlayerPrefs.GetInt("LoadLevel");
			if (currLevel == 5 || currLevel == 6)
				SceneManager.LoadScene (2);
			else
				SceneManager.LoadScene (1);
		}
			
	}

	public void End(bool win)
	{
		rccCanvas.enabled = false;
		pauseBtn.SetActive (false);
		if (win) 
		{
			WinText.text = "You win!";
			// Next is offered only below level 4.
			if(PlayerPrefs.GetInt("LoadLevel") < 4)
				nextBtn.SetActive(true);
		}
		else 
		{
			WinText.text= "You lose!";
		}
		StartCoroutine(ShowEndLayer());
	}

	IEnumerator ShowEndLayer()
	{
		yield return new WaitForSeconds(2);
		endLayer.SetActive (true);
		anim.SetTrigger("End");
	}

}
