/*
 * Fills Engine.Scenes with five builders in index order: the menu, three levels and a closing
 * scene. Builders create objects and add components, setting the names, tags and fields that the
 * game scripts look up; those scripts get Start at the beginning of the next Engine step. The
 * levels differ only in their goodies: level 1 has none, level 2 has one, and level 3 has two plus
 * an enemy and an enemy bird. Each level also starts the bird resting on its start pillar through
 * contacts registered with Engine.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code as the editor's scenes would hold them: just the objects, names,
/// tags and fields that the scripts look up. Art is left out; sounds are silent named clips.
/// 0 is the menu, 1 to 3 the levels, 4 the last scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Clip names with their lengths in seconds. A SoundMachine picks among the clips whose name
    /// starts with its tag, so the tag "squeek" can play squeek1 or squeek2.
    /// </summary>
    static readonly (string name, float length)[] clips =
    {
        ("char1", 0.3f), ("squeek1", 0.3f), ("squeek2", 0.4f), ("collect1", 0.5f), ("enemy1", 0.8f),
        ("aggressive1", 0.6f), ("wind1", 4f), ("winning1", 2f),
    };

    public static void Register()
    {
        // The list is cleared first so that calling Register again doesn't append a second set;
        // each builder's index is the scene number that Engine.Start and level loads use.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(Menu);
        for (int level = 1; level <= 3; level++)
        {
            // A fresh copy for each lambda: scene 1 gets 0 goodies, scene 2 gets one and scene 3
            // gets two.
            int goodies = level - 1;
            Engine.Scenes.Add(() => Level(goodies));
        }
        Engine.Scenes.Add(Last);
    }

    static GameObject Make(string name, float x, float y, float z, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static GameObject MakeCamera(float x, float y, float z)
    {
        GameObject camera = Make("Main Camera", x, y, z, tag: "MainCamera");
        camera.AddComponent<Camera>();
        return camera;
    }

    static void MakeManager(string tag)
    {
        // Level scenes tag the Manager "Manager", which WiningArea looks up by tag; scripts such
        // as SoundMachine find it by name, which works in every scene.
        Manager manager = Make("Manager", 0, 0, 0, tag: tag).AddComponent<Manager>();
        // Every style name that a script asks for must be listed here, since GetStyle takes the
        // first style with that name and fails when there is none.
        manager.ActGUISkin = new GUISkin("Error", "ErrorBack", "Counter", "ScoreBasic", "ScoreLeader", "InputName");
        manager.winMessage.AddRange(new[] { "Well done!", "What a landing!", "You made it!" });
        manager.AllAudioClips.AddRange(clips.Select(c => new AudioClip(c.name, c.length)));
        manager.LevelTimer = Make("Timer", 0, 0, 0);
        manager.LevelTimer.AddComponent<Timer>();
        // Prefab takes the timer and its children out of the scene's objects, so this Timer gets
        // no Start or Update of its own and stays reachable only as LevelTime's holder through
        // LevelTimer.
        Engine.Prefab(manager.LevelTimer);
    }

    static void MakeSoundMachine(string name, string soundFileTag, Transform parent = null)
    {
        GameObject machine = Make(name, 0, 0, 0, parent, "SoundMachine");
        machine.AddComponent<AudioSource>();
        machine.AddComponent<SoundMachine>().SoundFileTag = soundFileTag;
    }

    static void MakeWings(GameObject bird)
    {
        Vector3 at = bird.transform.position;
        // The wings sit half a unit left and right of the bird's position, as its children.
        Make("LeftWing", at.x - 0.5f, at.y, at.z, bird.transform);
        Make("RightWing", at.x + 0.5f, at.y, at.z, bird.transform);
    }

    static void Menu()
    {
        MakeCamera(0, 5, -20).AddComponent<MenuCamera>();
        Menu menu = Make("Menu", 0, 0, 0).AddComponent<Menu>();
        Transform Pillar(string name, float x)
        {
            GameObject pillar = Make(name, x, 0, 0);
            // A Main child five units above each pillar carries that pillar's coloured text mesh,
            // and the show command prints its colour.
            Make("Main", x, 5, 0, pillar.transform).AddComponent<TextMesh>().color = new Color(0.08235294f, 0.95686275f, 0.011764706f);
            return pillar.transform;
        }
        // The pillars stand ten units apart along x, from -15 to 15.
        menu.PillarStart = Pillar("PillarStart", -15);
        menu.PillarHighScore = Pillar("PillarHighScore", -5);
        menu.PillarCredits = Pillar("PillarCredits", 5);
        menu.PillarExit = Pillar("PillarExit", 15);
        Make("UserHandler", 0, 0, 0).AddComponent<UserHandler>();
        MakeManager("Untagged");
        MakeSoundMachine("SqueekSoundMachine", "squeek");
    }

    /// <summary>The bird stands on StartPillar; the goal is GoalPillar with the winning area over it.</summary>
    static void Level(int goodies)
    {
        GameObject camera = MakeCamera(0, 4, -10);
        camera.AddComponent<CameraMovement>();
        // This sound machine is a child of the camera, unlike the others, which are made at the
        // scene root.
        MakeSoundMachine("CollectSoundMachine", "collect", camera.transform);
        Make("GUICollectableModel", 0, 0, 0, Make("GUICollectable", 0, 0, 0).transform).AddComponent<GUICollectable>();
        MakeManager("Manager");

        GameObject bird = Make("Bird", 0, 1, 0, tag: "Player");
        // A mass of 10 scales down ConstantForce and the Force and Impulse pushes in Engine's
        // physics, but not gravity.
        bird.AddComponent<Rigidbody>().mass = 10;
        bird.AddComponent<ConstantForce>();
        bird.AddComponent<ParticleSystem>();
        bird.AddComponent<Bird>();
        MakeWings(bird);
        GameObject feet = Make("Feet", 0, 0.5f, 0, bird.transform);
        // The feet have their own Rigidbody with gravity off, so they don't fall by themselves.
        feet.AddComponent<Rigidbody>().useGravity = false;
        feet.AddComponent<Feet>();

        GameObject start = Make("StartPillar", 0, 0, 0, tag: "Pillar");
        // The goal lies at (20, 0, 20), and the winning area sits 1.5 units above it.
        Make("GoalPillar", 20, 0, 20, tag: "Pillar");
        Make("WiningArea", 20, 1.5f, 20).AddComponent<WiningArea>();
        MakeSoundMachine("CharSoundMachine", "char");
        MakeSoundMachine("SqueekSoundMachine", "squeek");
        MakeSoundMachine("EnemySoundMachine", "enemy");
        MakeSoundMachine("WindSoundMachine", "wind");
        MakeSoundMachine("WinSoundMachine", "winning");

        for (int i = 1; i <= goodies; i++)
        {
            // Goodie 1 stands at (10, 3, 20) and goodie 2 at (-10, 3, 10); each goodie shares its
            // holder's position and is its child.
            GameObject holder = Make("Goodie" + i + "Holder", i == 1 ? 10 : -10, 3, 30 - i * 10);
            Make("Goodie" + i, i == 1 ? 10 : -10, 3, 30 - i * 10, holder.transform, "Collectable").AddComponent<Collectable>().RotSpeed = 2;
        }
        // Only the third level, with two goodies, has the enemy and the enemy bird.
        if (goodies == 2)
        {
            GameObject enemy = Make("Enemy", 0, 20, 0);
            enemy.AddComponent<Rigidbody>().mass = 1.45f;
            enemy.AddComponent<Renderer>();
            enemy.AddComponent<Enemy>();
            GameObject enemyBird = Make("EnemyBird", 0, 40, 0);
            enemyBird.AddComponent<Rigidbody>().useGravity = false;
            enemyBird.AddComponent<ParticleSystem>();
            enemyBird.AddComponent<EnemyBird>();
            MakeWings(enemyBird);
        }

        // Bird and Feet begin with collision contacts on StartPillar, so Engine's physics holds
        // both still until the bird is pushed upward.
        Engine.Touch(bird, start, false);
        Engine.Touch(feet, start, false);
    }

    static void Last()
    {
        // The last scene holds only a camera and a Manager.
        MakeCamera(0, 5, -20);
        MakeManager("Manager");
    }
}
