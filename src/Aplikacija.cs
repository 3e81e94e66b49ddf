/*
 * Serves UI buttons: it opens the rate and more-games pages, plays a video, logs events, plays
 * interface sounds, and handles ad removal and restore through ZenvirixCMS. In MainMenu, Awake
 * sets up the story book. Progress is saved whenever the application pauses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;

public class Aplikacija : MonoBehaviour {


    public string rateUrlGooglePlay;
    public string rateUrlAppStore;
    public string moreGamesUrlGooglePlay;
    public string moreGamesUrlAppStore;


    private static Aplikacija instance;
    public static Aplikacija Instance{
		get{
			// The instance is found on first access and cached. If none exists, the next access
			// searches again.
			if (instance == null) {
				instance = FindObjectOfType(typeof(Aplikacija)) as Aplikacija;
			}
			return instance;
		}
	}

	void Awake(){

        if (SceneManager.GetActiveScene().name == "MainMenu") {
                       
              GlobalVariables.SetStoryBook(); 
          }

        }

    /// <summary>
    /// Opens the Google Play rate address set in the inspector.
    /// </summary>
    public void Rate(){
        Application.OpenURL(rateUrlGooglePlay);

    }

    public void MoreGames(){

        Application.OpenURL(moreGamesUrlGooglePlay);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only pausing saves; resuming just logs.
        if (pauseStatus)
        {
            Debug.Log("Out of game");
            SaveProgress();
        }
        else
        {
            Debug.Log("Back to game");
        }
    }

    public void SaveProgress()
    {
        Debug.Log("...Save progress..");
        GlobalVariables.SaveCurrentProgress();
    }

    public void PlayVideo()
    {
        ZenvirixCMS.Instance.StartCMSAction("Video");
    }

	public void FlurryEvent(string logEvent){
        ZenvirixCMS.Instance.FlurryEvent(logEvent);
	}

#region sound interface
    public void SoundClick()
    {
        SoundManager.PlayClickInterface();
    }

    public void SoundChoiceser()
    {
        SoundManager.PlayClickChoiceser();
    }

    public void SoundNext()
    {
        SoundManager.PlayClickNext();
    }

#endregion

    public void RemoveAds()
    {
        ZenvirixCMS.Instance.BuyRemoveAds();
    }

    public void Restore()
    {
        ZenvirixCMS.Instance.Restore();
    }
}
