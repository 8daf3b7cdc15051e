using System.Collections.Generic;
using System.Linq;
using EnergyBarToolkit;
using UnityEngine;
using Xunit;

// The engine stand-in and Stt keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the example host's scenes.</summary>
public class GameTests
{
    /// <summary>
    /// Calling Register again overwrites each asset and level builder by key and sets the language
    /// back to English.
    /// </summary>
    public GameTests()
    {
        Stt.numberMonster_dinosaur = Stt.numberMonster_wolf = 0;
        Stt.gamerun = false;
        Stt.rateHPMonsterLose = Stt.rateHPPlayerLose = Stt.rateSpeedMoveMonter = Stt.rateSpeedMonsterAttack = 1;
        Stt.levelnumber = Stt.levelchild_number = 1;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Scenes.Register();
    }

    static void Load(int level)
    {
        Application.LoadLevel(level);
        Engine.Step();
    }

    static void Steps(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>
    /// Unlike GameObject.Find, this sees inactive objects. SingleOrDefault throws when two objects
    /// share a name, so tests that make clones count them with Count instead.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.SingleOrDefault(o => o.name == name);
    static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();
    static void Send(string name, string method, object value = null) => Find(name).SendMessage(method, value);
    /// <summary>
    /// Single throws unless exactly one AudioSource on SoundManager holds that clip.
    /// </summary>
    static AudioSource Sound(string clip) => Find("SoundManager").GetComponents<AudioSource>().Single(s => s.clip.name == "Sounds/" + clip);
    static float HP(string monster) => Find(monster).GetComponentInChildren<EnergyBar>().valueF;
    static int Count(string name) => Engine.objects.Count(o => o.name == name);
    /// <summary>
    /// A shot counts whether its ball is still flying or has already become an explosion.
    /// </summary>
    static int Shots(string ball) => Count(ball + "(Clone)") + Count("PSExplosionBallBlack(Clone)");
    static void Put(string name, float x, float z) => Find(name).transform.position = new Vector3(x, 0, z);

    /// <summary>
    /// Gives the straight-line distance over 10 steps, which is 0.2 s. The dinosaur's range of 0.85
    /// to 1.01 therefore means about 5 units a second, and the wolf's 2.6 to 3.01 about 15.
    /// </summary>
    static float WalkedIn10Steps(string monster)
    {
        Vector3 start = Find(monster).transform.position;
        Steps(10);
        return (Find(monster).transform.position - start).magnitude;
    }

    [Fact]
    public void FirstStartStoresSoundOnAndKeepsStoredMusic()
    {
        // A stored music value of 0 must survive the first start, while the missing sound key
        // becomes 1.
        PlayerPrefs.SetInt(CSDL.music, 0);
        Load(0);
        Assert.Equal(1, CSDL.getIPlayPref(CSDL.sound));
        Assert.Equal(0, CSDL.getIPlayPref(CSDL.music));
    }

    [Fact]
    public void MenuLoopsMusicAtTheStoredMusicVolume()
    {
        // Turning sound off must not mute the music; music has no stored key, so it is set to 1.
        PlayerPrefs.SetInt(CSDL.sound, 0);
        Load(0);
        Assert.True(Sound("music_nen").isPlaying && Sound("music_nen").loop);
        Assert.Equal(1, Sound("music_nen").volume);
    }

    [Fact]
    public void PlayLoadsLevelOne()
    {
        Load(0);
        Send("NGUIMain", "button_playgame");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find("GeneralScripts"));
        // Loading a level removed every menu object.
        Assert.Null(Find("NGUIMain"));
    }

    [Fact]
    public void LanguagePopupListsKnownLanguagesAndAChoiceSetsTheLanguage()
    {
        Localization.language = "Vietnamese";
        Load(0);
        UIPopupList list = Get<UIPopupList>("Language");
        Assert.Equal(new[] { "English", "Vietnamese" }, list.items);
        // The popup shows the current language as its value.
        Assert.Equal("Vietnamese", list.value);
        list.value = "English";
        Assert.Equal("English", Localization.language);

        Application.LoadLevel(0);
        // This is cleared after the menu is built but before the Step that runs its Start. The
        // list must then keep only English, yet a choice of Vietnamese still sets the language.
        Localization.knownLanguages = null;
        Engine.Step();
        list = Get<UIPopupList>("Language");
        Assert.Equal(new[] { "English" }, list.items);
        list.value = "Vietnamese";
        Assert.Equal("Vietnamese", Localization.language);
    }

