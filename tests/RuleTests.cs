/*
 * Checks the smaller rules and branches behind the jobs, grouped by menu, flight, camera and
 * goodies, enemies, tutorial and winning, sound machines and users. Tests drive the host with
 * commands and read printed lines or the fields of named scripts. Several tests call script
 * methods or set fields directly between Play calls, so the following steps run on the changed
 * state. As in JobTests, each step is 0.02 s, so a step count times 0.02 gives the seconds a timer
 * or wait sees.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, grouped by the part of the game.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Opens the high-score board: one move right from Start, then return.
    /// </summary>
    static readonly string[] ToHighScores = { "- 12", "right", "- 12", "return", "- 50" };

    // Menu

    [Fact]
    public void MenuChoiceWrapsFromStartToExit()
    {
        Play("- 12", "left", "- 12");

        // Left from Start, the first choice, wraps to Exit, whose pillar must rise above 8.
        Assert.True(GameObject.Find("PillarExit").transform.position.y > 8);
    }

    [Fact]
    public void StartWithNoNameDoesNotStart()
    {
        // Return with an empty name only shows the empty input, and a second return still loads no
        // level.
        string printed = Play("return", "- 1", "return", "- 2");

        Assert.Contains("screen: []", printed);
        Assert.DoesNotContain("scene 1", printed);
    }

    [Fact]
    public void TimeReformaterWritesMinutesOnlyAboveSixtySeconds()
    {
        Play();
        Menu menu = Script<Menu>("Menu");

        // 75.456 s is 1 minute 15.456 s, rounded to 1:15.46. Exactly 60 stays in seconds as 60.00,
        // and seconds under ten get a leading zero, 09.50.
        Assert.Equal("1:15.46", menu.TimeReformater(75.456f));
        Assert.Equal("60.00", menu.TimeReformater(60f));
        Assert.Equal("09.50", menu.TimeReformater(9.5f));
    }

    [Fact]
    public void ScoreBoardPagesWrapAndSayWhatIsMissing()
    {
        // With no Users.dat, the board says that no scores exist.
        Assert.EndsWith("screen: No user scores found.\n", Play(ToHighScores));

        User ann = new User("Ann", 3) { UserScore = new[] { 12f, 2000, 2000 } };
        // Ann's 2000 for levels 2 and 3 counts as no time. The file is written before a restart so
        // that the new host reads it.
        BinaryFileHelper.WriteToFile("Users.dat", new List<User> { ann });
        Restart();
        Play(ToHighScores);

        // Right goes to level 2, which has no score. Up goes back a page, and up from level 1
        // wraps to the total page, which shows no totals here.
        Assert.EndsWith("screen: No scores for Level 2 available\n", Play("right", "- 12"));
        Assert.EndsWith("screen: ANN: 12.00 | Level 1\n", Play("up", "- 12"));
        Assert.EndsWith("screen: No Total Scores available\n", Play("up", "- 12"));
        Play("return");
        // Return leaves the board for the menu camera's base state.
        Assert.Equal(CamState.BASE, Script<MenuCamera>("Main Camera").ActCamState);
    }

    // Flight

    [Fact]
    public void BirdIsLockedInLevel1UntilTheTutorialFreesIt()
    {
        Play(ToLevel1.Append("space 20").ToArray());
        // In level 1, before the hints, twenty steps of space must leave the bird at height 1 to
        // three decimals.
        Assert.Equal(1, Bird.position.y, 3);

        Play("- 105", "lie StartPillar", "- 5", "space 20");
        // After the hint sequence, the same space must lift it above 1.2.
        Assert.True(Bird.position.y > 1.2f);
    }

    [Fact]
    public void ArrowsMoveTheBirdAlongTheCamerasRightAxis()
    {
        Play(ToLevel3);
        Play("space 10");
        Rigidbody body = Bird.GetComponent<Rigidbody>();

        // Space is held together with each key. The right arrow must add over 0.2 along the
        // camera's right, and A over 0.2 the other way.
        Assert.True(AlongCameraRight(body, "right+space") > 0.2f);
        Assert.True(AlongCameraRight(body, "a+space") < -0.2f);
    }

    /// <summary>
    /// Projects the velocity gained over five steps onto the camera's right axis in the ground
    /// plane, leaving out y so lift from space does not count. For example, a change of (1, 3, 0)
    /// with right (0.6, 0, 0.8) gives 0.6.
    /// </summary>
    float AlongCameraRight(Rigidbody body, string keys)
    {
        Vector3 before = body.velocity;
        Play(keys + " 5");
        Vector3 change = body.velocity - before, right = Camera.main.transform.right;
        return change.x * right.x + change.z * right.z;
    }

    [Fact]
    public void CollisionSqueaksAndThrowsFeathersForTenSteps()
    {
        Play(ToLevel3);
        Play("- 30");

        // Two steps after hitting the pillar, the squeak plays and the feathers emit. Ten more
        // steps must turn emission off again.
        Assert.Contains("sound: SqueekSoundMachine plays squeek", Play("hit GoalPillar", "- 2"));
        ParticleSystem feathers = Bird.GetComponent<ParticleSystem>();
        Assert.True(feathers.enableEmission);
        Play("- 10");
        Assert.False(feathers.enableEmission);
    }

    [Fact]
    public void FallingBelowTheWorldRestartsTheLevelAndItsTime()
    {
        Play(ToLevel3);

        // 250 steps (5 s) must be enough to fall below the world and reload scene 3.
        Assert.Contains("scene 3", Play("off", "- 250"));
        Play("- 10");
        // Ten steps into the reloaded level its time must be under 1 s. This shows the timer
        // restarted instead of keeping the 5 s spent falling.
        Assert.True(Script<Timer>("Timer(Clone)").LevelTime[2] < 1);
    }

    // Camera and goodies

    [Fact]
    public void CameraAimsAtTheNearestGoodieFirst()
    {
        Play(ToLevel3);
        Play("- 1");

        // Level 3 has two goodies, and the camera's first target must be Goodie2.
        Assert.Equal(GameObject.Find("Goodie2").transform.position, Script<CameraMovement>("Main Camera").ActTargetPos);
    }

    [Fact]
    public void LevelWithoutGoodiesShowsNoCounter()
    {
        Play(ToLevel1);

        // Level 1 has no goodies, so no slash appears in its screen lines.
        Assert.DoesNotContain("/", Play("- 5"));
    }

    // Enemies

    [Fact]
    public void EnemyFollowsAfterAWhileAggressive()
    {
        Play(ToLevel3);
        Transform enemy = GameObject.Find("Enemy").transform;
        // 12 below the enemy puts the bird in reach. The enemy must hold at height 20 for 90 steps
        // (1.8 s) and be below 19.5 twenty steps later.
        Bird.position = enemy.position - new Vector3(0, 12, 0);

        Play("- 90");
        Assert.Equal(20, enemy.position.y, 1);
        Play("- 20");
        Assert.True(enemy.position.y < 19.5f);
    }

    [Fact]
    public void EnemyBirdFollowsChargesAndGoesHome()
    {
        Play(ToLevel3);
        EnemyBird enemyBird = Script<EnemyBird>("EnemyBird");
        // Five below puts the bird close enough for FOLLOW after one step. 101 steps later, about
        // 2 s, the enemy bird must be charging with its sound.
        Bird.position = enemyBird.transform.position - new Vector3(0, 5, 0);
        Play("- 1");
        Assert.Equal(EnemyBirdState.FOLLOW, enemyBird.ActEnemyState);

        Assert.Contains("sound: EnemySoundMachine plays enemy1", Play("- 101"));
        Assert.Equal(EnemyBirdState.CHARGE, enemyBird.ActEnemyState);

        Bird.position = new Vector3(0, 1, 0);
        // Far apart, the enemy bird must set goHome, and within 100 steps (2 s) it must have
        // cleared it again.
        enemyBird.transform.position = new Vector3(30, 40, 0);
        Play("- 1");
        Assert.True(enemyBird.goHome);
        Play("- 100");
        Assert.False(enemyBird.goHome);
    }

    // Tutorial and winning

    [Fact]
    public void Level2TutorialAsksForTheGoodieThenToGoOn()
    {
        Play(ToLevel1.Concat(WinLevel).Append("return").ToArray());

        // The goodie request comes after 105 steps, and taking the goodie brings the go-on hint
        // within two steps.
        Assert.Contains("TRY TO CATCH THE GOODIE.", Play("- 105"));
        Assert.Contains("MARVELOUS, WELL YOU ALREADY KNOW WHAT'S NEXT.", Play("touch Goodie1", "- 2"));
    }

    [Fact]
    public void UnmetWinSaysWhatIsMissing()
    {
        Play(ToLevel1.Concat(WinLevel).Append("return").ToArray());
        Play("- 105", "touch WiningArea");
        Manager manager = Script<Manager>("Manager");

        // Goodies and pose are checked separately. Lying with the goodie missing names both lacks,
        // standing names only the goodie, and lying after taking it names only the pose; none of
        // these wins.
        Assert.Contains("YOU NEED TO COLLECT ALL GOODIES, STAND STILL AND UPRIGHT.", Play("lie GoalPillar", "- 2"));
        Assert.Matches("YOU NEED TO COLLECT ALL GOODIES. \\| [0-9.]+ \\| 0/1\n$", Play("stand GoalPillar", "- 105"));
        Assert.False(manager.Won);
        Assert.Matches("YOU NEED TO STAND STILL AND UPRIGHT. \\| [0-9.]+ \\| 1/1\n$", Play("touch Goodie1", "lie GoalPillar", "- 105"));
        Assert.False(manager.Won);
        // Leaving the area with off must clear IsInWinningArea.
        Play("off", "- 1");
        Assert.False(manager.IsInWinningArea);
    }

    // Sound machines

    [Fact]
    public void SoundMachineWaitsAfterItsClipAndStopsWhenToldSo()
    {
        Play();
        SoundMachine squeek = Script<SoundMachine>("SqueekSoundMachine");
        // A one-second wait follows each clip. After a play, a new Happening must not play within
        // 60 steps (1.2 s), but must within 15 more.
        squeek.WaitBetweenClips = 1;
        squeek.Happening = true;
        Assert.Contains("plays", Play("- 1"));

        squeek.Happening = true;
        Assert.DoesNotContain("plays", Play("- 60"));
        Assert.Contains("plays", Play("- 15"));

        // Setting Playing false must stop the AudioSource within one step.
        squeek.Playing = false;
        Play("- 1");
        Assert.False(squeek.GetComponent<AudioSource>().isPlaying);
    }

    // Users

    [Fact]
    public void UserKeepsTheBetterTimeOfEachLevelAndTheBetterTotal()
    {
        Play("return", "type Ann");
        UserHandler handler = Script<UserHandler>("UserHandler");

        // Each level keeps the lower time across runs, giving 4, 6 and 7. The total is compared
        // per run instead: 5+6+7 = 18 beats 4+9+7 = 20, so 18 stays rather than the 17 summed from
        // the best levels.
        handler.UpdateUserScore(new[] { 5f, 6, 7 });
        handler.UpdateUserScore(new[] { 4f, 9, 7 });

        User ann = Assert.Single(handler.Users);
        Assert.Equal(new[] { 4f, 6, 7 }, ann.UserScore);
        Assert.Equal(18, ann.TotalScore);
    }
}
