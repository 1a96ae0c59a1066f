/*
 * Waits two seconds, then loads the menu scene. The time scale is reset first because the wait
 * counts scaled time and earlier scenes can leave it near zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{  
    void Start()
    {
        Time.timeScale = 1;
        StartCoroutine(LoadMenu());
    }
    void Update()
    {
        
    }

    IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("menu");
    }
}