    [Fact]
    public void EachSoundPlaysItsOwnClipAtItsStoredVolume()
    {
        // A stored 3 still gives volume 1, because AudioSource clamps volume to the range 0 to 1.
        PlayerPrefs.SetInt(CSDL.sound, 3);
        PlayerPrefs.SetInt(CSDL.music, 0);
        Load(0);
        Assert.Equal(0, Sound("music_nen").volume);
        Dictionary<string, string> clips = new Dictionary<string, string>
        {
            ["play_sbuttonclick"] = "button_click", ["play_s_player_attack"] = "player_attack", ["play_s_player_jump"] = "player_jump",
            ["play_s_player_daming"] = "player_daming", ["play_s_player_insertmana"] = "player_insertmana",
            ["play_splayer_tuyetchieu1"] = "player_skillmaster1", ["play_splayer_tuyetchieu2"] = "player_skillmaster",
            ["play_splayer_losehp"] = "player_losehp", ["play_syoulose"] = "youlose", ["play_soppdie"] = "monster_die",
            ["play_sballcollider"] = "player_ballcollider", ["play_sballoppscollider"] = "ballblack_bum",
        };
        foreach ((string method, string clip) in clips)
        {
            Assert.False(Sound(clip).isPlaying, clip);
            Send("SoundManager", method);
            Assert.True(Sound(clip).isPlaying, clip);
            Assert.Equal(1, Sound(clip).volume);
        }
        // After 10 steps (0.2 s), a second call must not restart the 1 s clip. Play would reset
        // time to 0, so a time above 0.1 shows the clip kept running.
        Steps(10);
        Send("SoundManager", "play_s_player_insertmana");
        Assert.True(Sound("player_insertmana").time > 0.1f);
        CSDL.setIPlayPref(CSDL.music, 1);
        Send("SoundManager", "play_mMusicnen");
        Assert.Equal(1, Sound("music_nen").volume);
        // Stopping the music only mutes it; the source keeps playing at volume 0.
        Send("SoundManager", "stop_mMusicnen");
        Assert.True(Sound("music_nen").isPlaying);
        Assert.Equal(0, Sound("music_nen").volume);
    }

    [Fact]
    public void LevelStartCountsMonstersRunsAndShowsTheCountsFor3Seconds()
    {
        // Stopping time before the load shows that the level's start sets the scale back to 1.
        Time.timeScale = 0;
        Load(1);
        Assert.Equal(2, Stt.numberMonster_dinosaur);
        Assert.Equal(2, Stt.numberMonster_wolf);
        Assert.True(Stt.gamerun);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Sesion 1-1", Get<UILabel>("lblnumber_levelname").text);
        Assert.Equal("2", Get<UILabel>("lblnumber_dinosaur").text);
        Assert.Equal("2", Get<UILabel>("lblnumber_wolf").text);
        GameObject panel = Find("panelInformationMonsterNumber");
        Assert.True(panel.activeSelf);
        // The counts panel leaves about 3 s after the start. After 140 more steps (2.8 s) it is
        // still at y 0, and after 150 (3 s) it is back at 600.
        Steps(140);
        Assert.Equal(0, panel.transform.position.y);
        Steps(10);
        Assert.Equal(600, panel.transform.position.y);
    }

