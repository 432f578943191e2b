/*
 * Runs the main menu. It chooses an opening panel from saved prefs, steps through level and
 * character selection, sells locked levels and characters for coins, and loads the chosen level.
 * Choices and purchases are kept in PlayerPrefs under Coins, Char, Char_N, L{id} and LoadLevel.
 * Both buy dialogs follow one flow: a select handler shows either a confirm prompt or a
 * not-enough-coins message, and a buy or cancel handler closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour 
{
	public GameObject explosion;
	public GameObject androidBtns;
	public  GameObject RateLayer;
	public GameObject coinsLayer;
	public GameObject MainLayer;
	public GameObject ChangeLevelLayer;
	public GameObject ChangeCharacterLayer;
	public GameObject QuestLayer;
	public GameObject BuyLayer;
	public GameObject BuyBtns;
	public GameObject standartLayer;
	public GameObject createdLayer;

	public GameObject standartBtn;
	public GameObject createdBtn;
	public Text buyText;

	public GameObject BuyLayerLevel;
	public GameObject BuyBtnsLevel;
	public Text buyTextLevel;

	public GameObject[] buyIcon;
	public GameObject[] buyLevelIcon;

	public Toggle[] levels;
	public Toggle[] characters;
	public Text coinText;
	private int coins;

	public Animator cameraAnim;

	private AudioSource audios;
	private Animator anim;
	private int currLevel;

	bool explosionShown;
	bool explosionStarted;
	int buyLevelId;
	public string IOSpath = "https://itunes.apple.com/us/app/idYOUR_APP_ID";
	public string GooglePath = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";

	void Start () 
	{
		audios = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();

		// coins caches the Coins pref, and UpdateCoins must run after any change to it so that
		// checks and text match.
		coins = PlayerPrefs.GetInt ("Coins", 0);
		UpdateCoins ();

		if (PlayerPrefs.GetInt("Norman") > 0)
			PlayerPrefs.SetInt ("Char_" + 3, 1);
		
		// Character N owns buyIcon[N-3], so a saved Char_4 hides buyIcon[1].
		for(int i = 3; i < buyIcon.Length + 3; i++)
		{
			if (PlayerPrefs.GetInt ("Char_" + i) > 0)
				buyIcon[i-3].SetActive(false);
		}
		// Level 5+i owns buyLevelIcon[i], so a saved L6 hides buyLevelIcon[1].
		for(int i = 0; i < buyLevelIcon.Length; i++)
		{
			if (PlayerPrefs.GetInt ("L" +(5 + i)) > 0)
				buyLevelIcon[i].SetActive(false);
		}

		// FL is 0 unless the game scene set it while returning here, so a fresh launch opens the
		// quest panel first.
		if (PlayerPrefs.GetInt ("FL", 0) == 0) {
			anim.SetTrigger ("Quest");
			MainLayer.SetActive (false);
			QuestLayer.SetActive(true);
		} 
		else if (PlayerPrefs.GetInt ("Rate", 0) == 0)
		{
			// When an ad was just shown on the way back, the rate prompt is skipped this time.
			if(PlayerPrefs.GetInt("ShowAd", 0) == 0)
			{
				anim.SetTrigger("Rate");
				MainLayer.SetActive(false);
				coinsLayer.SetActive(false);
				RateLayer.SetActive(true);
			}
			else
			{
				StartCoroutine (Explosion ());
				explosionStarted = true;
			}

		} 
		else 
		{
			StartCoroutine (Explosion ());
			explosionStarted = true;
		}

		// Clearing FL makes the next launch count as fresh again.
		PlayerPrefs.SetInt ("FL", 0);

		// Selection always restarts at level 0 and character 0, and Char is saved to match.
		for (int i = 0; i < levels.Length; i++) 
		{
			levels[i].isOn = false;
		}
		levels [0].isOn = true;
		currLevel = 0;

		for (int i = 0; i < characters.Length; i++) 
		{
			characters[i].isOn = false;
		}
		characters [0].isOn = true;

		PlayerPrefs.SetInt ("Char", 0);
	}

	/// <summary>
	/// Setting Rate to 1 stops the rate prompt on later visits. OnRateUs does the same after
	/// opening the store page.
	/// </summary>
	public void OnCloseRateUs()
	{
		MainLayer.SetActive(true);
		coinsLayer.SetActive(true);
		RateLayer.SetActive(false);
		StartCoroutine (Explosion ());
		explosionStarted = true;
		PlayerPrefs.SetInt ("Rate", 1);
	}

	public void OnRateUs()
	{
		Application.OpenURL (GooglePath);
		MainLayer.SetActive(true);
		coinsLayer.SetActive(true);
		RateLayer.SetActive(false);
		StartCoroutine (Explosion ());
		explosionStarted = true;
		PlayerPrefs.SetInt ("Rate", 1);
	}

	public void UpdateCoins()
	{
		coins = PlayerPrefs.GetInt ("Coins", 0);		
		coinText.text = coins.ToString ();
	}

	public void CloseQuestLayer()
	{
		audios.Play ();
		QuestLayer.SetActive(false);
		MainLayer.SetActive(true);
		// explosionStarted keeps the explosion coroutine from starting twice.
		if (!explosionStarted) 
		{
			StartCoroutine (Explosion ());
			explosionStarted = true;
		}
	}

	public void OpenQuestLayer()
	{
		audios.Play ();
		anim.SetTrigger ("Quest");
		QuestLayer.SetActive(true);
		MainLayer.SetActive(false);
	}

	public void OnStart()
	{
		audios.Play ();
		MainLayer.SetActive (false);
		ChangeLevelLayer.SetActive (true);
	}

	public void OnBackToMain()
	{
		audios.Play ();
		MainLayer.SetActive (true);
		ChangeLevelLayer.SetActive (false);
	}

	/// <summary>
	/// Moves from level choice to character choice. OnChangeLevel reuses this once a level is
	/// accepted.
	/// </summary>
	public void ChageLevel()
	{
		audios.Play ();
		ChangeLevelLayer.SetActive (false);
		ChangeCharacterLayer.SetActive (true);
	}

	public void OnBackToChangeLevel()
	{
		audios.Play ();
		ChangeLevelLayer.SetActive (true);
		ChangeCharacterLayer.SetActive (false);
	}

	/// <summary>
	/// Ids below 5 are free. Higher ids need a saved L{id} or a 250-coin purchase, judged by the
	/// cached coins.
	/// </summary>
	public void OnChangeLevel(int id)
	{
		if (id < 5) 
		{
			ChageLevel ();
			currLevel = id;
		}
		else
		{
			if (PlayerPrefs.GetInt ("L" + id, 0) > 0) {
				ChageLevel ();
				currLevel = id;
			}
			else
			{
				// Example: with 240 coins the dialog only states the price and shows no buttons.
				if (coins >= 250) {	
					buyTextLevel.text = "open this level\nfor 250 coins?";
					buyLevelId = id;
					BuyBtnsLevel.SetActive(true);
					BuyLayerLevel.SetActive(true);
					// openBuy set to true means confirm buttons are shown, so CancelLevel leaves
					// the dialog for BuyLevel or CancelBuyLevel to close.
					openBuy = true;
				} else {
					buyTextLevel.text = "you need 250 coins\nfor this level!";
					BuyLayerLevel.SetActive(true);
					openBuy = false;
				}
			}
		}
	}

	public void BuyLevel()
	{
		// Reads Coins from prefs, not the cached value. buyLevelId comes from OnChangeLevel and is
		// at least 5, so buyLevelId - 5 indexes buyLevelIcon.
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - 250);
		PlayerPrefs.SetInt ("L" + buyLevelId, 1);
		UpdateCoins ();
		ChageLevel ();
		currLevel = buyLevelId;


		buyLevelIcon [buyLevelId - 5].SetActive(false);
		CancelBuyLevel ();
	}

	public void CancelBuyLevel()
	{
		audios.Play ();
		BuyBtnsLevel.SetActive (false);
		BuyLayerLevel.SetActive (false);
	}

	/// <summary>
	/// Closes the dialog only in its not-enough-coins form.
	/// </summary>
	public void CancelLevel()
	{
		if (!openBuy) {
			audios.Play ();
			BuyBtnsLevel.SetActive (false);
			BuyLayerLevel.SetActive (false);
		}
	}

	/// <summary>
	/// Swaps the standard and created level tabs and enlarges the active tab's button from 120x40
	/// to 130x50.
	/// </summary>
	public void OnStandartLevels()
	{
		audios.Play ();
		createdLayer.SetActive (false);
		standartLayer.SetActive (true);
		createdBtn.GetComponent<RectTransform>().sizeDelta = new Vector2 (120, 40);
		standartBtn.GetComponent<RectTransform> ().sizeDelta = new Vector2 (130, 50);
	}

	public void OnCreatedLevels()
	{
		audios.Play ();
		createdLayer.SetActive (true);
		standartLayer.SetActive (false);
		createdBtn.GetComponent<RectTransform>().sizeDelta = new Vector2 (130, 50);
		standartBtn.GetComponent<RectTransform> ().sizeDelta = new Vector2 (120, 40);
	}

	/// <summary>
	/// Each character handler clears every toggle, turns on its own and stores its index in Char.
	/// </summary>
	public void OnCharacterJoe()
	{
		audios.Play ();
		for (int i = 0; i < characters.Length; i++) 
		{
			characters[i].isOn = false;
		}
		characters [0].isOn = true;
		PlayerPrefs.SetInt ("Char", 0);
	}

	public void OnCharacterMikeAlex()
	{
		audios.Play ();
		for (int i = 0; i < characters.Length; i++) 
		{
			characters[i].isOn = false;
		}
		characters [1].isOn = true;
		PlayerPrefs.SetInt ("Char", 1);
	}

	public void OnCharacterFrank()
	{
		audios.Play ();
		for (int i = 0; i < characters.Length; i++) 
		{
			characters[i].isOn = false;
		}
		characters [2].isOn = true;
		PlayerPrefs.SetInt ("Char", 2);
	}

	/// <summary>
	/// Characters 3 and 4 need a saved Char_N or a 500-coin purchase through BuyNorman.
	/// </summary>
	public void OnCharacterNorman()
	{
		audios.Play ();
		if (PlayerPrefs.GetInt ("Char_3", 0) > 0) 
		{
			for (int i = 0; i < characters.Length; i++) 
			{
				characters[i].isOn = false;
			}
			characters [3].isOn = true;
			PlayerPrefs.SetInt ("Char", 3);
		}
		else
		{
			// buyCharacter records the pending purchase, because BuyNorman serves both characters 3
			// and 4.
			buyCharacter = 3;
			if (coins >= 500) {	
				buyText.text = "buy this character\nfor 500 coins?";
				BuyBtns.SetActive(true);
				BuyLayer.SetActive(true);
				openBuy = true;
			} else {
				buyText.text = "you need 500 coins\nfor this character!";
				BuyLayer.SetActive(true);
				openBuy = false;
			}
		}
	}

	public void OnCharacterGarry()
	{
		audios.Play ();
		if (PlayerPrefs.GetInt ("Char_4", 0) > 0) 
		{
			for (int i = 0; i < characters.Length; i++) 
			{
				characters[i].isOn = false;
			}
			characters [4].isOn = true;
			PlayerPrefs.SetInt ("Char", 4);
		}
		else
		{
			buyCharacter = 4;
			if (coins >= 500) {	
				buyText.text = "buy this character\nfor 500 coins?";
				BuyBtns.SetActive(true);
				BuyLayer.SetActive(true);
				openBuy = true;
			} else {
				buyText.text = "you need 500 coins\nfor this character!";
				BuyLayer.SetActive(true);
				openBuy = false;
			}
		}
	}

	int buyCharacter;
	/// <summary>
	/// Charges 500 from the stored Coins and unlocks whichever of characters 3 and 4 was last
	/// selected.
	/// </summary>
	public void BuyNorman()
	{
		PlayerPrefs.SetInt ("Char_"+buyCharacter, 1);
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - 500);

		// buyCharacter 3 maps to buyIcon[0] and buyCharacter 4 to buyIcon[1].
		buyIcon [buyCharacter-3].SetActive (false);
		UpdateCoins ();
		CancelBuyNorman ();
	}

	public void CancelBuyNorman()
	{
		audios.Play ();
		BuyBtns.SetActive (false);
		BuyLayer.SetActive (false);
	}

	/// <summary>
	/// Like CancelLevel, this closes only the not-enough-coins form.
	/// </summary>
	public void CancelNorman()
	{
		if (!openBuy) {
			audios.Play ();
			BuyBtns.SetActive (false);
			BuyLayer.SetActive (false);
		}
	}

	/// <summary>
	/// Hides the menu panels and fires the Load triggers on the menu and camera animators before
	/// Loader switches the scene.
	/// </summary>
	public void OnStartGame()
	{
		audios.Play ();
		coinsLayer.SetActive (false);
		ChangeCharacterLayer.SetActive (false);
		anim.SetTrigger ("Load");
		cameraAnim.SetTrigger ("Load");
		StartCoroutine (Loader ());
	}
		
	/// <summary>
	/// The short wait lets the Load animations start. LoadLevel is then read in the game scene, and
	/// levels 5 and 6 use build index 2.
	/// </summary>
	IEnumerator Loader()
	{
		yield return new WaitForSeconds (0.5f);
		PlayerPrefs.SetInt ("LoadLevel", currLevel);
		if (currLevel == 5 || currLevel == 6)
			SceneManager.LoadScene (2);
		else
			SceneManager.LoadScene (1);
	}

	public void OnExitGame()
	{
		audios.Play ();
		Application.Quit ();
	}

	/// <summary>
	/// Shows the explosion object after a random delay of 1 to 3 seconds.
	/// </summary>
	IEnumerator Explosion()
	{
		yield return new WaitForSeconds (Random.Range(1f,3f));
		explosion.SetActive (true);
		explosionShown = true;
	}

	/// <summary>
	/// True while a buy dialog offers confirm buttons.
	/// </summary>
	bool openBuy;
}
