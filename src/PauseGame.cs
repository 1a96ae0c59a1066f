/*
 * Handles the pause, resume, reload, home and next buttons. Each one sets the time scale or sound
 * and swaps which ads show, and the last three load scenes by name; two static flags carry state
 * into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour {
    /// <summary>
    /// Static, so the value lasts past the menu scene load in Next.
    /// </summary>
    public static bool IsNextLevelButtonClick=false ;
    public GameObject Paused;
    public Button P;
    public bool Pause;

    
	void Start () {
        Time.timeScale = 1;
        // A SoundCheck of 0 means unset and 1 means on; only 2 (off) leaves the volume as a previous
        // scene set it.
        if(PlayerPrefs.GetInt("SoundCheck")!=2)
        AudioListener.volume = 1;
		
	}

    public void PGame()
    {
        AdsScript.RemoveTopLeftNativeAd();
        AdsScript.ShowAdOnLevelCompleteOrPause();
        
        Debug.Log("paused");
        // Pausing almost freezes time and mutes sound even when sound is on; RGame restores the
        // volume only if SoundCheck is not 2.
        Time.timeScale = 0.0001f;
        Paused.SetActive(true);
        AudioListener.volume = 0;
            AdsScript.ShowBottomRightNativeAd();
            AdsScript.ShowTopRightBanner();
    }
    public void RGame()
    {
        AdsScript.RemoveBottomRightNativeAd();
        AdsScript.RemoveTopRightBanner();
        AdsScript.ShowTopLeftNativeAd();
        Pause= false;
        Paused.SetActive(false);
        Debug.Log("Resumed");
        if (PlayerPrefs.GetInt("SoundCheck") != 2)
            AudioListener.volume = 1;
        Time.timeScale = 1;
    }
    public void Reload()
    {
        AdsScript.RemoveBottomRightNativeAd();
        AdsScript.RemoveTopRightBanner();
        AdsScript.ShowTopLeftNativeAd();
        SceneManager.LoadScene("play");
    }
    public void Home()
    {
        AdsScript.RemoveBottomRightNativeAd();
        AdsScript.RemoveTopRightBanner();
        SceneManager.LoadScene("loading");
        // LoadScene switches scenes at the end of the frame, so this flag is already set when the
        // loading scene starts.
        IsSplashShow = true;
    }
    public static bool IsSplashShow = false;
    
    public void Next()
    {
        AdsScript.RemoveTopRightBanner();
        AdsScript.RemoveBottomRightBanner();
        IsNextLevelButtonClick = true;
        SceneManager.LoadScene("menu");
    }
}