    [Fact]
    public void PauseStopsTheGameOnceAndResumeUndoesIt()
    {
        PlayerPrefs.SetInt(CSDL.sound, 1);
        PlayerPrefs.SetInt(CSDL.music, 0);
        Load(1);
        Vector3 wolf = Find("Wolf1").transform.position;
        Send("NGUIControl", "button_pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<EasyJoystick>("EasyJoystick").enable);
        Assert.True(Sound("button_click").isPlaying);
        Assert.True(Sound("music_nen").isPlaying);
        Assert.Equal(0, Sound("music_nen").volume);
        Assert.False(Get<UIToggle>("btnsound").value);
        Assert.True(Get<UIToggle>("btnmusic").value);
        // At time scale 0 the scaled clock stands still, so the wolf does not move and the panel's
        // timer never comes due. The unscaled clock still runs, so the click sound can finish.
        Steps(200);
        Assert.Equal(wolf, Find("Wolf1").transform.position);
        Assert.Equal(0, Find("panelInformationMonsterNumber").transform.position.y);
        // The first pause's click ended long ago, after 4 s of unscaled time, so a second pause
        // plays no new click.
        Send("NGUIControl", "button_pause");
        Assert.False(Sound("button_click").isPlaying);

        // Resume reads the stored music setting again, so the 1 set here becomes the volume.
        PlayerPrefs.SetInt(CSDL.music, 1);
        Send("NGUIControl", "button_resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<EasyJoystick>("EasyJoystick").enable);
        Assert.True(Sound("button_click").isPlaying);
        Assert.Equal(1, Sound("music_nen").volume);
    }

    [Fact]
    public void TogglesFlipTheStoredSettingAndClickOnlyWhenTurnedOn()
    {
        PlayerPrefs.SetInt(CSDL.sound, 0);
        PlayerPrefs.SetInt(CSDL.music, 1);
        Load(1);
        // A toggle's value is true while its setting is off. Music going from 1 to 0 leaves
        // btnmusic true, and sound going from 0 to 1 leaves btnsound false.
        Send("NGUIControl", "toggle_musicchange");
        Assert.Equal(0, CSDL.getIPlayPref(CSDL.music));
        Assert.False(Sound("button_click").isPlaying);
        Assert.True(Get<UIToggle>("btnmusic").value);
        Send("NGUIControl", "toggle_soundchange");
        Assert.Equal(1, CSDL.getIPlayPref(CSDL.sound));
        Assert.True(Sound("button_click").isPlaying);
        Assert.False(Get<UIToggle>("btnsound").value);
    }

    [Fact]
    public void RestartFromThePauseMenuReloadsTheLevelRunning()
    {
        Load(1);
        // The monster is damaged first, so full HP after the reload shows the monsters were built
        // anew.
        Send("Dinosaur1", "monsterLoseHP", 1f);
        Send("NGUIControl", "button_pause");
        Send("NGUIControl", "button_restart");
        // This step runs Start for the reloaded level's scripts.
        Engine.Step();
        Assert.Equal(1, HP("Dinosaur1"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Sesion 1-1", Get<UILabel>("lblnumber_levelname").text);
    }

    [Fact]
    public void NextLevelRaisesTheLevelNumberAndMonsterHP()
    {
        Load(1);
        Send("NGUIControl", "button_nextlevel");
        Engine.Step();
        // Stt.levelnumber is static, so it outlives the reload while the scene does not, and the
        // new label reads it.
        Assert.Equal(2, Stt.levelnumber);
        Assert.Equal("Sesion 2-1", Get<UILabel>("lblnumber_levelname").text);
        Send("Dinosaur1", "monsterLoseHP", 1f);
        Assert.Equal(0.75f, HP("Dinosaur1"));
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load(1);
        Send("NGUIControl", "button_exit");
        Assert.True(quit);
    }

    [Fact]
    public void DinosaurRoamsAndShootsThePlayerOnlyInRange()
    {
        Load(1);
        Assert.InRange(WalkedIn10Steps("Dinosaur1"), 0.85f, 1.01f);
        Assert.True(Get<Animation>("Dinosaur1").IsPlaying("run"));

        Transform dinosaur = Find("Dinosaur1").transform;
        // With the player 15 units east the dinosaur is in range, so it stops, turns to face +x
        // and leaves its run animation.
        Put("Player", dinosaur.position.x + 15, dinosaur.position.z);
        Engine.Step();
        Vector3 start = dinosaur.position;
        Assert.True(dinosaur.forward.x > 0.99f);
        Assert.False(Get<Animation>("Dinosaur1").IsPlaying("run"));
        // The first shot comes about 2 s after the dinosaur stops, and the next one about 3 s
        // later. Its position stays the same throughout.
        Steps(95);
        Assert.Equal(0, Shots("BallBlack"));
        Steps(10);
        Assert.Equal(1, Shots("BallBlack"));
        Steps(140);
        Assert.Equal(1, Shots("BallBlack"));
        Steps(10);
        Assert.Equal(2, Shots("BallBlack"));
        Assert.Equal(start, dinosaur.position);

        // With the player 2000 units away, no further shot comes in 300 steps (6 s).
        Steps(100);
        Put("Player", 2000, 2000);
        Steps(300);
        Assert.Equal(2, Shots("BallBlack"));
    }

    [Fact]
    public void FireBallsCostADinosaurHPUntilItDies()
    {
        Load(1);
        Vector3 at = Find("Dinosaur1").transform.position;
        Put("Player", at.x + 15, at.z);
        // A fireball flies 30 units a second, so 30 steps (0.6 s) carry it the 15 units. One
        // fireball halves a dinosaur's bar.
        Scenes.Fire(Find("Dinosaur1"));
        Steps(30);
        Assert.Equal(0.5f, HP("Dinosaur1"));
        Scenes.Fire(Find("Dinosaur1"));
        Steps(30);
        // The second hit kills the dinosaur: the object is gone, one dinosaur is still counted,
        // the game runs on and one explosion appears.
        Assert.Null(Find("Dinosaur1"));
        Assert.Equal(1, Stt.numberMonster_dinosaur);
        Assert.True(Stt.gamerun);
        Assert.Equal(1, Count("PSExplosionMonster(Clone)"));
        Assert.True(Sound("monster_die").isPlaying);

        Send("Dinosaur2", "monsterLoseHP", 1f);
        at = Find("Dinosaur2").transform.position;
        Put("Player", at.x + 15, at.z);
        // Both balls start at the same spot and hit in the same step. The counter still falls from
        // 1 to 0 and only one more explosion appears, so the monster dies once.
        Scenes.Fire(Find("Dinosaur2"));
        Scenes.Fire(Find("Dinosaur2"));
        Steps(30);
        Assert.Equal(0, Stt.numberMonster_dinosaur);
        Assert.Equal(2, Count("PSExplosionMonster(Clone)"));
    }

    [Fact]
    public void WolfIsFasterHasMoreHPAndShootsBallWhite()
    {
        Load(1);
        Assert.InRange(WalkedIn10Steps("Wolf1"), 2.6f, 3.01f);
        Transform wolf = Find("Wolf1").transform;

        Put("Player", wolf.position.x - 15, wolf.position.z);
        Scenes.Fire(wolf.gameObject);
        Steps(30);
        // One fireball takes only a quarter of a wolf's bar.
        Assert.Equal(0.75f, HP("Wolf1"));
        Steps(80);
        // The first white ball appears within 110 steps (2.2 s) of the player coming into range.
        Assert.Equal(1, Shots("BallWhite"));
        Send("Wolf1", "monsterLoseHP", 3f);
        // The second call lands before the deferred Destroy removes the wolf, yet the counter
        // falls by one only.
        Send("Wolf1", "monsterLoseHP", 3f);
        Assert.Equal(1, Stt.numberMonster_wolf);
    }

    [Fact]
    public void SetPosMapPicksTheQuarterAMonsterRoams()
    {
        // With no Step yet, setPosMap reaches the monsters before their Start runs. The bomb is
        // removed and the player moved far away so that the monsters only roam. Quarters 0 and 5
        // leave the earlier choices of 3 and 4 in place.
        Application.LoadLevel(1);
        Object.Destroy(Find("Boxbomb"));
        Put("Player", 400, -1000);
        Send("Dinosaur1", "setPosMap", 3);
        Send("Wolf1", "setPosMap", 4);
        Send("Dinosaur1", "setPosMap", 0);
        Send("Wolf1", "setPosMap", 5);
        // 8000 steps are 160 s of roaming.
        Steps(8000);
        Vector3 dinosaur = Find("Dinosaur1").transform.position, wolf = Find("Wolf1").transform.position;
        Assert.True(dinosaur.x > 400 && dinosaur.z > 240, dinosaur.ToString());
        Assert.True(wolf.x < 400 && wolf.z > 240, wolf.ToString());
    }

    [Fact]
    public void MonsterBallFliesAtThePlayerPastTerrainAndExplodesOrExpires()
    {
        Load(1);
        // A terrain collider lies between the ball at x 380 and the player at x 400. The ball must
        // pass it and explode beside the player, past x 397.
        Put("Terrain", 390, 240);
        Find("Terrain").AddComponent<Collider>().radius = 1;
        Object.Instantiate(Resources.Load("Prefabs/BallBlack"), new Vector3(380, 0, 240), Quaternion.identity);
        Steps(100);
        Assert.Equal(0, Count("BallBlack(Clone)"));
        Assert.True(Find("PSExplosionBallBlack(Clone)").transform.position.x > 397);
        Assert.True(Sound("ballblack_bum").isPlaying);

        // With the player lifted out of reach, the ball lives past 240 steps (4.8 s) and is gone
        // by 260 (5.2 s), leaving one explosion.
        Find("Player").transform.position = new Vector3(400, 1000, 240);
        Object.Instantiate(Resources.Load("Prefabs/BallBlack"), new Vector3(380, 0, 240), Quaternion.identity);
        Steps(240);
        Assert.Equal(1, Count("BallBlack(Clone)"));
        Steps(20);
        Assert.Equal(0, Count("BallBlack(Clone)"));
        Assert.Equal(1, Count("PSExplosionBallBlack(Clone)"));
    }

    [Fact]
    public void FireBallBurnsAtTheContactPointAndIsRemoved()
    {
        Load(1);
        Put("Player", 430, 255);
        Scenes.Fire(Find("Box2"));
        Steps(30);
        Assert.Equal(0, Count("BallFire"));
        // The contact point lies on the line between the two centres, at the ball's share of the
        // summed radii. Here 0.5 / (0.5 + 0.5) puts it midway, 0.5 from Box2's centre.
        Assert.True((Find("PSBallFire(Clone)").transform.position - Find("Box2").transform.position).magnitude <= 0.5f);
        Assert.True(Sound("player_ballcollider").isPlaying);
    }

    [Fact]
    public void BoxBombSkipsTerrainThenPushesAndHurtsAllNearAndIsRemoved()
    {
        Load(1);
        // Terrain overlapping the bomb must not set it off.
        Put("Terrain", 431, 240);
        Find("Terrain").AddComponent<Collider>();
        Engine.Step();
        Assert.NotNull(Find("Boxbomb"));

        // The player at x 429 is 1 unit from the bomb, within their summed radii of 2, so the two
        // collide. The dinosaur is 9 units north: outside the collision but inside the blast.
        Put("Dinosaur1", 430, 249);
        Put("Player", 429, 240);
        Engine.Step();
        Assert.Null(Find("Boxbomb"));
        Assert.Equal(1, Count("PSExplosionBoxBomb(Clone)"));
        // Each body is pushed away from the bomb: Box1 east, Box2 north, the player west and the
        // dinosaur north. Box1 also gains spin.
        Assert.True(Get<Rigidbody>("Box1").velocity.x > 0 && Get<Rigidbody>("Box1").angularVelocity.x > 0);
        Assert.True(Get<Rigidbody>("Box2").velocity.z > 0);
        Assert.True(Get<Rigidbody>("Player").velocity.x < 0);
        Assert.True(Get<Rigidbody>("Dinosaur1").velocity.z > 0);
        Assert.Equal(0.5f, HP("Dinosaur1"));
        Assert.True(Sound("player_losehp").isPlaying);
        // The blast cost the player 20 of 100 HP. A rate of 7.9 costs 79 and leaves 1; a rate of
        // 0.2 then costs 2, takes HP to -1 and ends the game.
        Send("Player", "TruHP", 7.9f);
        Assert.True(Stt.gamerun);
        Send("Player", "TruHP", 0.2f);
        Assert.False(Stt.gamerun);
    }

    [Fact]
    public void PlayerLosesHPAndAtZeroTheGameIsLost()
    {
        Load(1);
        // Each hit of 5 costs 50, so the second reaches exactly 0, which is already a loss.
        Send("Player", "TruHP", 5f);
        Assert.True(Sound("player_losehp").isPlaying);
        Assert.True(Stt.gamerun);
        Assert.False(Find("panel_gameover").activeSelf);
        Send("Player", "TruHP", 5f);
        Assert.False(Stt.gamerun);
        Assert.True(Sound("youlose").isPlaying);
        Assert.True(Find("panel_gameover").activeSelf);
        Assert.Equal(0, Find("panel_gameover").transform.position.y);
        Assert.False(Get<EasyJoystick>("EasyJoystick").enable);
    }

    [Fact]
    public void LastMonsterDyingWinsTheGame()
    {
        Load(1);
        // A hit of 10 kills each monster, but the win waits until both counters reach 0.
        foreach (string monster in new[] { "Dinosaur1", "Wolf1", "Dinosaur2" }) Send(monster, "monsterLoseHP", 10f);
        Assert.True(Stt.gamerun);
        Assert.False(Find("panel_wingame").activeSelf);
        Send("Wolf2", "monsterLoseHP", 10f);
        Assert.False(Stt.gamerun);
        Assert.True(Find("panel_wingame").activeSelf);
        Assert.Equal(0, Find("panel_wingame").transform.position.y);
        Assert.False(Get<EasyJoystick>("EasyJoystick").enable);
    }
}
