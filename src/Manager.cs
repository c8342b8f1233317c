/*
 * Runs each gameplay level. At start it finds the level timer, the player and the collectables,
 * and enables or disables the sound machines. Each physics step it handles Escape or Return,
 * tracks whether all collectable points are scored, pulls the player back inside WorldRadius, and
 * loads the next level on any key once Won is set. OnGUI draws tutorial hints for levels 1 and 2,
 * win or requirement messages in the winning area, the Timer value and the Score/finalScore
 * counter. Level 0 and the last level index skip most of this logic. This class never writes Won,
 * Score, IsInWinningArea or Timer; it only reads them.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Distance from this object's position beyond which WorldBoundariesPushback turns on a force
    /// pulling the player back.
    /// </summary>
    public float WorldRadius = 70f;
    public float WorldDepth = -85f;

    /// <summary>
    /// Player position recorded in Start and again when level-1 tutorial step 0 completes; step 1
    /// measures the climb against it.
    /// </summary>
    private Vector3 StartPosition = Vector3.zero;
    /// <summary>
    /// The value -1 hides the timer box in OnGUI; any other value is drawn as seconds with two
    /// decimals.
    /// </summary>
    public float Timer = -1f;
    public int Score;
    /// <summary>
    /// Sum of the points of every Collectable found in Start; once Score equals it, FixedUpdate
    /// sets CollectedAll.
    /// </summary>
    public int finalScore;
    public bool Won;
    public bool SoundOn = true;
    public bool CollectedAll;
    public bool IsInWinningArea;

    /// <summary>
    /// Pixel shift of the shadow box drawn under each GUI message; Menu reads these too.
    /// </summary>
    public int ShadowOffsetX = 2;
    public int ShadowOffsetY = 2;

    private Bird player;
    /// <summary>
    /// Filled in Start and then sorted by distance from the player, nearest first.
    /// </summary>
    public List<GameObject> Collectables = new List<GameObject>();
    public List<AudioClip> AllAudioClips = new List<AudioClip>();

    private string Message;

    public GUISkin ActGUISkin;

    /// <summary>
    /// sound machine for the wind
    /// </summary>
    private GameObject WindMachine;


    /// <summary>
    /// does the level has collectables?
    /// </summary>
    private bool NoCollectables;

    /// <summary>
    /// windows size distance
    /// </summary>
    private int distToScreenBorder = 100;

    /// <summary>
    /// collectables offset
    /// </summary>
    private int collectableDisplayDistY = 20;

    /// <summary>
    /// collectables offset
    /// </summary>
    private int collectableDisplayDistX = 80;

    /// <summary>
    /// font size of the counter
    /// </summary>
    private int counterFontSize = 60;

    /// <summary>
    /// normal fontsize
    /// </summary>
    private int normalFontSize = 40;

    /// <summary>
    /// bool so win message just gets displayed when standing still
    /// </summary>
    private bool displayMessage;

    /// <summary>
    /// which step are we in
    /// </summary>
    public int TutorialStep = 0;

    /// <summary>
    /// check if we start the tutorial
    /// </summary>
    private bool startTutorial;

    /// <summary>
    /// tutorial finished
    /// </summary>
    private bool tutorialFinished;
    
    /// <summary>
    /// chose a win message
    /// </summary>
    private bool choseWinMessage;


    /// <summary>
    /// the gameobject of the timer
    /// </summary>
    public GameObject LevelTimer;

    /// <summary>
    /// the gameobject of the userhandler
    /// </summary>
    public GameObject UserHandler;

    /// <summary>
    /// the timer script stored to a variable
    /// </summary>
    private Timer myTimer;

    /// <summary>
    /// list of possible win messages
    /// </summary>
    public List<String> winMessage = new List<string>();

    /// <summary>
    /// Adjusts GUI sizes for 1920-wide screens, then finds the timer, player and collectables on
    /// gameplay levels, and applies SoundOn to every sound machine.
    /// </summary>
    void Start()
    {
        // Only an exact width of 1920 triggers the larger layout. Every skin style except
        // InputName gets font size 60, and the counter font, spacing and border distance grow with
        // it.
        if (Screen.width == 1920)
        {
            foreach (GUIStyle item in ActGUISkin)
            {
                if (item.name != "InputName")
                {
                    item.fontSize = 60;
                }
            }
            collectableDisplayDistY = 10;
            collectableDisplayDistX = 100;
            distToScreenBorder = 150;
            counterFontSize = 80;
            normalFontSize = 60;
        }
       
        // On the last level index only the user handler and an already existing timer clone are
        // looked up, for the score save in FixedUpdate.
        if (Application.loadedLevel == Application.levelCount -1)
        {
            this.UserHandler = GameObject.Find("UserHandler");
            myTimer = GameObject.Find("Timer(Clone)").GetComponent<Timer>();
        }

        if (Application.loadedLevel != 0 && Application.loadedLevel != Application.levelCount - 1)
        {
            //kind of dirty fix because the timer only get instantiated in firstLvl
            try
            {
                myTimer = GameObject.Find("Timer(Clone)").GetComponent<Timer>();
            }
            catch
            {
                if (myTimer == null)
                {
                    Instantiate(LevelTimer);
                    myTimer = GameObject.Find("Timer(Clone)").GetComponent<Timer>();
                }
            }

            //find player
            if (player == null)
            {
                player = GameObject.FindGameObjectWithTag("Player").GetComponent<Bird>();
            }
            //find all collectables
            foreach (var item in GameObject.FindGameObjectsWithTag("Collectable"))
            {
                Collectables.Add(item);
                // Each collectable's points add to finalScore, so e.g. three goodies worth 1, 1
                // and 3 make a target of 5.
                finalScore += item.GetComponent<Collectable>().points;
            }


            // OrderBy builds a new list sorted by distance; collectables 12, 3 and 7 units away
            // become ordered 3, 7, 12.
            Collectables = Collectables.OrderBy(o => Vector3.Distance(o.transform.position, player.transform.position)).ToList();

            // Called once the collectable list is built and sorted.
            Camera.main.GetComponent<CameraMovement>().SetNextTarget();

            // With no collectables the counter GUI object is destroyed and OnGUI skips the counter
            // box. Score 0 then equals finalScore 0, so CollectedAll becomes true on the first
            // step.
            if (Collectables.Count == 0)
            {
                NoCollectables = true;
                Destroy(GameObject.Find("GUICollectable"));
            }
            
            this.UserHandler = GameObject.Find("UserHandler");
            StartPosition = player.transform.position;
        }

        #region sound
        // SoundOn is read only here, so changing it later does not re-enable or disable machines
        // until Start runs again.
        foreach (var item in GameObject.FindGameObjectsWithTag("SoundMachine"))
        {
            if (SoundOn)
            {
                item.GetComponent<SoundMachine>().enabled = true;
            }
            else
            {
                item.GetComponent<SoundMachine>().enabled = false;
            }
        }
        #endregion sound

    }

    /// <summary>
    /// Runs once per physics step. It handles leaving or saving first, then, on gameplay levels
    /// only, collection state, camera target, boundary force and level advance.
    /// </summary>
    void FixedUpdate()
    {

        Screen.showCursor = false;
        

        // Escape works on every level; Return only on the last level index. There, with a user
        // handler, the timer's LevelTime is stored and users written on each step the key is held.
        // Otherwise the handler is destroyed and level 0 loads.
        if (Input.GetKey(KeyCode.Escape) || (Application.loadedLevel == Application.levelCount-1 && Input.GetKey(KeyCode.Return)))
        {
            if (Application.loadedLevel == Application.levelCount - 1 && this.UserHandler != null)
            {
                this.UserHandler.GetComponent<UserHandler>().UpdateUserScore(myTimer.LevelTime);
                this.UserHandler.GetComponent<UserHandler>().WriteUsers();
            }
            else
            {
                Destroy(this.UserHandler);
                Application.LoadLevel(0);
            }
        }

        if (Application.loadedLevel != 0 && Application.loadedLevel != Application.levelCount - 1)
        {
            // CollectedAll is only ever set to true here and is not reset within the level.
            if (Score == finalScore)
            {
                CollectedAll = true;
            }

            // A camera target position of exactly zero counts as no target, so a new one is
            // requested.
            if (Camera.main.GetComponent<CameraMovement>().ActTargetPos == Vector3.zero)
            {
                Debug.Log("call");
                Camera.main.GetComponent<CameraMovement>().SetNextTarget();
            }

            WorldBoundariesPushback();

            // After Won, each step stops every sound machine except the wind and win machines. Any
            // key then loads the next level index, or level 0 when no higher index exists.
            if (Won)
            {
                GameObject[] soundMachines = GameObject.FindGameObjectsWithTag("SoundMachine");

                foreach (GameObject g in soundMachines)
                {
                    if (g.name != "WindSoundMachine" && g.name != "WinSoundMachine")
                    {
                        g.GetComponent<SoundMachine>().Playing = false;
                    }
                }

                if (Input.anyKey)
                {
                    if (Application.levelCount-1 > Application.loadedLevel)
                    {
                        Application.LoadLevel(Application.loadedLevel + 1);
                    }
                    else
                    {
                        Application.LoadLevel(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pulls the player toward this object once it is farther than WorldRadius. The force is the
    /// vector from player to centre, so its size equals the distance: 80 units out gives force 80.
    /// Volume uses Mathf.Lerp with t 0.001, which gives the fixed values 0.99925 outside and
    /// 0.25075 inside.
    /// </summary>
    void WorldBoundariesPushback()
    {
        // WindSoundMachine is looked up on first use and kept in WindMachine for later calls.
        if (!WindMachine)
        {
            WindMachine = GameObject.Find("WindSoundMachine");
        }

        float dist = Vector3.Distance(player.transform.position, transform.position);
        if (dist > WorldRadius)
        {
            WindMachine.GetComponent<AudioSource>().volume = Mathf.Lerp(1, 0.25f, 0.001f);
            // The player's ConstantForce component is enabled only while outside the radius and
            // disabled again inside it.
            player.rigidbody.constantForce.enabled = true;
            player.rigidbody.constantForce.force = transform.position - player.transform.position;
        }
        else
        {
            player.rigidbody.constantForce.enabled = false;
            WindMachine.GetComponent<AudioSource>().volume = Mathf.Lerp(0.25f, 1, 0.001f);
        }


    }

    /// <summary>
    /// Draws gameplay overlays and also advances the tutorial. Its state changes therefore run once
    /// per GUI event rather than once per physics step.
    /// </summary>
    void OnGUI()
    {
        if (Application.loadedLevel != 0 && Application.loadedLevel != Application.levelCount - 1)
        {
            // displayMessage turns on once the player is in the winning area at speed 0.2 or less.
            // It stays on, even if the player speeds up, until the player leaves the area.
            if (IsInWinningArea)
            {
                if (player.rigidbody.velocity.magnitude <= 0.2f)
                {
                    displayMessage = true;
                }
            }


            if (!IsInWinningArea)
            {
                displayMessage = false;
            }

            #region tutorial
            // The tutorial begins the first time FeetOnGround is true, and startTutorial is never
            // cleared.
            if (player.FeetOnGround)
            {
                startTutorial = true;
            }

            // Level indices 1 and 2 have tutorial steps; levels 3 to 6 mark the tutorial finished
            // at once, so no hint box is drawn there.
            if (!tutorialFinished && startTutorial)
            {
                switch (Application.loadedLevel)
                {
                    case 1:
                        switch (TutorialStep)
                        {
                            // Step 0 disables flight and unlocks control. It advances when
                            // OnGround is true, FeetOnGround is false and speed is under 0.2. It
                            // then records that position as the height baseline and re-enables
                            // flight.
                            case 0:
                                player.CanFly = false;
                                player.controlLock = false;
                                Message = "Use the arrow keys or wasd to move.";
                                if (!player.FeetOnGround && player.OnGround)
                                {
                                    if (player.rigidbody.velocity.magnitude < 0.2f)
                                    {
                                        StartPosition = player.transform.position;
                                        TutorialStep += 1;
                                        player.CanFly = true;
                                    }
                                }
                                break;
                            case 1:
                                Message = "Well... maybe you should hold space to fly up while moving.";
                                // Climbing more than 1.5 units above the baseline advances; a
                                // baseline y of 4 needs y above 5.5. Reaching the winning area
                                // from this step also ends the tutorial.
                                if (player.transform.position.y > StartPosition.y + 1.5f)
                                {
                                   TutorialStep += 1;   
                                }

                                if (IsInWinningArea)
                                {
                                    tutorialFinished = true;
                                }
                                break;
                            case 2:
                                Message = "Good, now try to land in the area marked with the yellow cube.";
                                if (IsInWinningArea)
                                {
                                    tutorialFinished = true;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case 2:
                        switch (TutorialStep)
                        {
                            case 0:

                                player.controlLock = false;
                                Message = "Try to catch the Goodie.";
                                player.CanFly = true;
                                // The step advances only once every collectable point is scored.
                                if (Score == finalScore)
                                {
                                    TutorialStep += 1;
                                }
                                break;
                            case 1:
                                Message = "Marvelous, well you already know what's next.";
                                if (IsInWinningArea)
                                {
                                    tutorialFinished = true;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:
                        tutorialFinished = true;
                        break;
                    case 4:
                        tutorialFinished = true;
                        break;
                    case 5:
                        tutorialFinished = true;
                        break;

                    case 6:
                        tutorialFinished = true;
                        break;
                    default:
                        break;
                    
                }


                // Message is null before any hint or win text is set, so nothing is drawn until
                // then.
                if (Message != null)
                {
                    // The width measured with the Error style centres the box: a 1280-wide screen
                    // and 400-wide text give x 440. The shadow copy in ErrorBack is drawn first,
                    // so the Error box paints over it.
                    int messageWidth = (int)ActGUISkin.GetStyle("Error").CalcSize(new GUIContent(Message.ToUpper())).x;
                    GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2 + ShadowOffsetX, 20 + ShadowOffsetY, messageWidth, 60), Message.ToUpper(), ActGUISkin.GetStyle("ErrorBack"));
                    GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2, 20, messageWidth, 60), Message.ToUpper(), ActGUISkin.GetStyle("Error"));
                }



            }

            #endregion tutorial
            #region winning

            if (displayMessage)
            {

                
                
                // A win message is picked once per level. The int overload of Random.Range
                // excludes its upper bound, so every index of winMessage can be chosen.
                if (Won && !choseWinMessage)
                {
                    int randomIndex = UnityEngine.Random.Range(0, winMessage.Count);
                    Message = winMessage[randomIndex];
                    choseWinMessage = true;
                }
            

                // Requirement texts override the win text. If goodies are missing and the player
                // is not on its feet, the combined text set last is the one shown.
                if (!CollectedAll && player.OnGround)
                {
                    Message = "You need to collect all goodies.";
                }
                else if (!player.FeetOnGround)
                {
                    Message = "You need to stand still and upright.";
                }

                if (!player.FeetOnGround && !CollectedAll)
                {
                    Message = "You need to collect all goodies, stand still and upright.";
                }


                int messageWidth = (int)ActGUISkin.GetStyle("Error").CalcSize(new GUIContent(Message.ToUpper())).x;
                GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2 + ShadowOffsetX, 20 + ShadowOffsetY, messageWidth, 60), Message.ToUpper(), ActGUISkin.GetStyle("ErrorBack"));
                GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2, 20, messageWidth, 60), Message.ToUpper(), ActGUISkin.GetStyle("Error"));
            }


            #endregion winnning

            #region Guis

            if (Timer != -1)
            {
                // Counter and ErrorBack are enlarged only while the timer is drawn and reset to
                // normalFontSize afterwards, because the same styles serve the other boxes.
                ActGUISkin.GetStyle("Counter").fontSize = counterFontSize;
                ActGUISkin.GetStyle("ErrorBack").fontSize = counterFontSize;

                // A Timer of 12.345 is shown as 12.35, centred distToScreenBorder pixels above the
                // bottom edge.
                int messageWidth = (int)ActGUISkin.GetStyle("Counter").CalcSize(new GUIContent(Timer.ToString("0.00"))).x;
                GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2 + ShadowOffsetX, Screen.height - distToScreenBorder + ShadowOffsetY, messageWidth, 60), Timer.ToString("0.00"), ActGUISkin.GetStyle("ErrorBack"));
                GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2, Screen.height - distToScreenBorder, messageWidth, 60), Timer.ToString("0.00"), ActGUISkin.GetStyle("Counter"));

                ActGUISkin.GetStyle("Counter").fontSize = normalFontSize;
                ActGUISkin.GetStyle("ErrorBack").fontSize = normalFontSize;
            }


            if (!NoCollectables)
            {
                // Shows a count such as 3/5 near the top-left, placed by the collectable display
                // offsets.
                GUI.Box(new Rect(collectableDisplayDistX, collectableDisplayDistY, 200, 30), (Score + "/" + finalScore).ToUpper(), ActGUISkin.GetStyle("Counter"));
            }

            #endregion Guis
        }
    }
}
