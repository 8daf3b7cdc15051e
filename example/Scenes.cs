// The host's part of the game's two scenes, which are engine files in the game and are not written:
// each level is built from code out of the game's own classes on the engine stand-in, and every
// asset the scripts load is a blank placeholder.
using EnergyBarToolkit;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each name becomes a clip under "Sounds/". The clip's name is that full path, which is what
    /// the tests match on.
    /// </summary>
    static readonly string[] sounds = { "button_click", "player_attack", "player_jump", "player_daming", "player_insertmana",
        "player_skillmaster1", "player_skillmaster", "player_losehp", "youlose", "monster_die", "player_ballcollider", "ballblack_bum", "music_nen" };
    static readonly string[] effects = { "PSExplosionBallBlack", "PSBallFire", "PSExplosionBoxBomb", "PSExplosionMonster" };

    public static void Register()
    {
        foreach (string sound in sounds) Resources.Add("Sounds/" + sound, new AudioClip { name = "Sounds/" + sound });
        // Registering a GameObject with Resources takes it out of the scene, so the effects and
        // balls exist only as prefabs to clone.
        foreach (string effect in effects) Resources.Add("ParticleSystems/" + effect, new GameObject(effect));
        foreach (string ball in new[] { "BallBlack", "BallWhite" })
            Resources.Add("Prefabs/" + ball, Body(ball, "Untagged", new Vector3(), 0.5f).AddComponent<BallBlack>().gameObject);
        Localization.language = "English";
        // Application.LoadLevel empties the scene and then runs the builder at that index, so each
        // builder must create every object its level needs.
        Application.levels[0] = Menu;
        Application.levels[1] = Level;
    }

    static void Menu()
    {
        Add<SoundManager>("SoundManager");
        Add<NGUIMain>("NGUIMain");
        // As a loaded dictionary would.
        Localization.knownLanguages = new[] { "English", "Vietnamese" };
        // The list starts with English only; the tests show it stays that way when knownLanguages
        // is null.
        UIPopupList list = Add<UIPopupList>("Language");
        list.items.Add("English");
        list.gameObject.AddComponent<LanguageSelection>();
    }

    static void Level()
    {
        Add<SoundManager>("SoundManager");
        Add<GeneralScripts>("GeneralScripts");
        // NGUIControl's fields are wired by hand to objects created as its children, so they move
        // with it and share its root.
        NGUIControl hud = Add<NGUIControl>("NGUIControl");
        Transform ui = hud.transform;
        hud.lblnumber_dinosaur = Add<UILabel>("lblnumber_dinosaur", ui);
        hud.lblnumber_wolf = Add<UILabel>("lblnumber_wolf", ui);
        hud.lblnumber_levelname = Add<UILabel>("lblnumber_levelname", ui);
        hud.btnmusic = Add<UIToggle>("btnmusic", ui);
        hud.btnsound = Add<UIToggle>("btnsound", ui);
        hud.easyJoyStick = Add<EasyJoystick>("EasyJoystick", ui);
        hud.panelInformationMonsterNumber = Panel("panelInformationMonsterNumber", ui);
        hud.panel_gameover = Panel("panel_gameover", ui);
        hud.panel_wingame = Panel("panel_wingame", ui);

        // The player stands at (400, 0, 240) with radius 1 and drag 2. The monsters below sit 300
        // units from it in x and 140 in z.
        GameObject player = Body("Player", "Player", new Vector3(400, 0, 240), 1, 2);
        player.AddComponent<MyPlayerControl>();
        Collider attack = Add<Collider>("PlayerAttack", player.transform);
        attack.tag = "colliderplayer";
        attack.radius = 1.5f;

        // The last argument is the quarter sent to setPosMap. Quarter 3 lies at larger x and z
        // than the player's start, and quarter 4 at smaller x and larger z.
        Monster<MonsterDinosaur>("Dinosaur1", "monster_gozila", 100, 100, 1);
        Monster<MonsterWolf>("Wolf1", "monster_wolf", 700, 100, 2);
        Monster<MonsterDinosaur>("Dinosaur2", "monster_gozila", 700, 380, 3);
        Monster<MonsterWolf>("Wolf2", "monster_wolf", 100, 380, 4);

        // The bomb sits 30 units east of the player. Box1 lies 6 units east of the bomb and Box2 5
        // units north of it, both tagged boxtemp.
        Body("Boxbomb", "Untagged", new Vector3(430, 0, 240), 1).AddComponent<Boxbomb>();
        Body("Box1", "boxtemp", new Vector3(436, 0, 240), 0.5f, 2);
        Body("Box2", "boxtemp", new Vector3(430, 0, 245), 0.5f, 2);
        // The terrain gets no collider here; tests add one when they need it.
        new GameObject("Terrain") { tag = "terrain" };
    }

    /// <summary>A fire ball thrown from the player toward the target.</summary>
    public static GameObject Fire(GameObject target)
    {
        // Needs an active object tagged Player; the ball starts at its centre.
        Vector3 from = GameObject.FindGameObjectWithTag("Player").transform.position;
        GameObject ball = Body("BallFire", "ballfire", from, 0.5f);
        ball.AddComponent<BallObject>();
        // The ball has no drag, so it keeps 30 units a second: a target 15 units away is reached
        // in 0.5 s, or 25 steps. A target at the same spot gives a zero normalized vector, and the
        // ball stays still.
        ball.GetComponent<Rigidbody>().velocity = (target.transform.position - from).normalized * 30;
        return ball;
    }

    static void Monster<T>(string name, string tag, float x, float z, int quarter) where T : MonoBehaviour, new()
    {
        GameObject monster = Body(name, tag, new Vector3(x, 0, z), 2, 2);
        monster.AddComponent<Animation>();
        Add<EnergyBar>(name + "HP", monster.transform).gameObject.AddComponent<EnergyBarRenderer>();
        monster.AddComponent<T>();
        // Sent after T is attached, so that T is there to receive it.
        monster.SendMessage("setPosMap", quarter);
    }

    /// <summary>An inactive panel that slides in from above the screen.</summary>
    static GameObject Panel(string name, Transform parent)
    {
        TweenPosition tween = Add<TweenPosition>(name, parent);
        // The start position and from are both 600 above the origin, while to keeps its default
        // (0, 0, 0). PlayForward therefore drops the panel to y 0, and PlayReverse lifts it back.
        tween.from = tween.transform.position = new Vector3(0, 600, 0);
        tween.gameObject.SetActive(false);
        return tween.gameObject;
    }

    static GameObject Body(string name, string tag, Vector3 position, float radius, float drag = 0)
    {
        GameObject body = new GameObject(name) { tag = tag };
        body.transform.position = position;
        body.AddComponent<Rigidbody>().drag = drag;
        body.AddComponent<Collider>().radius = radius;
        return body;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        // Moving a transform moves its children by the same offset, so placing the new object on
        // its parent first keeps it there afterwards.
        if (parent != null) go.transform.position = parent.position;
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }
}
