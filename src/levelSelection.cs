/*
 * Runs the menu scene's panel flow, with button handlers toggling the main, mission and
 * level-select panels. Start restores the sound setting and unlocks level buttons from
 * PlayerPrefs. setlevel stores the chosen level and opens the paint panel, Paint swaps the bus
 * texture, and PlayGame loads the Play scene after a timed ad sequence. Awake picks the first
 * panel, opening level select directly when PauseGame flagged a next-level request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class levelSelection : MonoBehaviour
{
  public GameObject main, mission, levelsel, SoundOn, SoundOff, loding,  Back_B,Next_B,PaintPanel,Bus;
  public Button[]b,mis;
  public GameObject[]level;
  public Texture[] tex;
  public Material BusMaterial;


void Awake(){
  // Time scale carries across scene loads, and WaitForSeconds in LoadPlay uses scaled time, so it
  // is reset to 1 here.
  Time.timeScale=1;
      Debug.Log("mission number check"+PlayerPrefs.GetInt("MissionCheck"));

      // Clearing the static flag makes later loads of this scene open on the main panel again.
      if(PauseGame.IsNextLevelButtonClick==true)
           { PauseGame.IsNextLevelButtonClick=false;
                 AdsScript .ShowTopRightBanner();
                  AdsScript .ShowBottomRightNativeAd();
                levelsel.SetActive(true);
                main.SetActive(false);}
            else{
             main.SetActive(true);
             levelsel.SetActive(false);
           }
}
	void Start ()
  {
  Time.timeScale=1;
   AdsScript .ShowBottomRightNativeAd();
   AdsScript .ShowTopRightBanner();
  Debug.Log("level sel mission ");
  Debug.Log(PlayerPrefs.GetInt("MissionCheck"));

  // When SoundCheck has never been saved, GetInt returns 0, so neither branch runs and the toggles
  // and volume stay as the scene set them.
  if(PlayerPrefs.GetInt("SoundCheck")==1)
  {
    SoundOn.SetActive(true);
    SoundOff.SetActive(false);
    AudioListener.volume = 1;
  }
    else if(PlayerPrefs.GetInt("SoundCheck")==2)
    {
       SoundOff.SetActive(true);
       SoundOn.SetActive(false);
       AudioListener.volume = 0;
    }

  // Buttons from index 1 up to one below MissionCheck are unlocked, e.g. MissionCheck 3 enables
  // b[1] and b[2]; b[0] is not touched here, and later buttons keep their scene state.
  for(int i=1;i<b.Length;i++)
      {

      if( i < PlayerPrefs.GetInt("MissionCheck"))
      {
          b[i].interactable=true;
      }

      }

	}

	 void Update ()
  {
	}

  public void ActiveMissionFromMain()
   {
     AdsScript .ShowBottomRightNativeAd();
     AdsScript .ShowTopRightBanner();
       main.SetActive(false);
       mission.SetActive(true);
  }
  public void ActiveLevelFromMain()
  {
       main.SetActive(false);
       levelsel.SetActive(true);
  }
  public void BackToMissionFromLevel()
  {
       mission.SetActive(true);
       levelsel.SetActive(false);
  }
  public void BackMainFromMission()
  {
       main.SetActive(true);
       mission.SetActive(false);
  }
  public void BackMainFromLevel()
  {
    AdsScript .ShowStartApp();
       main.SetActive(true);
       levelsel.SetActive(false);
       AdsScript .ShowBottomRightNativeAd();
       AdsScript .ShowTopRightBanner();
  }

  /// <summary>
  /// Only page a of level stays visible, so a must be a valid index into level.
  /// </summary>
  public void MissionLevel(int a)
  {
    for(int i=0;i<level.Length;i++)
         {
           level[i].SetActive(false);
         }
         level[a].SetActive(true);
         levelsel.SetActive(true);
  }
  /// <summary>
  /// Back_Button and Next_Button flip between the first two level pages and swap which arrow is
  /// shown, so level needs at least two entries.
  /// </summary>
  public void Back_Button()
  {
    level[0].SetActive(true);
     level[1].SetActive(false);

     Back_B.SetActive(false);
     Next_B.SetActive(true);
  }

  public void Next_Button()
  {
    level[0].SetActive(false);
     level[1].SetActive(true);

     Back_B.SetActive(true);
     Next_B.SetActive(false);

  }

  public void SoundOnn()
  {
      SoundOff.SetActive(false);
       SoundOn.SetActive(true);
       AudioListener.volume=1;
       PlayerPrefs.SetInt("SoundCheck",1);
  }
  public void setlevel(int a)
  {
    // The chosen level is saved under the Level key, so it persists past the scene load in
    // PlayGame.
    PlayerPrefs.SetInt("Level",a);
    Debug.Log("level sel "+PlayerPrefs.GetInt("Level"));
    PaintPanel.SetActive(true);
    Bus.SetActive(true);
    levelsel.SetActive(false);
    AdsScript .RemoveBottomRightNativeAd();

  }
  public void SoundOf()
  {
      SoundOn.SetActive(false);
       SoundOff.SetActive(true);
       AudioListener.volume=0;

       PlayerPrefs.SetInt("SoundCheck",2);
  }
  public void RateUs()
  {
    Application.OpenURL("market://details?id=com.example.busdriver");

  }
  public void MoreDev()
  {
    Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
  }

  public void Quit()
  {
    Application.Quit();
  }
  public void BackToLevel4mPaint()
  {
    levelsel.SetActive(true);
    PaintPanel.SetActive(false);
    Bus.SetActive(false);
    AdsScript .ShowBottomRightNativeAd();
    AdsScript .ShowStartApp();
  }
  public void PlayGame()
  {
    Bus.SetActive(false);
    PaintPanel.SetActive(false);
    loding.SetActive(true);
    AdsScript .RemoveTopRightBanner();
    StartCoroutine(LoadPlay());

  }
    /// <summary>
    /// Waits one second with the center native ad, calls ShowAdmob, waits two more seconds, then
    /// removes the center ad before loading Play; these waits use scaled time.
    /// </summary>
    IEnumerator LoadPlay()
{
    Debug.Log("Loading");
    loding.SetActive(true);
    AdsScript .ShowCenterNativeAd();
    yield return new WaitForSeconds(1f);
    AdsScript .ShowAdmob();
    yield return new WaitForSeconds(2f);
    Debug.Log("loading main scene");
    AdsScript .RemoveCenterNativeAd();
    SceneManager.LoadScene("Play");

}
  /// <summary>
  /// Colour names map to fixed tex slots 0 to 3 and replace the material's _MainTex; any other
  /// string leaves it unchanged.
  /// </summary>
  public void Paint(string color)
  {
    if (color.Equals("yellow"))
    {
      BusMaterial.SetTexture("_MainTex",tex[0]);
    }
    else if (color.Equals("blue"))
    {
      Debug.Log("in Red");
      BusMaterial.SetTexture("_MainTex",tex[1]);
    }
    else if (color.Equals("red"))
    {
      BusMaterial.SetTexture("_MainTex",tex[2]);
    }
    else if (color.Equals("green"))
    {
      BusMaterial.SetTexture("_MainTex",tex[3]);
    }

  }
}
