/*
 * Applies the saved sound setting to this object's audio listener and places the object at the
 * saved level's starting point.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public Transform[] PlayerStartingPoint;

    void Start()
    {
        Debug.Log("player sound" + PlayerPrefs.GetInt("SoundCheck"));
        // A SoundCheck of 0 matches neither branch and leaves the listener as it is.
        if (PlayerPrefs.GetInt("SoundCheck") == 1)
        {
            AudioListener.pause = false;
            gameObject.GetComponent<AudioListener>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("SoundCheck") == 2)
        {
            AudioListener.pause = true;
            gameObject.GetComponent<AudioListener>().enabled = false;
        }
        transform.position = PlayerStartingPoint[PlayerPrefs.GetInt("Level")].position;
        transform.rotation = PlayerStartingPoint[PlayerPrefs.GetInt("Level")].rotation;

    }
}
