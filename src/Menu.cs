/*
 * Drives the main menu of four pillars. Horizontal input cycles the active pillar, which rises and
 * eases to the active text colour while the previous one sinks back. Jump or Return activates the
 * pillar: it sets the user handler's start flag, switches MenuCamera to HIGHSCORE or CREDITS, or
 * quits. In the high score view, the arrow keys page through per-level lists and a total list, and
 * OnGUI draws the sorted scores once the camera has turned far enough. menuCounter counts physics
 * steps since the last accepted input and, through minMenuCounter, keeps held keys from repeating
 * at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Menu : MonoBehaviour
{
	public Transform PillarStart;
	public Transform PillarHighScore;
	public Transform PillarCredits;
	public Transform PillarExit;
	
    private List<Transform> menuItems = new List<Transform>();
	private Transform actMenuItem;
    private int actMenuCounter;
    /// <summary>
    /// Height an active pillar rises above startYPos. Every pillar uses the start pillar's initial
    /// y as its base height.
    /// </summary>
    private float addActPosY = 12f;

    //colors
    private Color actMenuItemColor;
    private Color lastActMenuItemColor;
    private Color activeColor;
    private Color passiveColor;

    /// <summary>
    /// Fraction of the remaining distance and colour difference covered on each call.
    /// </summary>
    private float lerpSpeed = 0.2f;

    private Transform lastActMenuItem;

    /// <summary>
    /// Index of the shown score list: 0 to levelCount-3 are levels, and levelCount-2 is the total
    /// list.
    /// </summary>
    private int actScoreList = 0;
    /// <summary>
    /// Number of steps a pillar transition runs before another selection change is accepted.
    /// </summary>
    private int maxChangecounter = 10;
    /// <summary>
    /// Steps that must pass after an accepted input before the next one is taken.
    /// </summary>
    private int minMenuCounter = 10;
    private float startYPos;
    private int changeCounter;

    private SoundMachine Squeeker;


    private Manager manager;

    private int menuCounter = 0;

    private UserHandler userHandler;

    private MenuCamera menuCam;
    private int FontDist = 45;

    /// <summary>
    /// Number of score rows drawn.
    /// </summary>
    public int ScoreDisplay = 10;
    private int minusLevelTitle = 10;

	// Use this for initialization
	void Start ()
	{
		// The order of this list sets both navigation and the indices Activator switches on, so
		// PillarStart must stay first and PillarExit last.
		menuItems.Add(PillarStart);
		menuItems.Add(PillarHighScore);
		menuItems.Add(PillarCredits);
		menuItems.Add(PillarExit);
	    manager = GameObject.Find("Manager").GetComponent<Manager>();
	    startYPos = PillarStart.position.y;
	    actMenuCounter = 0;
		actMenuItem = menuItems[actMenuCounter];

	    activeColor = new Color(1,0.9764706f,0,1);
        passiveColor = new Color(0.08235294f, 0.95686275f, 0.011764706f, 1);

        Squeeker = GameObject.Find("SqueekSoundMachine").GetComponent<SoundMachine>();

        userHandler = GameObject.Find("UserHandler").GetComponent<UserHandler>();

        menuCam = Camera.main.GetComponent<MenuCamera>();

        // Only an exact width of 1920 enlarges row spacing and the title lift.
        if (Screen.width == 1920)
	    {
	        FontDist = 60;
            minusLevelTitle = 20;
	    }
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate ()
	{
        // Rises every physics step; each accepted input resets it to 0.
        menuCounter ++;

        if (menuCam.ActCamState == CamState.BASE)
        {
            // While the active pillar differs from lastActMenuItem, both pillars ease for
            // maxChangecounter steps. Only then is lastActMenuItem updated and changeCounter
            // reset, so new selections wait for the transition. The first 10 steps after Start
            // raise the start pillar this way.
            if (lastActMenuItem != actMenuItem)
            {
                changeCounter += 1;
                if (lastActMenuItem != null)
                {
                    SetInActivePosition(lastActMenuItem);
                }

                SetActivePosition(actMenuItem);

                if (changeCounter >= maxChangecounter)
                {
                    lastActMenuItem = actMenuItem;
                    changeCounter = 0;
                }
            }



            if (changeCounter == 0)
            {
                ChangeActMenuItem();
            }


            // A held key calls Activator every step. Activator's menuCounter check stops the high
            // score and credits switches from repeating, while start and quit act immediately.
            if (Input.GetButton("Jump") || Input.GetKey(KeyCode.Return))
            {
                Activator(actMenuCounter);
            }
        }
        else if(menuCam.ActCamState == CamState.CREDITS)
        {
            // Any key returns from the credits once more than minMenuCounter steps have passed.
            if (Input.anyKey && menuCounter > minMenuCounter)
            {
                menuCam.ActCamState = CamState.BASE;
                menuCounter = 0;
            }
        }
        else
        {
            // Right or down moves to the next list and wraps from levelCount-2 to 0; left or up
            // moves back and wraps the other way. With 5 levels, lists 0 to 3 cycle.
            if ((Input.GetAxisRaw("Horizontal")  > 0 && menuCounter > minMenuCounter)|| (Input.GetAxisRaw("Vertical") < 0 && menuCounter > minMenuCounter))
            {
                if (actScoreList < (Application.levelCount - 2))     
                {
                    actScoreList++;
                }
                else
                {
                    actScoreList = 0;
                }
                menuCounter = 0;
            }

            if ((Input.GetAxisRaw("Horizontal") < 0 && menuCounter > minMenuCounter)|| Input.GetAxisRaw("Vertical") > 0 && menuCounter > minMenuCounter)
            {
                if (actScoreList > 0)
                {
                    actScoreList--;
                }
                else
                {
                    actScoreList = Application.levelCount - 2;
                }
                menuCounter = 0;
            }

            // Any other key, with both axes at rest, returns to the base view.
            if (Input.anyKey && menuCounter > minMenuCounter && Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
            {
                menuCam.ActCamState = CamState.BASE;
                menuCounter = 0;
            }

        }
    }

    void OnGUI()
    {
        if (menuCam.ActCamState == CamState.HIGHSCORE)
        {
            WritScoreBoard(userHandler.Users, actScoreList);
        }

        if (menuCam.ActCamState == CamState.CREDITS)
        {
            WriteCredits();
        }
    }

    private void WriteCredits()
    {
        // Credits appear only once the camera yaw passes 89 degrees, near the 90 target set for
        // CREDITS.
        if (menuCam.transform.eulerAngles.y > 89)
        {
            string credits =
                    "Mechanics, Programming, Aesthetics: Jordan Reyes \n Wind-Sound: soundbible.com \n Special thanks to: Quill-Fox#Moonbeam!";

            int width =
                        (int)manager.ActGUISkin.GetStyle("ScoreBasic").CalcSize(new GUIContent(credits)).x;

            GUI.Box(new Rect(Screen.width / 2 - width / 2, Screen.height * 0.35f + FontDist, width, 60), credits.ToUpper(),
                        manager.ActGUISkin.GetStyle("ScoreBasic"));
        }
    }

    /// <summary>
    /// writes the scorboard to the screen
    /// </summary>
    /// <param name="Userlist">list all users</param>
    /// <param name="Level">level of theuser</param>
    void WritScoreBoard(List<User> Userlist, int Level)
    {
        // The title stays empty unless users exist. Scores are drawn only while the camera yaw is
        // between 180 and 271, which is where the -90 HIGHSCORE target lands in eulerAngles.
        string LevelName = string.Empty;

        if (Userlist.Count == 0)
        {
            LevelName = "No user scores found.";
        }
        else if (menuCam.transform.eulerAngles.y > 180)
        {
        
            if (menuCam.transform.eulerAngles.y < 271)    
            {
                if (Level == Application.levelCount - 2)
                {
                    try
                    {
                        // Sorting is ascending, so the lowest value leads. A lowest total of
                        // exactly 2000, or any exception while sorting or indexing, gives the
                        // no-totals title.
                        Userlist = Userlist.OrderBy(o => o.TotalScore).ToList();

                        if (Userlist[0].TotalScore != 2000)
                        {
                            LevelName = "Total Score";
                        }
                        else
                        {
                            LevelName = "No Total Scores available";
                        }
                    }
                    catch
                    {
                        LevelName = "No Total Scores available";
                    }
                }
                else
                {
                    try
                    {
                        // A level list needs its lowest value under 2000. A Level index missing
                        // from a user's UserScore throws and is caught. Level 0 is titled Level 1.
                        Userlist = Userlist.OrderBy(o => o.UserScore[Level]).ToList();

                        if (Userlist[0].UserScore[Level] < 2000)
                        {
                            LevelName = "Level " + (Level + 1).ToString();
                        }
                        else
                        {
                            LevelName = "No scores for Level " + (Level + 1).ToString() + " available";
                        }

                    }
                    catch
                    {
                        LevelName = "No scores for Level " + (Level + 1).ToString() + " available";
                    }

                }

                // Each row is drawn inside its own try, so row indices past the list end throw and
                // are skipped. A value of 2000 or more gives an empty string that still takes its
                // row. Row i sits at 25% height plus (i+1)*FontDist: at 720 high with FontDist 45,
                // row 0 is at 225 and row 1 at 270. Row 0 uses ScoreLeader.
                for (int i = 0; i < ScoreDisplay; i++)
                {
                    try
                    {
                        string ScoreString = string.Empty;

                        if (LevelName == "Total Score")
                        {
                            if (Userlist[i].TotalScore < 2000)
                            {
                                ScoreString = Userlist[i].UserName + ": " + TimeReformater(Userlist[i].TotalScore);
                            }
                        }
                        else
                        {
                             if (Userlist[i].UserScore[Level] < 2000)
                             {  
                                 ScoreString = Userlist[i].UserName + ": " + TimeReformater(Userlist[i].UserScore[Level]);
                             }
                        }

                        int messageWidth =
                            (int)manager.ActGUISkin.GetStyle("ScoreBasic").CalcSize(new GUIContent(ScoreString)).x;

                        if (i != 0)
                        {
                            GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2, Screen.height * 0.25f + (i * FontDist) + FontDist,
                            messageWidth, 60), ScoreString.ToUpper(), manager.ActGUISkin.GetStyle("ScoreBasic"));
                        }
                        else
                        {
                            GUI.Box(new Rect(Screen.width / 2 - messageWidth / 2, Screen.height * 0.25f + (i * FontDist) + FontDist,
                            messageWidth, 60), ScoreString.ToUpper(), manager.ActGUISkin.GetStyle("ScoreLeader"));
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }



        // The title and its shadow sit minusLevelTitle pixels above the 25% height line.
        int titleWidth = (int)manager.ActGUISkin.GetStyle("Error").CalcSize(new GUIContent(LevelName)).x;


        GUI.Box(new Rect(Screen.width / 2 - titleWidth / 2 + manager.ShadowOffsetX, Screen.height * 0.25f - minusLevelTitle + manager.ShadowOffsetY, titleWidth, 60), LevelName, manager.ActGUISkin.GetStyle("ErrorBack"));
        GUI.Box(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height * 0.25f - minusLevelTitle, titleWidth, 60), LevelName, manager.ActGUISkin.GetStyle("Error"));


    }


    /// <summary>
    /// Rounds to hundredths, then shows minutes:seconds above 60. 125.456 becomes 125.46, shown as
    /// 2:05.46. 42.1 shows as 42.10, 7 as 07.00, and exactly 60 stays 60.00.
    /// </summary>
    public string TimeReformater(float Total)
    {
        Total = Mathf.Round(Total*100)/100;

        string result;

        if (Total > 60)
        {
            result = Mathf.Floor(Total / 60).ToString("0") + ":" + (Total % 60).ToString("00.00");
        }
        else
        {
           result = Total.ToString("00.00");
        }

        return result;
    }

    /// <summary>
    /// activate singel menu items
    /// </summary>
    void Activator(int activeInt)
    {
        // Indices follow menuItems order: 0 start, 1 high scores, 2 credits, 3 exit.
        switch (activeInt)
        {
            case 0:
                // Only sets PressedStart on the user handler; no scene is loaded here.
                userHandler.PressedStart = true;
                break;

            case 1:
                if (menuCounter > minMenuCounter)
                {
                    menuCam.ActCamState = CamState.HIGHSCORE;
                    // Opening the high scores always begins at the first level list.
                    actScoreList = 0;
                    menuCounter = 0;
                }
                break;

            case 2:
                if (menuCounter > minMenuCounter)
                {
                    menuCam.ActCamState = CamState.CREDITS;
                    menuCounter = 0;
                }
                break;

            case 3:
                Application.Quit();
                break;
        }

    }

    /// <summary>
    /// Right advances and wraps from the last pillar to the first; left goes back and wraps to the
    /// last. Each accepted press sets the squeak. menuCounter is not reset here, so a held key
    /// repeats after each transition of maxChangecounter steps.
    /// </summary>
    void ChangeActMenuItem()
    {
        if (Input.GetAxisRaw("Horizontal") > 0 && menuCounter > minMenuCounter)
        {
            Squeeker.Happening = true;
            if (actMenuCounter < menuItems.Count -1)
            {
                actMenuCounter ++;
            }
            else
            {
                actMenuCounter = 0;
            }

            SetActiveMenuItem();
        }

        if (Input.GetAxisRaw("Horizontal") < 0 && menuCounter > minMenuCounter)
        {
            Squeeker.Happening = true;
            if (actMenuCounter > 0)
            {
                actMenuCounter--;
            }
            else
            {
                actMenuCounter = menuItems.Count - 1;
            }

            SetActiveMenuItem();
        }
    }

	/// <summary>
	/// change to new active menu item
	/// </summary>
	void SetActiveMenuItem()
	{
		actMenuItem = menuItems[actMenuCounter];
	}

    /// <summary>
    /// move menu item to active position
    /// </summary>
	void SetActivePosition(Transform pillar)
	{
	    // Covers 20% of the remaining rise on each call, keeping x and z. The 12-unit rise moves
	    // 2.4, then 1.92, and so on.
	    pillar.transform.position = Vector3.Lerp(pillar.transform.position,
	                                             new Vector3(pillar.transform.position.x, (startYPos + addActPosY),
	                                                         pillar.transform.position.z), lerpSpeed);
        pillar.FindChild("Main").GetComponent<TextMesh>().color = Color.Lerp(pillar.FindChild("Main").GetComponent<TextMesh>().color, activeColor, lerpSpeed);
	}
    
    /// <summary>
    /// move menu item to passiv position
    /// </summary>
    void SetInActivePosition(Transform pillar)
    {
        // The previous pillar eases back only during the maxChangecounter steps of a transition.
        // After 10 steps about 12 × 0.8^10 ≈ 1.29 units of its rise remain.
        pillar.transform.position = Vector3.Lerp(pillar.transform.position,
                                                 new Vector3(pillar.transform.position.x, startYPos, pillar.transform.position.z), lerpSpeed);
        pillar.FindChild("Main").GetComponent<TextMesh>().color = Color.Lerp(pillar.FindChild("Main").GetComponent<TextMesh>().color, passiveColor, lerpSpeed);
    }
}
