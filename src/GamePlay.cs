/*
 * Runs one level of a child pick-up and drop-off drive. Start reads the saved level index, turns
 * on that level's objects, places the player vehicle and shows an instruction panel while time is
 * almost frozen. InstExit then restores time, gathers child passengers and starts the countdown.
 * Trigger hits move through the checkpoint children in hierarchy order, retarget the guide arrow
 * and play boarding coroutines that freeze the vehicle while the gate opens. The end point
 * advances the saved MissionCheck progress and plays a finish scene per level, while running out
 * of time or touching water shows the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    public GameObject PlayPanel, LevelCompletePanel, GameOverPanel;
    public GameObject NextBtn;
    public GameObject BusGate, BusCamera, FinalPassanger2;
    public GameObject InstructionPanel, Col;
    public Text TimerText,CheckText,InsText;
    public GameObject[] Mission,Level,PassangersFake, FinalPassanger;
    /// <summary>
    /// Seconds left in the level, copied from SetLevelTime for the current level and counted down
    /// by TimerCo.
    /// </summary>
    int LevelTime;
    public int[] SetLevelTime;
    int LevelCheck;
    public Transform[] PlayerStartingPoint;
    public Transform FinalPos;
    /// <summary>
    /// Cleared by InstExit on the return-trip levels, so the countdown starts only when Anim4
    /// finishes boarding.
    /// </summary>
    bool TimeStart = true;

    int Checkpoint;
    public GameObject[] CheckPoint, Children;
    /// <summary>
    /// ColB is cleared on a traffic hit and set again by Collis two seconds later, so only one
    /// crash registers per two seconds; GetCh is cleared on levels whose children are not gathered.
    /// </summary>
    bool GetCh = true, ColB = true;
    /// <summary>
    /// i indexes the next CheckPoint entry to reach; j advances only on triggers tagged CheckPoints
    /// and indexes Children, so it can trail i when other checkpoint tags are mixed in.
    /// </summary>
    int i, j;
    int PickdPoints;

    int TotalCheckPoints, TotalChilds;
    Transform CPs, Child;
    /// <summary>
    /// counter and count feed the progress label as counter / count; count is the number of
    /// checkpoint children found in GetAllCheckpoints.
    /// </summary>
    int counter,count;
    /// <summary>
    /// What the guide arrow points at; it starts at the object named P1 and then follows each next
    /// checkpoint.
    /// </summary>
    Transform target;
    void Awake()
    {
        // On a first run both keys read 0, so MissionCheck is seeded to 1; level 0 then passes the
        // Level + 1 test when its end point is reached.
        if (PlayerPrefs.GetInt("Level") == 0 && PlayerPrefs.GetInt("MissionCheck") == 0)
        {
            PlayerPrefs.SetInt("MissionCheck", 1);
        }
    }
    void Start()
    {

        Time.timeScale = 1;
        AdsScript.ShowTopLeftNativeAd();
        LevelCheck = PlayerPrefs.GetInt("Level");
        // Every level up to and including the current one is switched off, and the current one is
        // switched back on below, so it is the only one of those left active.
        for (int x = 0; x <= LevelCheck; x++)
        {
            Level[x].SetActive(false);
        }

        // Start points, level objects and times are all indexed by the saved level, so each array
        // needs an entry for every level index.
        transform.position = PlayerStartingPoint[PlayerPrefs.GetInt("Level")].position;
        transform.rotation = PlayerStartingPoint[PlayerPrefs.GetInt("Level")].rotation;
        Level[LevelCheck].SetActive(true);
        LevelTime = SetLevelTime[LevelCheck];

        target = GameObject.Find("P1").transform;
        InstructionPanel.SetActive(true);
        if(LevelCheck == 0)
        {
            InsText.text = "PickUp Childs\nFrom Different\nLocation ";
        }
        else if(LevelCheck==1||LevelCheck==3|| LevelCheck == 6 || LevelCheck == 9 || LevelCheck == 12)
        {
            InsText.text = "GO TO SCHOOL\nAND PICKUP CHILDREN\nDONT BE LATE ";
        }
        else if (LevelCheck == 2)
        {
            InsText.text = "DROP CHILDERN\nTO HOME\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 4)
        {
            InsText.text = "DROP CHILDERN\nTO ZOO\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 5)
        {
            InsText.text = "DROP CHILDERN TO\nSCHOOL FROM ZOO\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 7)
        {
            InsText.text = "DROP CHILDERN \nTO MUSEUM\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 8)
        {
            InsText.text = "DROP CHILDERN TO\nSCHOOL FROM MUSEUM\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 10)
        {
            InsText.text = "DROP CHILDERN \nTO VILLAGE\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 11)
        {
            InsText.text = "DROP CHILDERN TO\nSCHOOL FROM VILLAGE\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 13)
        {
            InsText.text = "DROP CHILDERN \nTO PLAYLAND\nDRIVE CAREFULLY";
        }
        else if (LevelCheck == 14)
        {
            InsText.text = "DROP CHILDERN TO\nSCHOOL FROM PLAYLAND\nDRIVE CAREFULLY";
        }

        GetAllCheckpoints();
        // A near-zero time scale holds physics and timed waits still while the instruction panel
        // is open; InstExit sets it back to 1.
        Time.timeScale = 0.00001f;
    }
    void Update()
    {
        Arrow.transform.LookAt(target);
    }
    void GetAllCheckpoints()
    {
        // Checkpoints are taken in hierarchy child order, which is the order the player must reach
        // them.
        CPs = GameObject.Find("CheckPoints").transform;
        TotalCheckPoints = CPs.childCount;
        count = TotalCheckPoints;
        print("chechpointCount " + TotalCheckPoints);
        CheckPoint = new GameObject[TotalCheckPoints];
            for (int x = 0; x < TotalCheckPoints; x++)
            {
                CheckPoint[x] = CPs.GetChild(x).gameObject;
            }
    }
    void GetAllChildren()
    {
        // Children are stored in hierarchy order; Children[y] is shown once y checkpoints tagged
        // CheckPoints are passed, and Children[0] is never activated by this class.
        Child = GameObject.Find("Child").transform;
        TotalChilds = Child.childCount;
        Children = new GameObject[TotalChilds];
        for (int y = 0; y < TotalChilds; y++)
        {
            Children[y] = Child.GetChild(y).gameObject;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
            if (collision.gameObject.tag == "TrafficCar")
            {
            // Guard so a crash that keeps touching starts only one Collis at a time.
            if (ColB)
            {
                ColB = false;
                Debug.Log("Traffic car hit");
                StartCoroutine("Collis");
            }

            }
        
    }
    void OnTriggerEnter(Collider Other)
    {
        // With three checkpoints, the first hit shows 1 / 3, moves i and j to 1, shows Children[1]
        // and aims the arrow at CheckPoint[1], while Anim boards Children[0].
        if(Other.gameObject.tag== "CheckPoints")
        {
            // Trigger hits after the last checkpoint are ignored by this bound.
            if (i < CheckPoint.Length)
            {

                Destroy(Other.gameObject);
                print(j+" j ans");
                // Anim waits a second before it reads j, so the increment below is already in
                // place when it picks the child.
                StartCoroutine("Anim");
                counter++;
                CheckText.text = counter + " / " + count;
                Destroy(CheckPoint[i]);
                i++;
                j++;
                
                if (i < TotalCheckPoints)
                {
                    if (j < TotalChilds)
                    {
                        Children[j].SetActive(true);
                    }
                    target = CheckPoint[i].transform;
                    CheckPoint[i].SetActive(true);

                }
                else
                {
                    Debug.Log("AllCollected");
                }
            }
        }
        else if(Other.gameObject.tag== "EndPoint")
        {
            counter++;
            CheckText.text = counter + " / " + count;
            Destroy(Other.gameObject);
            // Trace: on level 0 with MissionCheck 1 it becomes 2 here; Complete then finds 2 not
            // equal to 0 and leaves it.
            if(PlayerPrefs.GetInt("MissionCheck")== PlayerPrefs.GetInt("Level") + 1)
            {
                PlayerPrefs.SetInt("MissionCheck", PlayerPrefs.GetInt("Level")+2);
            }
                OnLevelComplete();


        }
        else if (Other.gameObject.tag=="Water")
        {
            StartCoroutine("Failed");
        }
        else if (Other.gameObject.tag == "CheckPoint1")
        {
            // Same advance as the CheckPoints branch, but with no boarding scene and no change to
            // j or the children.
            if (i < CheckPoint.Length)
            {

                Destroy(Other.gameObject);
                counter++;
                CheckText.text = counter + " / " + count;
                Destroy(CheckPoint[i]);
                i++;
                
                if (i < TotalCheckPoints)
                {
                    target = CheckPoint[i].transform;
                    CheckPoint[i].SetActive(true);

                }
                else
                {
                    Debug.Log("AllCollected");
                }
            }
        }
        else if (Other.gameObject.tag == "CheckPoint2")
        {
            if (i < CheckPoint.Length)
            {

                Destroy(Other.gameObject);
                // Anim2 brings in FinalPassanger2 instead of a gathered child.
                StartCoroutine("Anim2");
                counter++;
                CheckText.text = counter + " / " + count;
                Destroy(CheckPoint[i]);
                i++;

                if (i < TotalCheckPoints)
                {
                    target = CheckPoint[i].transform;
                    CheckPoint[i].SetActive(true);

                }
                else
                {
                    Debug.Log("AllCollected");
                }
            }
        }
    }


    /// <summary>
    /// Shows the value before each decrement, so with LevelTime 3 the label reads 3, 2, 1 a second
    /// apart and the game ends at 0; the waits use scaled time, so a near-zero time scale stalls
    /// it.
    /// </summary>
    IEnumerator TimerCo()
    {
        while (LevelTime>0)
        {
            yield return new WaitForSeconds(1);
            TimerText.text = LevelTime-- + "";


        }
        OnGameOver();
        yield break;
    }
    /// <summary>
    /// Shows the crash marker and vibrates the device, then after two seconds lets the next crash
    /// register.
    /// </summary>
    IEnumerator Collis()
    {
        Col.SetActive(true);
        Handheld.Vibrate();
        yield return new WaitForSeconds(2);
        Col.SetActive(false);
        ColB = true;
    }
    IEnumerator Complete()
    {
        AdsScript.RemoveTopLeftNativeAd();
        yield return new WaitForSeconds(0.4f);
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        PlayPanel.SetActive(false);
        // On level 30 the next button is hidden and MissionCheck is left unchanged.
        if (PlayerPrefs.GetInt("Level") == 30)
            NextBtn.SetActive(false);
        else
        {
            // The bump applies only while MissionCheck still equals the level index; for example,
            // level 3 with MissionCheck 3 becomes 4.
            if(PlayerPrefs.GetInt("MissionCheck")== PlayerPrefs.GetInt("Level"))
            {
                PlayerPrefs.SetInt("MissionCheck", PlayerPrefs.GetInt("Level")+1);
            }
        }
        Debug.Log(PlayerPrefs.GetInt("MissionCheck")+" is the next mission ");
        // Drop-off levels need at least 14 PassangersFake and three FinalPassanger entries; the 3
        // and 11 second waits give the gate and BusPark animations time to play before the panel
        // appears.
        if (LevelCheck==4 || LevelCheck == 5 || LevelCheck == 7 || LevelCheck == 8 || LevelCheck == 10 || LevelCheck == 11 || LevelCheck == 13 || LevelCheck == 14)
            
        {
            for (int x = 2; x < 14; x++)
            {
                PassangersFake[x].SetActive(true);
            }
            BusCamera.SetActive(true);
            BusGate.GetComponent<Animator>().SetBool("GateClose", false);
            BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
            FinalPassanger[0].SetActive(true);
            FinalPassanger[1].SetActive(true);
            FinalPassanger[2].SetActive(true);
            yield return new WaitForSeconds(3);
            FinalPassanger[0].GetComponent<Animator>().SetBool("BusPark", true);
            FinalPassanger[1].GetComponent<Animator>().SetBool("BusPark", true);
            FinalPassanger[2].GetComponent<Animator>().SetBool("BusPark", true);
            yield return new WaitForSeconds(11);
        }
        else
        {
            // School pick-up levels board every gathered child, and the 18 second wait lets them
            // board before the panel; levels 0 and 2 go straight to the panel.
            if (LevelCheck == 1 || LevelCheck == 3 || LevelCheck == 6 || LevelCheck == 9 || LevelCheck == 12)
            {
                BusCamera.SetActive(true);
                BusGate.GetComponent<Animator>().SetBool("GateClose", false);
                BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
                yield return new WaitForSeconds(3);


                for (int x = 0; x < TotalChilds; x++)
                {
                    Children[x].GetComponent<Animator>().SetBool("BusPark", true);
                    Children[x].GetComponent<PassengerMoveAndSit>().Speed = 1.5f;
                }
                yield return new WaitForSeconds(18);
            }
        }
        LevelCompletePanel.SetActive(true);
            AdsScript.ShowAdOnLevelCompleteOrPause();
            AdsScript.ShowBottomRightNativeAd();
            AdsScript.ShowTopRightBanner();
            // The near-zero time scale stalls the scene behind the panel until RGame or the next
            // scene's Start sets it back to 1.
            Time.timeScale = 0.0001f;


    }
    IEnumerator Failed()
    {
        // Sound is cut at once and the play UI hidden, the vehicle is frozen after 0.1 seconds,
        // and the game-over panel follows three seconds later.
        AudioListener.volume = 0;
        

        AdsScript.RemoveTopLeftNativeAd();
        PlayPanel.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        yield return new WaitForSeconds(3);
        GameOverPanel.SetActive(true);
        AdsScript.ShowAdOnLevelFail();
        AdsScript.ShowBottomRightNativeAd();
            AdsScript.ShowTopRightBanner();
            AudioListener.volume = 0;
        Time.timeScale = 0.0001f;
        
    }
    /// <summary>
    /// Pickup scene for one checkpoint. It must run after j is incremented, since it boards
    /// Children[j - 1], the child shown at the previous checkpoint, when the level has one.
    /// </summary>
    IEnumerator Anim()
    {
        bool b = true;
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        while (b==true)
        {
            yield return new WaitForSeconds(1);
            print(j + " j ans");
            BusCamera.SetActive(true);
            yield return new WaitForSeconds(1);
            BusGate.GetComponent<Animator>().SetBool("GateClose", false);
            BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
            // With no gathered children TotalChilds is 0, so j - 1 is never below it and nobody
            // boards.
            if (j - 1 < TotalChilds)
            {
                Children[j - 1].GetComponent<PassengerMoveAndSit>().Speed = 1.5f;
                Children[j - 1].GetComponent<Animator>().SetBool("BusPark", true);
            }
            print(j + " j ans");
            yield return new WaitForSeconds(12);
            if (j - 1 < TotalChilds)
            {
                Children[j - 1].SetActive(false);
                // The boarded child is hidden and the matching PassangersFake entry shown, so
                // PassangersFake needs an entry for each child.
                PassangersFake[j-1].SetActive(true);
            }
            BusGate.GetComponent<Animator>().SetBool("GateClose", true);
            BusGate.GetComponent<Animator>().SetBool("GateOpen", false);
            yield return new WaitForSeconds(3);
            b = false;
            transform.GetComponent<Rigidbody>().isKinematic = false;
            // The loop body runs once, since b is cleared before it ends; the vehicle is then
            // released and BusCamera switched off.
            transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
            BusCamera.SetActive(false);
          
        }
    }
    IEnumerator Anim2()
    {
        bool b = true;
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // FinalPassanger2 is moved to FinalPos and reset to waypoint 0 on every run, so it can
        // replay at each CheckPoint2 hit.
        FinalPassanger2.transform.position = FinalPos.position;
        FinalPassanger2.transform.rotation = FinalPos.rotation;
        FinalPassanger2.GetComponent<PassengerMoveAndSit>().CurWaypoint = 0;
        FinalPassanger2.SetActive(true);
        while (b == true)
        {
            yield return new WaitForSeconds(1);
            print(j + " j ans");
            BusCamera.SetActive(true);
            yield return new WaitForSeconds(1);
            BusGate.GetComponent<Animator>().SetBool("GateClose", false);
            BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
            FinalPassanger2.GetComponent<PassengerMoveAndSit>().Speed = 1.5f;
            FinalPassanger2.GetComponent<Animator>().SetBool("BusPark", true);
            print(j + " j ans");
            yield return new WaitForSeconds(10);
            BusGate.GetComponent<Animator>().SetBool("GateClose", true);
            BusGate.GetComponent<Animator>().SetBool("GateOpen", false);
            yield return new WaitForSeconds(3);
            b = false;
            transform.GetComponent<Rigidbody>().isKinematic = false;
            transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
            BusCamera.SetActive(false);
            FinalPassanger2.GetComponent<PassengerMoveAndSit>().CurWaypoint = 0;
            // Hiding it after the waypoint reset leaves it ready for the next CheckPoint2.
            FinalPassanger2.SetActive(false);
        }
    }
    /// <summary>
    /// Boards every gathered child after three seconds, then closes the gate and releases the
    /// vehicle; unlike Anim4 it leaves the children active and does not start the timer.
    /// </summary>
    IEnumerator Anim3()
    {      
        yield return new WaitForSeconds(0.4f);
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        BusCamera.SetActive(true);
        BusGate.GetComponent<Animator>().SetBool("GateClose", false);
        BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
        yield return new WaitForSeconds(3);


        for (int x = 0; x < TotalChilds; x++)
        {
            Children[x].GetComponent<Animator>().SetBool("BusPark", true);
            Children[x].GetComponent<PassengerMoveAndSit>().Speed = 1.5f;
        }
        yield return new WaitForSeconds(11);

        BusGate.GetComponent<Animator>().SetBool("GateClose", true);
        BusGate.GetComponent<Animator>().SetBool("GateOpen", false);
        yield return new WaitForSeconds(3);

        transform.GetComponent<Rigidbody>().isKinematic = false;
        transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
        BusCamera.SetActive(false);

    }
    /// <summary>
    /// Opening scene for return-trip levels, started from InstExit: every gathered child boards at
    /// speed 2, then all are hidden and PassangersFake 0 to 13 are shown before driving resumes.
    /// </summary>
    IEnumerator Anim4()
    {
        BusCamera.SetActive(true);
        transform.GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        BusGate.GetComponent<Animator>().SetBool("GateClose", false);
        BusGate.GetComponent<Animator>().SetBool("GateOpen", true);
        yield return new WaitForSeconds(3);


        for (int x = 0; x < TotalChilds; x++)
        {
            Children[x].GetComponent<Animator>().SetBool("BusPark", true);
            Children[x].GetComponent<PassengerMoveAndSit>().Speed = 2;
        }
        yield return new WaitForSeconds(11);


        BusGate.GetComponent<Animator>().SetBool("GateClose", true);
        BusGate.GetComponent<Animator>().SetBool("GateOpen", false);
        yield return new WaitForSeconds(3);

       

        for (int x = 0; x < TotalChilds; x++)
        {
            Children[x].SetActive(false);
        }
        for (int x = 0; x < 14; x++)
        {
            PassangersFake[x].SetActive(true);
        }
        transform.GetComponent<Rigidbody>().isKinematic = false;
        transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
        BusCamera.SetActive(false);
        // The countdown starts here because InstExit cleared TimeStart for these levels.
        StartCoroutine("TimerCo");
    }



    /// <summary>
    /// Stopping TimerCo first keeps the countdown from calling OnGameOver during the finish scene;
    /// stopping by name works because it was started by name.
    /// </summary>
    public void OnLevelComplete()
    {
        StopCoroutine("TimerCo");
        StartCoroutine("Complete");

    }
    /// <summary>
    /// Ends the level at once, without the delay that Failed uses, and almost freezes time.
    /// </summary>
    public void OnGameOver()
    {
        AdsScript.RemoveTopLeftNativeAd();

        PlayPanel.SetActive(false);
        GameOverPanel.SetActive(true);
        AdsScript.ShowAdOnLevelFail();
            AdsScript.ShowBottomRightNativeAd();
            AdsScript.ShowTopRightBanner();
            Time.timeScale = 0.0001f;
    }
    public GameObject Arrow;
    public GameObject ster, tillt;
    /// <summary>
    /// Switches to wheel steering and swaps which mode button is shown; Tilt does the reverse.
    /// </summary>
    public void Steer()
    {
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
                    RCC_Settings.Instance.useAccelerometerForSteering = false;
        ster.SetActive(false);
        tillt.SetActive(true);
    }
    public void Tilt()
    {
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        ster.SetActive(true);
        tillt.SetActive(false);
    }



    bool inst;


    public void InstExit()
    {
        InstructionPanel.SetActive(false);

        // Drop-off levels skip gathering children, so TotalChilds stays 0 and pick-up scenes board
        // nobody; ten PassangersFake entries are shown instead.
        if (LevelCheck == 2 || LevelCheck == 4 || LevelCheck == 7 || LevelCheck == 10|| LevelCheck == 13)
        {
            GetCh = false;
            for (int x = 0; x < 10; x++)
            {
                PassangersFake[x].SetActive(true);
            }
        }
        // Children must be gathered before Anim4 starts below, since it boards every entry.
        if (GetCh && !inst)
        {
            GetAllChildren(); 
        }
        if (LevelCheck == 5 || LevelCheck == 8 || LevelCheck == 11 || LevelCheck == 14)
        {
            TimeStart = false;
            StartCoroutine("Anim4");
        }

        CheckText.text = counter + " / " + count; 

        if (TimeStart)
        {
            StartCoroutine("TimerCo");
        }
        // Undoes the near-zero time scale set at the end of Start.
        Time.timeScale = 1;
    }
}
