/*
 * Plays each of the game's jobs end to end through the host, starting from an empty Users.dat, and
 * checks the printed screen, sound and scene lines or the state of named objects and scripts. Most
 * tests first reach a level with the shared command lists, for example ToLevel3, which wins levels
 * 1 and 2 and collects level 2's only goodie; the others stay in the menu. Step counts turn into
 * seconds at the stub's fixed 0.02 s a step, so 50 steps make one second.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each of the game's jobs, played through the host.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenuChoiceRaisesAndColoursTheNextPillarWithASqueak()
    {
        string printed = Play("- 12", "right", "- 12");

        // One move right from Start selects the high-score pillar. It must stand over 8 above the
        // start pillar and carry near-yellow text: red and green above 0.8, blue below 0.1.
        Assert.Contains("sound: SqueekSoundMachine plays squeek", printed);
        Transform chosen = GameObject.Find("PillarHighScore").transform;
        Assert.True(chosen.position.y > GameObject.Find("PillarStart").transform.position.y + 8);
        Color text = chosen.FindChild("Main").GetComponent<TextMesh>().color;
        Assert.True(text.r > 0.8f && text.g > 0.8f && text.b < 0.1f, text.ToString());
    }

    [Fact]
    public void StartAsksForANameAndLoadsLevel1()
    {
        Assert.Contains("screen: []", Play("return"));
        Assert.Contains("screen: [Ann]", Play("type Ann"));
        // The name typed in the previous call must survive until the confirming return, which
        // loads scene 1.
        Assert.Contains("scene 1", Play("return"));
    }

    [Fact]
    public void HighScoresShowEachLevelsTimesFastestFirst()
    {
        // A time of 2000 counts as no score, as RuleTests shows, so only level 1 has times here.
        // Bob's 10.5 must come before Ann's 12, with names in upper case and two decimals.
        User ann = new User("Ann", 3) { UserScore = new[] { 12f, 2000, 2000 } };
        User bob = new User("Bob", 3) { UserScore = new[] { 10.5f, 2000, 2000 } };
        BinaryFileHelper.WriteToFile("Users.dat", new List<User> { ann, bob });

        // One move right from Start and a return open the board on its level 1 page.
        string printed = Play("- 12", "right", "- 12", "return", "- 50");

        Assert.EndsWith("screen: BOB: 10.50 | ANN: 12.00 | Level 1\n", printed);
    }

    [Fact]
    public void CreditsShowAndAnyKeyGoesBack()
    {
        // Credits sit two places right of Start.
        Assert.Contains("JORDAN REYES", Play("- 12", "right", "- 12", "right", "- 12", "return", "- 50"));

        // Any key, here d, must bring the menu camera back to its base state.
        Play("- 12", "d", "- 1");
        Assert.Equal(CamState.BASE, Script<MenuCamera>("Main Camera").ActCamState);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        // Left from Start wraps to Exit, and its return must make quit the last printed line.
        Assert.EndsWith("quit\n", Play("- 12", "left", "return"));
    }

    [Fact]
    public void SpaceLiftsTheBirdAndFlapsWithItsSound()
    {
        Play(ToLevel3);
        string printed = Play("space 30");

        // After thirty steps of space the bird must be above 1.5 and a wing turned. Over 100 more
        // steps of space, the wing's widest swing from its pose must lie between 60 and 90
        // degrees.
        Assert.Contains("sound: CharSoundMachine plays char1", printed);
        Assert.True(Bird.position.y > 1.5f);
        Assert.NotEqual(Quaternion.identity.eulerAngles, Bird.FindChild("LeftWing").localRotation.eulerAngles);
        Assert.InRange(WidestTurn(Bird.FindChild("LeftWing"), 100, KeyCode.Space), 60, 90);
    }

    [Fact]
    public void CameraAimsAtTheGoodieThenAtTheWinningArea()
    {
        // This lands in level 2, whose single goodie the camera must aim at while it is
        // uncollected.
        Play(ToLevel1.Concat(WinLevel).Append("return").Append("- 10").ToArray());
        CameraMovement camera = Script<CameraMovement>("Main Camera");
        Assert.Equal(GameObject.Find("Goodie1").transform.position, camera.ActTargetPos);
        Vector3 before = camera.transform.position;

        Play("touch Goodie1", "- 10");

        // Once the goodie is taken, the target moves to the winning area, and after ten steps the
        // camera must be nearer the bird than before.
        Assert.Equal(GameObject.Find("WiningArea").transform.position, camera.ActTargetPos);
        Assert.True(Vector3.Distance(camera.transform.position, Bird.position) < Vector3.Distance(before, Bird.position));
    }

    [Fact]
    public void TouchedGoodieCountsSoundsAndDisappears()
    {
        // Level 2 shows a goodie counter as the last field of its screen line.
        Assert.Contains("| 0/1", Play(ToLevel1.Concat(WinLevel).Append("return").Append("- 1").ToArray()));

        string printed = Play("touch Goodie1", "- 1");

        Assert.Contains("sound: CollectSoundMachine plays collect1", printed);
        Assert.EndsWith("| 1/1\n", printed);
        // Assert.Null takes an object, so the engine's overloaded == is not used here. The holder
        // must be gone from the object list, not merely marked destroyed.
        Assert.Null(GameObject.Find("Goodie1Holder"));
    }

    [Fact]
    public void EnemyTurnsAggressiveThenRedAndRestartsTheLevelOnTouch()
    {
        Play(ToLevel3);
        // Holding space for 80 steps (1.6 s) in level 3 must bring the enemy's aggressive sound
        // and a mostly red colour.
        Assert.Contains("sound: EnemySoundMachine plays enemy1", Play("space 80"));
        Color colour = GameObject.Find("Enemy").GetComponent<Renderer>().material.color;
        Assert.True(colour.r > 0.9f && colour.g < 0.2f, colour.ToString());

        // Touching the enemy reloads the current level, scene 3.
        Assert.Contains("scene 3", Play("hit Enemy", "- 1"));
    }

    [Fact]
    public void EnemyBirdTurnsAggressiveWithinItsRange()
    {
        Play(ToLevel3);
        EnemyBird enemyBird = Script<EnemyBird>("EnemyBird");
        Assert.Equal(EnemyBirdState.IDLE, enemyBird.ActEnemyState);
        // While idle, the enemy bird still flaps: its wing must swing 60 to 90 degrees over 100
        // steps with no key held.
        Assert.InRange(WidestTurn(enemyBird.transform.FindChild("RightWing"), 100), 60, 90);

        // Placing the player 15 below the enemy bird is within its range, so one step must switch
        // it to AGGRO with its sound.
        Bird.position = enemyBird.transform.position - new Vector3(0, 15, 0);

        Assert.Contains("sound: EnemySoundMachine plays aggressive1", Play("- 1"));
        Assert.Equal(EnemyBirdState.AGGRO, enemyBird.ActEnemyState);
    }

    [Fact]
    public void BeyondTheWorldRadiusTheBirdIsPulledBack()
    {
        Play(ToLevel3);
        Play("off");
        // Moved out to x 80, past the world's radius, the bird must get a negative x velocity
        // within ten steps.
        Bird.position = new Vector3(80, 1, 0);

        Play("- 10");

        Assert.True(Bird.GetComponent<Rigidbody>().velocity.x < 0);
    }

    [Fact]
    public void Level1TutorialGivesItsThreeHints()
    {
        Play(ToLevel1);
        // The first hint comes after 105 steps (2.1 s). The second needs the lie on the start
        // pillar, and the third follows flight with space.
        Assert.Contains("USE THE ARROW KEYS OR WASD TO MOVE.", Play("- 105"));
        Assert.Contains("HOLD SPACE TO FLY UP", Play("lie StartPillar", "- 5"));
        Assert.Contains("LAND IN THE AREA", Play("space 50"));
    }

    [Fact]
    public void WinningShowsAMessagePlaysTheWinSoundAndGoesOn()
    {
        // Level 1's tutorial is played through first, so the win below happens with its hints
        // done.
        Play(ToLevel1.Concat(new[] { "- 105", "lie StartPillar", "- 5", "space 50" }).ToArray());

        string printed = Play(WinLevel);

        Assert.Contains("sound: WinSoundMachine plays winning1", printed);
        // The win message is one of three, and any of them matches.
        Assert.Matches("screen: (WELL DONE!|WHAT A LANDING!|YOU MADE IT!) \\|", printed);
        Assert.Contains("scene 2", Play("return"));
    }

    [Fact]
    public void TimerShowsTheLevelsTimeAndStopsOnAWin()
    {
        Play(ToLevel1);
        // Fifty steps at 0.02 s show 1.00.
        Assert.Contains("screen: 1.00", Play("- 50"));

        Play(WinLevel);
        float[] times = Script<Timer>("Timer(Clone)").LevelTime;
        float won = times[0];
        Play("- 10", "return", "- 10");

        // The won time must stay fixed through ten more steps and the level change. Level 2's
        // clock counts only its own ten steps: 10 × 0.02 = 0.2.
        Assert.Equal(won, times[0]);
        Assert.Equal(0.2f, times[1], 3);
    }

    [Fact]
    public void EscapeInALevelGoesBackToTheMenu()
    {
        Play(ToLevel1);

        Assert.Contains("scene 0", Play("escape"));
        // After the menu scene loads again, only one UserHandler may exist, so the handler kept
        // across scenes is not doubled.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "UserHandler");
    }

    [Fact]
    public void ARunsTimesAreSavedAndShownAfterANewStart()
    {
        Play(ToLevel3.Append("touch Goodie1").Append("touch Goodie2").Concat(WinLevel).Append("return").ToArray());
        // Two returns after the level 3 win lead back to the menu and must have written Users.dat.
        Assert.Contains("scene 0", Play("return", "return"));
        Assert.True(File.Exists("Users.dat"));

        Restart();
        // Restart makes a new host, which must read the saved file. Level 1 shows 02.02, and one
        // page left wraps to the total, 06.06, which is three levels of 02.02.
        string board = Play("- 12", "right", "- 12", "return", "- 50", "left", "- 12");

        Assert.Contains("screen: ANN: 02.02 | Level 1", board);
        Assert.Contains("screen: ANN: 06.06 | Total Score", board);
    }

    [Fact]
    public void SoundOffSilencesTheSoundMachines()
    {
        Play();
        // The Manager exists once an empty Play has started the host. With SoundOn false, the
        // squeak of a menu move prints no sound line.
        Script<Manager>("Manager").SoundOn = false;

        Assert.DoesNotContain("sound:", Play("- 12", "right", "- 12"));
    }
}
