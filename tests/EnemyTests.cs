/*
 * Builds a one-map GamePlay level whose first wave holds the enemies under test, then drives
 * combat by calling the hero's button and animation-event methods and by firing trigger and
 * collision events between colliders through Host. The hero's attack boxes are found among its
 * children; an enemy's hit comes from its first child's collider. Results are read from the
 * managers' public fields and the state enums, and from the texts that pop up. Seeded Random makes
 * the crit and block rolls repeat, and Host.Wait lets timed effects run out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Enemies and combat in the GamePlay scene: a level whose first wave brings the enemies under
/// test at once, the profile made by the title scene and the statics left as the map info's Fight
/// leaves them.
/// </summary>
public class EnemyTests : GameTest
{
    GamePlayManager game;
    PlayerManager hero;
    PlayerController control;
    PlayerStats stats;

    /// <summary>
    /// Wave 0 spawns `count` of each kind with the given scales; wave 1 waits far to the right.
    /// The hero's rolls are zeroed so that each test sets only the ones it needs.
    /// </summary>
    List<GameObject> Play(int count, float scaleHP, float scaleArmor, float scaleDamage, params string[] kinds)
    {
        Launch();
        PlayerPrefs.SetInt("tutorial", 1);
        // The prefab's name only labels the map; the waves and enemy list are added to it here.
        GameObject map = Host.Prefab("Map " + string.Join(" ", kinds));
        MapDetail detail = map.AddComponent<MapDetail>();
        WaveManager waves = map.AddComponent<WaveManager>();
        // The first wave's camera range, -100 to 100, covers the start, so its enemies spawn at
        // once; the second, 1000 to 1200, is not reached.
        foreach (float x in new[] { -100f, 1000f })
        {
            Wave wave = new Wave { minPosCam = x, maxPosCam = x + 200 };
            for (int i = 0; i < kinds.Length; i++)
                wave.miniWaves.Add(new MiniWave { idEnemy = i, countEnemy = count, scaleHP = scaleHP, scaleArmor = scaleArmor, scaleDamage = scaleDamage, scaleSpeed = 1, scaleCoin = 1, scaleSoul = 1 });
            waves.listWave.Add(wave);
        }
        detail.listEnemies.AddRange(kinds.Select(k => GameAssets.enemies[k]));
        // These statics are the level choice that GamePlay reads when it loads.
        GamePlayManager.curIndexMap = 1;
        GamePlayManager.curPanelSelectMap = 0;
        GamePlayManager.curMap = map;
        Host.LoadScene("GamePlay");
        // Half a second lets the first wave spawn.
        Host.Wait(0.5f);
        game = GamePlayManager.instance;
        hero = PlayerManager.instance;
        control = PlayerController.instance;
        stats = PlayerStats.instance;
        // The zeroed rolls cannot fire, so damage and health changes follow only from the numbers
        // each test sets.
        stats.perOneHitKill = stats.perRateCrit = stats.perCritDmg = stats.perLifeSteal = 0;
        stats.perDefenseSuccessRate = stats.perDecDmgRecived = stats.perIncGoldKillEnemy = stats.perExpGain = 0;
        hero.damage = 100;
        hero.armor = 0;
        // A copy, so enemies that later leave listCurEnemies stay in the returned list.
        return new List<GameObject>(game.listCurEnemies);
    }

    Collider Box<T>() where T : Component
    {
        // The attack boxes may be inactive until an attack starts, so inactive children are
        // searched too.
        return control.GetComponentInChildren<T>(true).GetComponent<Collider>();
    }

    static EnemySkeletonController Ctrl(GameObject enemy) => enemy.GetComponent<EnemySkeletonController>();
    static EnemySkeletonManager Mgr(GameObject enemy) => enemy.GetComponent<EnemySkeletonManager>();
    static bool Popped(string text) => Host.FindAll<Text>().Any(t => t.text == text);
    static Collider Ground() => GameObject.FindGameObjectsWithTag("Ground")[0].GetComponent<Collider>();

    /// <summary>
    /// The enemy's first child carries the collider of its hit, fired here against the hero's
    /// collider.
    /// </summary>
    void EnemyHits(GameObject enemy) => Host.Trigger(enemy.transform.GetChild(0).GetComponent<Collider>(), hero.GetComponent<Collider>());

    [Fact]
    public void EnemyKilledByAttacks()
    {
        GameObject enemy = Play(2, 2, 2, 1, "Enemy1")[0];
        // Scale 2 on 100 health.
        Assert.Equal(200, Mgr(enemy).health);
        stats.perRateCrit = 50;
        stats.perLifeSteal = 10;
        // Leaves 100 health of room, so the life steal is not cut off at full health.
        hero.curHealth = stats.health - 100;
        float healthBefore = hero.curHealth;

        // Seed 1 rolls 25, 11 (a crit) for the first hit, then 47, 77 (no crit) for the second.
        Random.InitState(1);
        control.ButtonAttack();
        Host.Trigger(Box<PlayerAttack>(), enemy.GetComponent<Collider>());
        Assert.Equal(60, Mgr(enemy).health);             // 200 - (150 crit - 10 armor)
        Assert.Equal(EnemyState.Behit, Ctrl(enemy).enemyState);
        Assert.Equal(healthBefore + 14, hero.curHealth); // 10% of 140
        Assert.True(Popped("-140"));

        // The attack animation's end event, needed before a new attack starts.
        control.OutAnimToIdle();
        control.ButtonAttack();
        Host.Trigger(Box<PlayerAttack>(), enemy.GetComponent<Collider>());
        Assert.Equal(-30, Mgr(enemy).health);            // 60 - (100 * 100% - 10)
        // 14 + 9: 10% of the 90 dealt by the second hit.
        Assert.Equal(healthBefore + 23, hero.curHealth);
        Assert.Equal(EnemyState.Death, Ctrl(enemy).enemyState);
        // Two hits in a row.
        Assert.Equal(2, game.maxCombo);
        Assert.Equal(1, game.totalKillEnemyWave);
        Assert.DoesNotContain(enemy, game.listCurEnemies);
        Assert.Equal(3, Host.FindAll<CoinManager>().Count()); // 7 coins: a 5 and two 1s
        Assert.Equal(5, game.totalExpRewaded);

        // The end event of the death animation hides the enemy.
        Ctrl(enemy).EndDeath();
        Assert.False(enemy.activeSelf);
    }

    [Fact]
    public void OneHitKillBySkill()
    {
        GameObject enemy = Play(2, 10, 1, 1, "Enemy2")[0];
        stats.perOneHitKill = 100;
        stats.perLifeSteal = 10;
        hero.curHealth = 10;
        control.ButtonSkill2();
        Host.Trigger(Box<PlayerSkill2>(), enemy.GetComponent<Collider>());
        // A one-hit kill leaves exactly 0 health, not less.
        Assert.Equal(0, Mgr(enemy).health);
        Assert.Equal(EnemyState.Death, Ctrl(enemy).enemyState);
        Assert.Equal(10, hero.curHealth); // no life steal from skills
        Assert.Equal(1, game.totalKillEnemyWave);
    }

    [Fact]
    public void SkillKnocksDownUntilTheGround()
    {
        GameObject enemy = Play(1, 10, 1, 1, "Enemy1")[0];
        control.ButtonSkill1();
        // The skill's counter is raised by hand, as its animation would.
        control.IncCurSkill1();
        Host.Trigger(Box<PlayerSkill1>(), enemy.GetComponent<Collider>());
        Assert.Equal(EnemyState.KnockDown, Ctrl(enemy).enemyState);
        float health = Mgr(enemy).health;

        // Down, a hit hurts but does not stagger; the ground turns it into getting up.
        control.OutAnimToIdle();
        control.ButtonAttack();
        Host.Trigger(Box<PlayerAttack>(), enemy.GetComponent<Collider>());
        Assert.True(Mgr(enemy).health < health);
        Assert.Equal(EnemyState.KnockDown, Ctrl(enemy).enemyState);
        // Touching the ground ends the knock-down.
        Host.Collide(enemy.GetComponent<Collider>(), Ground());
        Assert.Equal(EnemyState.KnockUp, Ctrl(enemy).enemyState);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("KnockUp"));
        Ctrl(enemy).OutAnimToIdle();
        Assert.Equal(EnemyState.Idle, Ctrl(enemy).enemyState);
    }

    [Fact]
    public void BatsOnlyStaggerAndSpiderChildrenLandFirst()
    {
        List<GameObject> enemies = Play(1, 10, 1, 1, "Bat", "SpiderC");
        GameObject bat = enemies.Single(e => e.GetComponent<BatController>() != null);
        GameObject spider = enemies.Single(e => e.GetComponent<SpiderCController>() != null);
        // Spider children start in Borning.
        Assert.Equal(EnemyState.Borning, Ctrl(spider).enemyState);

        control.ButtonSkill2();
        Host.Trigger(Box<PlayerSkill2>(), bat.GetComponent<Collider>());
        Host.Trigger(Box<PlayerSkill2>(), spider.GetComponent<Collider>());
        Assert.Equal(EnemyState.Behit, Ctrl(bat).enemyState);
        // Hit while being born, the spider takes damage but is not staggered.
        Assert.Equal(EnemyState.Borning, Ctrl(spider).enemyState);
        Assert.True(Mgr(spider).health < 500);

        Host.Collide(spider.GetComponent<Collider>(), Ground());
        // Landing ends Borning.
        Assert.Equal(EnemyState.Idle, Ctrl(spider).enemyState);
    }

    [Fact]
    public void EnemyWalksToTheHeroAndAttacksInRange()
    {
        GameObject enemy = Play(1, 1, 1, 1, "Enemy1")[0];
        // Ends the spawn animation, so the enemy can act on the next frame.
        Ctrl(enemy).OutAnimToIdle();
        enemy.transform.position = control.position + new Vector3(5, 0, 0);
        Host.Frame();
        Assert.Equal(EnemyState.Move, Ctrl(enemy).enemyState);
        // Five units right of the hero it turns to face it and walks left.
        Assert.Equal(90, enemy.transform.eulerAngles.y, 3);
        Assert.True(enemy.transform.position.x < control.position.x + 5);

        // One unit left of the hero is in range, and the enemy turns the other way to attack.
        enemy.transform.position = control.position + new Vector3(-1, 0, 0);
        Host.Frame();
        Assert.Equal(EnemyState.Attack, Ctrl(enemy).enemyState);
        Assert.Equal(270, enemy.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void EnemyAttackBlockedOrReducedByArmor()
    {
        GameObject enemy = Play(2, 1, 1, 1.5f, "Enemy1")[0];
        stats.perDecDmgRecived = 50;
        hero.armor = 5;
        float health = hero.curHealth;
        EnemyHits(enemy);
        // 20 * 1.5 = 30, halved to 15, less 5 armor = 10.
        Assert.Equal(health - 10, hero.curHealth); // 20 * 1.5 at 50% less, then 5 armor
        Assert.Equal(PlayerState.Behit, control.playerState);
        Assert.True(Popped("-10"));

        control.OutAnimToIdle();
        // A sure block: no damage, no stagger.
        stats.perDefenseSuccessRate = 100;
        EnemyHits(enemy);
        Assert.Equal(health - 10, hero.curHealth);
        Assert.Equal(PlayerState.Idle, control.playerState);
        Assert.True(Popped("BLOCK!"));
    }

    [Fact]
    public void EveryKindSpawnsScaledAndHitsWithItsDamage()
    {
        string[] kinds = { "Enemy1", "Enemy2", "Enemy3", "Enemy4", "Enemy5", "Enemy6", "Bat", "SpiderC", "SpiderM", "MaokaiC", "MaokaiM" };
        List<GameObject> enemies = Play(1, 2, 1, 3, kinds);
        Assert.Equal(kinds.Length, enemies.Count);
        // Enough health that no hit ends the loop early.
        hero.curHealth = 100000;
        foreach (GameObject enemy in enemies)
        {
            EnemySkeleton data = Ctrl(enemy).data;
            Assert.Equal(data.health * 2, Mgr(enemy).health);
            // A kind without children has no hit collider to fire.
            if (enemy.transform.childCount == 0)
                continue;
            float health = hero.curHealth;
            EnemyHits(enemy);
            // A bat drains a share of its own scaled health; the others deal their damage times
            // the scale of 3, with armor 0 and no rolls.
            float expected = enemy.GetComponent<BatController>() != null ? data.health * 2 * data.lifeSteal / 100 : data.damage * 3;
            Assert.Equal(expected, health - hero.curHealth, 3);
            // Lets the hero take the next hit in full.
            control.OutAnimToIdle();
        }
    }

    [Fact]
    public void FourthHitInARowKnocksTheHeroDown()
    {
        GameObject enemy = Play(2, 1, 1, 1, "Enemy1")[0];
        for (int i = 0; i < 3; i++)
        {
            EnemyHits(enemy);
            Assert.Equal(PlayerState.Behit, control.playerState);
        }
        EnemyHits(enemy);
        Assert.Equal(PlayerState.KnockDown, control.playerState);
        float health = hero.curHealth;
        // Down, the hero takes no hits.
        EnemyHits(enemy);
        Assert.Equal(health, hero.curHealth); // down, the hero takes no hits

        // A pause longer than timeResetKnockDown starts the count again.
        control.OutAnimToIdle();
        EnemyHits(enemy);
        EnemyHits(enemy);
        Host.Wait(GameAssets.player.timeResetKnockDown + 0.1f);
        EnemyHits(enemy);
        EnemyHits(enemy);
        // Only two hits since the reset, so the hero is staggered, not knocked down.
        Assert.Equal(PlayerState.Behit, control.playerState);
    }

    [Fact]
    public void SilkBindsTheHero()
    {
        Play(1, 1, 1, 1, "SpiderM");
        // Spawned three units left and one up of the hero.
        GameObject silk = PoolManager.instance.ReuseActive(GameAssets.silk, control.position + new Vector3(-3, 1, 0), Quaternion.identity);
        Vector3 start = silk.transform.position;
        Host.Frame();
        // One frame moves it right, toward the hero, with its rotation left at zero.
        Assert.True(silk.transform.position.x > start.x);
        Assert.Equal(Vector3.zero, silk.transform.localEulerAngles);

        float health = hero.curHealth;
        Host.Trigger(silk.GetComponent<Collider>(), hero.GetComponent<Collider>());
        // The silk deals 40 damage.
        Assert.Equal(health - 40, hero.curHealth);
        Assert.Equal(PlayerState.Binding, control.playerState);
        // Child 4's first child is shown while the hero is bound.
        Assert.True(control.transform.GetChild(4).GetChild(0).gameObject.activeSelf);
        Assert.False(silk.activeSelf);
        control.ButtonAttack();
        // Bound, the attack press is ignored.
        Assert.Equal(PlayerState.Binding, control.playerState);

        // The binding ends by itself after about two seconds.
        Host.Wait(2.1f);
        Assert.Equal(PlayerState.Idle, control.playerState);
        Assert.False(control.transform.GetChild(4).GetChild(0).gameObject.activeSelf);

        // Killed while bound, the hero stays dead when the web lets go.
        foreach (float startHealth in new[] { 100f, 1f })
        {
            hero.curHealth = startHealth;
            silk = PoolManager.instance.ReuseActive(GameAssets.silk, control.position, Quaternion.identity);
            Host.Trigger(silk.GetComponent<Collider>(), hero.GetComponent<Collider>());
        }
        Assert.Equal(PlayerState.Death, control.playerState);
        Host.Wait(5); // past the slow motion of the lost level
        Assert.Equal(PlayerState.Death, control.playerState);
    }

    [Fact]
    public void WaveEndClearsEveryLeftover()
    {
        GameObject mother = Play(1, 1, 1, 1, "SpiderM")[0];
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject child = PoolManager.instance.ReuseNotActive(GameAssets.enemies["SpiderC"], mother.transform.position, Quaternion.identity);
            // Marked born and added to the wave's list as a spawned child would be, so the wave's
            // end must deal with them.
            child.GetComponent<Entity>().isBorn = true;
            child.SetActive(true);
            game.listCurEnemies.Add(child);
            children.Add(child);
        }
        stats.perOneHitKill = 100;
        control.ButtonAttack();
        Host.Trigger(Box<PlayerAttack>(), mother.GetComponent<Collider>());

        // Killing the mother empties wave 0, which hides the children it still counted.
        Assert.All(children, c => Assert.False(c.activeSelf));
        Assert.Empty(game.listCurEnemies);
        // The kill count starts again for wave 1.
        Assert.Equal(0, game.totalKillEnemyWave);
        Assert.Equal(1, game.totalEnemyWave); // wave 1 readied
        Assert.Equal(3, Host.FindAll<CoinManager>().Count()); // only the mother's 7 coins
    }

    [Fact]
    public void LowHealthRaisesDamageOnceThenDeathLosesTheLevel()
    {
        GameObject enemy = Play(2, 1, 1, 1, "Enemy1")[0];
        // Ten above 40% of full health, so one 20-damage hit takes the hero below it.
        hero.curHealth = stats.health * 0.4f + 10;
        EnemyHits(enemy);
        Assert.Equal(105, hero.damage); // the third passive starts at 5%
        control.OutAnimToIdle();
        EnemyHits(enemy);
        // A second hit below the threshold does not raise the damage again.
        Assert.Equal(105, hero.damage);

        control.OutAnimToIdle();
        // Fewer than the hit's 20 points, so the hit kills the hero and ends the game.
        hero.curHealth = 5;
        EnemyHits(enemy);
        Assert.Equal(PlayerState.Death, control.playerState);
        Assert.Equal(GameState.EndGame, game.gameState);
    }
}
