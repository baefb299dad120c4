/*
 * Plays levels of the GamePlay scene end to end by driving Host with simulated frames and waits,
 * the Horizontal axis, direct trigger contacts and button calls on PlayerController. It then
 * checks manager state, saved PlayerPrefs, active UI objects, scheduled notifications and
 * Host.log. Every test starts with Fight, which reaches the level through title, menu, map select
 * and map info, then caches the game, controller and hero singletons that the helpers read.
 * StartWave, Kill and ClearWave build on each other: walk until a wave starts, wait for its
 * spawns, then strike each enemy until its health runs out. Missions and Marks read the end panel,
 * so they work only once PanelEndGame is active.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Playing a level of the GamePlay scene, reached as the program does: title, main menu, map
/// select, the map info's Fight.
/// </summary>
public class GamePlayTests : GameTest
{
    /// <summary>
    /// Set by Fight from the singletons; they stay null until Fight runs, so every helper below
    /// must come after it.
    /// </summary>
    GamePlayManager game;
    PlayerController control;
    PlayerManager hero;

    /// <summary>Title (first launch, the fixed nickname), main menu, map select, Fight.</summary>
    void Fight(int index)
    {
        Launch().GoName();
        Host.Frame();
        // State 1 opens the chosen map on a fresh profile; the tests read the same 1 back for a
        // map that is open but not won (map 1 after a win, map 0 after a loss).
        GamePlayManager.listMaps.listMaps[index].state = 1;
        SelectMapPanel.instance.EnableSelectMap(true);
        Host.Find<SelectMapManager>().SelectMap(index);
        Host.Find<InforMapManager>().Fight();
        Host.Frame();
        Host.Wait(0.5f);
        // Read after the half-second wait. LevelPlayedToWin shows GamePlayManager.instance changes
        // with each level entered, so these fields belong to the level that Fight opened.
        game = GamePlayManager.instance;
        control = PlayerController.instance;
        hero = PlayerManager.instance;
    }

    /// <summary>Walks right until the next wave starts.</summary>
    void StartWave()
    {
        // The axis is held right every frame until isStartWave turns true, then released so the
        // hero stands still. If the flag never turns true, the loop never ends.
        Host.SetAxis("Horizontal", 1);
        while (!game.isStartWave)
            Host.Frame();
        Host.SetAxis("Horizontal", 0);
    }

    /// <summary>Attack after attack on the enemy until it dies, then its death animation ends.</summary>
    void Kill(GameObject enemy)
    {
        // Each swing is delivered by triggering the PlayerAttack child's collider against the
        // enemy's collider directly, not through physics.
        Collider hitbox = control.GetComponentInChildren<PlayerAttack>().GetComponent<Collider>();
        while (enemy.GetComponent<EnemySkeletonManager>().health > 0)
        {
            control.ButtonAttack();
            Host.Trigger(hitbox, enemy.GetComponent<Collider>());
            // Returning to idle after each swing lets the next ButtonAttack start a new attack, as
            // the combo test relies on.
            control.OutAnimToIdle();
        }
        // Ends the death animation at once instead of waiting out its length.
        enemy.GetComponent<EnemySkeletonController>().EndDeath();
    }

    /// <summary>Starts the wave, waits for every spawn and kills them, with a pause between kills.</summary>
    void ClearWave(float pause = 0)
    {
        StartWave();
        // Four seconds is enough for the whole wave to spawn; ToList takes a copy, so the loop
        // still works when listCurEnemies changes as enemies die.
        Host.Wait(4);
        foreach (GameObject enemy in game.listCurEnemies.ToList())
        {
            Kill(enemy);
            Host.Wait(pause);
        }
    }

    /// <summary>
    /// Touches every coin object against the hero and returns how many there were, so the total
    /// counts coins picked up, not their value.
    /// </summary>
    int PickUpCoins()
    {
        int count = 0;
        foreach (CoinManager coin in Host.FindAll<CoinManager>().ToList())
        {
            Host.Trigger(coin.GetComponent<Collider>(), hero.GetComponent<Collider>());
            count++;
        }
        return count;
    }

    static void Send(object target, string message, params object[] args)
    {
        // Reaches non-public methods by name. An unknown name makes GetMethod return null and the
        // Invoke throw, and an overloaded name throws on the lookup.
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    static bool Active(string name) => Host.FindActive(name) != null;

    /// <summary>
    /// Takes the first three Text components under the end panel, top row first, which are the
    /// three mission rows.
    /// </summary>
    static string[] Missions() => Host.FindActive("PanelEndGame").GetComponentsInChildren<Text>().Take(3).Select(t => t.text).ToArray();

    static string[] Marks() => Host.FindActive("PanelEndGame").GetComponentsInChildren<Image>().Take(3).Select(i => i.sprite.name).ToArray();

    [Fact]
    public void LevelPlayedToWin()
    {
        Fight(0);
        // Entering a level costs 10 stamina: 90 after this Fight, 80 after the second entry
        // further down.
        Assert.Equal(90, PlayerProfile.GetStamina());
        int coinsBefore = PlayerProfile.GetCoin();
        Assert.True(Active("Background") && Active("Ground"));
        Assert.Equal(4, game.totalEnemyWave);

        ClearWave();
        int coins = PickUpCoins();
        // The first drop check ever on map 0 gives an item; the souls fly to the hero and go.
        Item drop = Host.FindAll<Item>().Single();
        Host.Trigger(drop.GetComponent<Collider>(), hero.GetComponent<Collider>());
        ItemsManager items = ItemsManager.instance;
        // Five items across the four lists, one more than four, shows that the picked-up drop was
        // added.
        Assert.Equal(4 + 1, items.listSwords.listSwords.Count + items.listArmors.listArmors.Count + items.listRings.listRings.Count + items.listPendants.listPendants.Count);
        Host.Wait(1);
        Assert.Empty(Host.FindAll<SoulManager>());
        Assert.Equal(GameState.Playing, game.gameState);
        Assert.Equal(CameState.Following, CameraFollow.instance.cameState);
        ClearWave();
        coins += PickUpCoins();
        Assert.Equal(GameState.EndGame, game.gameState);
        // Twenty-four coin objects are picked up over both waves, while the reward total is 8 * 7
        // = 56.
        Assert.Equal(8 * 3, coins);
        Assert.Equal(8 * 7, game.totalCoinReward);

        Host.Wait(7);
        // Seven seconds after the end the result screen is up and the game is paused at timeScale
        // 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("PanelWin"));
        Assert.Equal(new[] { "完成关卡", "血量不小于 50%", "达到 10 连击" }, Missions());
        Assert.Equal(new[] { "Passed", "Passed", "Passed" }, Marks());
        Assert.True(UIGamePlayManager.instance.wingWin.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Intro3"));
        // Three stars add 200 to the 56 collected, 256 in all, and the profile gains that same
        // sum. ComboAndMissionRules shows a one-star win with no coins gives 50.
        Assert.Equal(8 * 7 + 200, game.totalCoinReward);
        Assert.Equal(coinsBefore + 8 * 7 + 200, PlayerProfile.GetCoin());
        Assert.Equal(8 * 5, game.totalExpRewaded);
        ListMap saved = JsonUtility.FromJson<ListMap>(PlayerPrefs.GetString("ListMap"));
        // A won map saves state 3 with its stars, and the next map opens at state 1.
        Assert.Equal((3, 3, 1), (saved.listMaps[0].state, saved.listMaps[0].star, saved.listMaps[1].state));
        // Map 0 shows no full ad; the end panel's native ad shows on every win.
        Assert.Contains("[Ad] native native_pos_2", Host.log);
        Assert.DoesNotContain("[Ad] interstitial full_ads", Host.log);

        // On from the end panel to the next map's info and into its level.
        UIGamePlayManager.instance.ButtonNextMap();
        Assert.True(SelectMapPanel.isClickNext);
        Host.Find<InforMapManager>().Fight();
        Host.Wait(0.5f);
        // Next map puts the index on 1, loads map asset 1 and restores timeScale from the end
        // screen's 0.
        Assert.Equal((1, GameAssets.maps[1], 1f), (GamePlayManager.curIndexMap, GamePlayManager.curMap, Time.timeScale));
        Assert.NotSame(game, GamePlayManager.instance);
        Assert.Equal(80, PlayerProfile.GetStamina());
    }

    [Fact]
    public void LevelLost()
    {
        Fight(0);
        int coinsBefore = PlayerProfile.GetCoin();
        StartWave();
        Host.Wait(2);
        Kill(game.listCurEnemies[0]);
        PickUpCoins();
        // Zero defense chance and 1 health make the next hit lethal. Triggering the enemy's first
        // child against the hero stands for that hit.
        PlayerStats.instance.perDefenseSuccessRate = 0;
        hero.curHealth = 1;
        GameObject enemy = game.listCurEnemies[0];
        Host.Trigger(enemy.transform.GetChild(0).GetComponent<Collider>(), hero.GetComponent<Collider>());
        Assert.Equal(PlayerState.Death, control.playerState);
        Assert.Equal(GameState.EndGame, game.gameState);

        Host.Wait(5);
        Assert.True(Active("PanelFailed"));
        Assert.False(Active("PanelWin"));
        // The single kill's 7 coins still reach the profile although the level is lost.
        Assert.Equal(coinsBefore + 7, PlayerProfile.GetCoin());
        Assert.Equal(new[] { "完成关卡", "血量不小于 50%", "达到 10 连击" }, Missions());
        Assert.Equal(new[] { "Failed", "Failed", "Failed" }, Marks());
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("[Ad] interstitial full_ads", Host.log);
        // A loss leaves the map at state 1 and shows the full-screen ad that map 0's win did not.
        Assert.Equal(1, GamePlayManager.listMaps.listMaps[0].state);
    }

    [Fact]
    public void BossWarning()
    {
        Fight(4);
        ClearWave();
        StartWave();
        // The boss wave opens with the warning and no health bar; three seconds later the two have
        // swapped.
        Assert.True(Active("Warning"));
        Assert.False(Active("BossHealthBar"));
        Host.Wait(3);
        Assert.False(Active("Warning"));
        Assert.True(Active("BossHealthBar"));

        // The boss comes last, after its delay; killing it ends the level whatever is left.
        Host.Wait(4);
        GameObject boss = game.listCurEnemies.Single(e => e.GetComponent<Entity>().isBoss);
        Assert.True(game.listCurEnemies.Count > 1);
        Kill(boss);
        Assert.Equal(GameState.EndGame, game.gameState);
        Host.Wait(7);
        Assert.True(Active("PanelWin"));
        Assert.Empty(game.listCurEnemies);
    }

    [Fact]
    public void CooldownRelease()
    {
        Fight(0);
        PlayerStats stats = PlayerStats.instance;
        control.ButtonDash();
        Assert.Equal(PlayerState.Dash, control.playerState);
        control.OutAnimToIdle();
        control.ButtonDash();
        // A second dash during the cooldown is ignored and the hero stays idle.
        Assert.Equal(PlayerState.Idle, control.playerState);
        Host.Wait(0.55f);
        Assert.True(Active("CoolDownDash"));
        // The cooldown label is checked 0.55 s after the first dash and must equal
        // Ceil(timeCoolDownDash - 0.05).
        Assert.Equal(Mathf.Ceil(stats.timeCoolDownDash - 0.05f).ToString(), Host.FindActive("CoolDownDash").GetComponentInChildren<Text>().text);
        Host.Wait(stats.timeCoolDownDash);
        Assert.False(Active("CoolDownDash"));
        control.ButtonDash();
        Assert.Equal(PlayerState.Dash, control.playerState);
        control.OutAnimToIdle();

        // Skill 3 hides the body for its object until its end, then cools down.
        control.ButtonSkill3();
        control.PlaySkill3();
        Assert.True(Active("Skill3"));
        Assert.False(Active("Mesh1") || Active("Mesh2"));
        // PlayerSkill3's EndSkill3 shows the two meshes again and hides the skill object. The
        // controller's non-public EndSkill3 is then called by name to return to Idle and start the
        // cooldown.
        control.GetComponentInChildren<PlayerSkill3>().EndSkill3();
        Assert.True(Active("Mesh1") && Active("Mesh2") && !Active("Skill3"));
        Send(control, "EndSkill3");
        Assert.Equal(PlayerState.Idle, control.playerState);
        Assert.True(Active("CoolDownSkill3"));
        control.ButtonSkill3();
        Assert.Equal(PlayerState.Idle, control.playerState);
        // While cooling down, ButtonSkill3 is ignored. One cooldown plus 0.1 s later it starts the
        // skill again.
        Host.Wait(stats.timeCoolDownSkill3 + 0.1f);
        control.ButtonSkill3();
        Assert.Equal(PlayerState.Skill, control.playerState);
        // Only accepted uses count: two dashes (the first and third presses) and two skill starts.
        Assert.Equal(2, game.countSkill);
        Assert.Equal(2, game.countDash);
    }

    [Fact]
    public void ComboAndMissionRules()
    {
        Fight(0);
        Animator animator = control.GetComponent<Animator>();
        // Seven quick attacks cycle Attack1 to Attack6, then the seventh plays Attack1 again.
        for (int i = 1; i <= 7; i++)
        {
            control.ButtonAttack();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Attack" + (i == 7 ? 1 : i)));
            control.OutAnimToIdle();
        }
        // A pause longer than timeResetCombo starts the combo again.
        control.ButtonAttack();
        control.OutAnimToIdle();
        // Waiting exactly timeResetCombo is enough to reset, so the next attack is Attack1 even
        // though the previous one was Attack2.
        Host.Wait(GameAssets.player.timeResetCombo);
        control.ButtonAttack();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Attack1"));
        control.OutAnimToIdle();

        // Kills three seconds apart: the hit combo never reaches 10, and its text goes in between.
        ClearWave(GameAssets.player.timeMissionCombo + 0.1f);
        Assert.False(Active("Combo"));
        // At 40 % of full health the hero fails the "no less than 50 % health" mission.
        hero.curHealth = PlayerStats.instance.health * 0.4f;
        ClearWave(GameAssets.player.timeMissionCombo + 0.1f);
        // The combo got past one hit at some point but stayed below 10, so that mission fails as
        // well.
        Assert.InRange(game.maxCombo, 2, 9);
        Host.Wait(7);

        // Passed missions fill the rows from the top, failed ones from the bottom.
        Assert.Equal(new[] { "完成关卡", "达到 10 连击", "血量不小于 50%" }, Missions());
        Assert.Equal(new[] { "Passed", "Failed", "Failed" }, Marks());
        // One star gives the Intro1 wing animation, where the three-star win gave Intro3.
        Assert.True(UIGamePlayManager.instance.wingWin.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Intro1"));
        // The coins were left lying: only the one-star bonus counts.
        Assert.Equal(50, game.totalCoinReward);
        Assert.Equal(1, GamePlayManager.listMaps.listMaps[0].star);
    }

    [Fact]
    public void QuitSchedulesNotifications()
    {
        Fight(0);
        // Starts a free-chest cooldown now with 3600 s left, which quitting turns into a sixth
        // notification.
        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.ToString());
        PlayerPrefs.SetInt("chest_free_timeremain", 3600);
        Host.Quit();
        Assert.Equal(6, NotificationManager.scheduled.Count);
        Assert.InRange(NotificationManager.scheduled[5].Delay.TotalSeconds, 3590, 3600);
        // The first five notifications are due at 8, 16, 32 and 48 hours and 1 hour; the cast
        // truncates to whole hours. The sixth is the chest, about an hour off.
        Assert.Equal(new[] { 8, 16, 32, 48, 1 }, NotificationManager.scheduled.Take(5).Select(n => (int)n.Delay.TotalHours));
        Assert.Contains(Host.log, l => l.Contains("quit_game"));

        Host.Wait(1);
        // Resuming from pause cancels every scheduled notification and resets
        // TapToStart.timeStartPlay to the current time.
        Send(game, "OnApplicationPause", false);
        Assert.Empty(NotificationManager.scheduled);
        Assert.Equal(Time.time, TapToStart.timeStartPlay);

        // Without a free chest counting down, a pause schedules the five alone.
        PlayerPrefs.SetInt("chest_free_timeremain", 0);
        Send(game, "OnApplicationPause", true);
        Assert.Equal(5, NotificationManager.scheduled.Count);
    }
}
