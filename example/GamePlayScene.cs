using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

/// <summary>The gameplay scene: the chosen map's level, the hero, camera, HUD and end panels.</summary>
public static class GamePlayScene
{
    // Templates shared by GamePlayManager, PoolManager and the hero; made once.
    static GameObject[] coins;
    static GameObject soul, ghost, hitSlash;
    static GameObject[] placeholders;
    static GameObject[] floatings;

    public static void Build()
    {
        // Later builds reuse the same templates instead of making new prefabs.
        if (coins == null)
            BuildPrefabs();
        int colors = 1, armorSets = 1, maxWaves = 2;
        // items[0] is always null, so it is replaced with an empty list.
        foreach (List<Item> list in GameAssets.items)
            foreach (Item item in list ?? new List<Item>())
            {
                // With colours 0-5 this gives 6, one sword object, slash texture and hit colour
                // per colour.
                colors = System.Math.Max(colors, item.color + 1);
                if (item.type == 2)
                    armorSets = System.Math.Max(armorSets, item.color - 4);
            }
        foreach (GameObject map in GameAssets.maps)
            if (map != null)
                maxWaves = System.Math.Max(maxWaves, map.GetComponent<WaveManager>().listWave.Count);

        GameObject managers = new GameObject("Managers");
        GameAssets.AddItemsManager(managers.transform);
        GameAssets.AddAds(managers.transform);
        Child<TimerManager>(managers.transform, "TimerManager");
        GameObject sound = Child(managers.transform, "SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.audio_BG = sound.AddComponent<AudioSource>();
        foreach (string source in new[] { "audio_PlayerSkill", "audio_PlayerMain", "audio_Coin", "audio_Enemy", "audio_UI" })
            Set(soundManager, source, sound.AddComponent<AudioSource>());
        foreach (string clip in ("bg_Music bg_Win bg_Lose p_Move p_LevelUp p_Attack p_Attack4 p_StartSkill1 p_PlaySkill1 p_Skill2 p_StartSkill3 p_PlaySkill3 p_Behit p_Dash p_Entrance " +
            "e_Arrow e_Hit e_Die e_Shield e_Explosion buf_Dash buf_Die buf_StartMagic buf_ThrowStone buf_Attack buf_StartSkill2 buf_PlaySkill2 buf_StoneGrounded " +
            "hec_Born hec_Die hec_StartJump hec_EndJump hec_Attack coin btn_Press btn_Fight e_dropItem e_getItem").Split(' '))
            Set(soundManager, clip, Clip(clip));
        Child<ToolManager>(managers.transform, "ToolManager").enemies = new List<GameObject>(GameAssets.enemies.Values).ToArray();

        GameObject gameManagerObj = Child(managers.transform, "GamePlayManager");
        GameObject[] backgrounds = new GameObject[2], grounds = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            backgrounds[i] = Child(gameManagerObj.transform, "Background", false);
            grounds[i] = Child(gameManagerObj.transform, "Ground", false);
            grounds[i].tag = "Ground";
            // Both ground copies carry the "Ground" tag and a collider.
            grounds[i].AddComponent<BoxCollider>();
        }
        GamePlayManager gameManager = gameManagerObj.AddComponent<GamePlayManager>();
        // The same coin array goes to PoolManager below. Its indexes 0-2 hold values 1, 5 and 10.
        Set(gameManager, "coinPref", coins);
        Set(gameManager, "soulPref", soul);
        Set(gameManager, "BGMap", backgrounds);
        Set(gameManager, "GroudMap", grounds);
        gameManager.listCurEnemies = new List<GameObject>();

        PoolManager pool = Child<PoolManager>(managers.transform, "PoolManager");
        Set(pool, "coinPref", coins);
        Set(pool, "soulPref", soul);
        Set(pool, "playerGhost", ghost);
        Set(pool, "hitSlash", hitSlash);
        string[] placeholderFields = { "arrow", "attackEnemy5", "skillEnemy5", "bossStone" };
        // placeholderFields must keep the same length and order as placeholders in BuildPrefabs.
        for (int i = 0; i < placeholders.Length; i++)
            Set(pool, placeholderFields[i], placeholders[i]);
        Set(pool, "silkPref", GameAssets.silk);
        // The children are pooled from the same prefabs that the maps list.
        Set(pool, "spiderChild", GameAssets.enemies["SpiderC"]);
        Set(pool, "maokaiChild", GameAssets.enemies["MaokaiC"]);

        BuildHero(colors, armorSets);

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // The camera starts at x = 8, the same value as clampXLeft.
        cam.transform.position = new Vector3(8, 3, -10);
        cam.AddComponent<Camera>();
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.distanceCam = 16f;
        // This matches the hero controller's clampXRight.
        follow.clampXRight = 1000f;
        Set(follow, "clampXLeft", 8f);
        Set(follow, "speedEndWave", 20f);
        Set(cam.AddComponent<CameraShake>(), "magnitude", 0.2f);

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        Canvas myCanvas = canvas.AddComponent<Canvas>();
        // On an active object, Awake runs during AddComponent. TutorialManager must therefore
        // exist before BuildHud adds UIPlayerMovement.
        BuildTutorial(canvas.transform);
        BuildHud(canvas.transform, myCanvas, maxWaves);
        GameAssets.AddLoadingScene(canvas.transform);
        GameAssets.AddSelectMapPanel(canvas.transform);
    }

    static void BuildPrefabs()
    {
        coins = new GameObject[3];
        int[] values = { 1, 5, 10 };
        for (int i = 0; i < 3; i++)
        {
            coins[i] = Host.Prefab("Coin" + values[i]);
            coins[i].AddComponent<SphereCollider>().isTrigger = true;
            Set(coins[i].AddComponent<CoinManager>(), "value", values[i]);
        }
        soul = Host.Prefab("Soul");
        soul.AddComponent<ParticleSystem>();
        SoulManager soulManager = soul.AddComponent<SoulManager>();
        Set(soulManager, "speedSoul", 2f);
        Set(soulManager, "timeDestroy", 0.3f);
        ghost = Host.Prefab("PlayerGhost");
        PlayerGhost playerGhost = ghost.AddComponent<PlayerGhost>();
        Set(playerGhost, "timeLife", 0.3f);
        Set(playerGhost, "animator", ghost.AddComponent<Animator>());
        Set(playerGhost, "m_Mat", ghost.AddComponent<SkinnedMeshRenderer>());
        hitSlash = Host.Prefab("HitSlash");
        hitSlash.AddComponent<ParticleSystem>();
        // Nothing in the game's code spawns these from their pools.
        placeholders = new[] { Host.Prefab("Arrow"), Host.Prefab("AttackEnemy5"), Host.Prefab("SkillEnemy5"), Host.Prefab("BossStone") };
        // Health, player hit, block, enemy hit, enemy crit.
        string[] names = { "FloatingHealth", "FloatingPlayer", "FloatingBlock", "FloatingEnemy", "FloatingEnemyCrit" };
        floatings = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            floatings[i] = Host.Prefab(names[i]);
            floatings[i].AddComponent<Text>();
        }
    }

    /// <summary>
    /// The hero. Children: 0-1 the body meshes, 2 the attack hitbox, 3 skill 1, 4 the binding web
    /// (child 0, which PlayerController indexes), 5 skill 2, 6 the skill 3 object, 7 the sword
    /// objects (one per colour), 8 the armor sets, 9 the slash effects.
    /// </summary>
    static void BuildHero(int colors, int armorSets)
    {
        GameObject hero = new GameObject("Player");
        hero.tag = "Player";
        hero.transform.position = new Vector3(2, 0, 0);
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<AudioSource>();
        hero.AddComponent<Animator>();
        hero.AddComponent<CapsuleCollider>();
        Transform t = hero.transform;
        // The order of the children added below sets the indexes that PlayerController and
        // PlayerEffect rely on. Adding a child earlier shifts every later index.
        GameObject mesh1 = Child(t, "Mesh1"), mesh2 = Child(t, "Mesh2");
        Hitbox<PlayerAttack>(t, "HeroAttack", true);
        Hitbox<PlayerSkill1>(t, "HeroSkill1", true);
        Child(Child(t, "Binding").transform, "Web", false);
        Hitbox<PlayerSkill2>(t, "HeroSkill2", true);
        // Skill 3 starts inactive, so its PlayerSkill3 gets no Awake until it is activated.
        GameObject skill3 = Hitbox<PlayerSkill3>(t, "Skill3", false);
        Transform swords = Child(t, "Swords").transform;
        Transform armors = Child(t, "ArmorSets").transform;
        Transform slashes = Child(t, "Slashes").transform;

        Transform[] swordObjs = new Transform[colors];
        Texture[] textures = new Texture[colors];
        Color[] hitColors = new Color[colors];
        for (int i = 0; i < colors; i++)
        {
            swordObjs[i] = Child(swords, "Sword" + i).transform;
            textures[i] = new Texture { name = "Slash" + i };
            // Only red changes: with 6 colours it runs 0, 0.167, ... 0.833.
            hitColors[i] = new Color(i / (float)colors, 0.5f, 1f, 1f);
        }
        ListSetMesh[] sets = new ListSetMesh[armorSets];
        for (int i = 0; i < armorSets; i++)
        {
            Transform set = Child(armors, "Set" + i).transform;
            // Each set's mesh array holds Body, then Helmet.
            sets[i] = new ListSetMesh { meshs = new[] { Child(set, "Body").transform, Child(set, "Helmet").transform } };
        }
        Animator[] slashAnims = new Animator[6];
        for (int i = 0; i < slashAnims.Length; i++)
            slashAnims[i] = Child<Animator>(slashes, "Slash" + i);

        // PlayerStats before PlayerManager: PlayerManager's Start reads the stats PlayerStats' Start works out.
        hero.AddComponent<PlayerStats>();
        hero.AddComponent<PlayerManager>().data = GameAssets.player;
        PlayerController controller = hero.AddComponent<PlayerController>();
        controller.data = GameAssets.player;
        controller.clampXRight = 1000f;
        Set(controller, "playerGhost", ghost);
        Set(controller, "time2Ghost", 0.1f);
        Set(controller, "mesh1", mesh1);
        Set(controller, "mesh2", mesh2);
        Set(controller, "skill3", skill3);
        PlayerEffect effect = hero.AddComponent<PlayerEffect>();
        Set(effect, "attackAnim", slashAnims);
        Set(effect, "listTextureSlash", textures);
        Set(effect, "listSlashMaterial", new[] { new Material { name = "Slash" }, new Material { name = "SlashSkill" } });
        Set(effect, "listColorHitSlash", hitColors);
        Set(effect, "listParticleHitSlash", new[] { Child<ParticleSystem>(slashes, "HitParticle") });
        Set(effect, "listSwordObj", swordObjs);
        Set(effect, "listSetMeshes", sets);
    }

    static GameObject Hitbox<T>(Transform hero, string name, bool active) where T : MonoBehaviour
    {
        GameObject go = Child(hero, name, active);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    /// <summary>TutorialManager, before the HUD: UIPlayerMovement's Awake looks for it.</summary>
    static void BuildTutorial(Transform canvas)
    {
        GameObject tutorialCanvas = Child(canvas, "TutorialCanvas", false);
        Text explanation = Child<Text>(tutorialCanvas.transform, "Explanation");
        string[] steps = { "拖动摇杆左右移动", "点击攻击按钮攻击敌人", "使用冲刺和技能" };
        List<Tutorial> tutorials = new List<Tutorial>();
        for (int i = 0; i < steps.Length; i++)
        {
            Tutorial step = Child<Tutorial>(tutorialCanvas.transform, "Step" + i, false);
            step.order = i;
            step.explanation = steps[i];
            tutorials.Add(step);
        }
        TutorialManager manager = Child<TutorialManager>(canvas, "Tutorial");
        Set(manager, "canvasGamePlay", tutorialCanvas);
        Set(manager, "tutorials", tutorials);
        Set(manager, "txtExplanation", explanation);
    }

    static void BuildHud(Transform canvas, Canvas myCanvas, int maxWaves)
    {
        GameObject hud = Child(canvas, "HUD");
        Transform h = hud.transform;
        UIGamePlayManager ui = hud.AddComponent<UIGamePlayManager>();
        Set(ui, "txtTime", Label(h, "Time", "00:00"));
        Set(ui, "txtCombo", Label(h, "Combo", "", false));
        Set(ui, "arrow", Child<Image>(h, "Arrow", false).gameObject);
        Set(ui, "timeArrow", 2f);
        Set(ui, "warning", Label(h, "Warning", "警告! BOSS来了", false).gameObject);
        Set(ui, "bossHealthBar", Child<Image>(h, "BossHealthBar", false).gameObject);

        GameObject endGame = Child(h, "PanelEndGame", false);
        Text[] txtMissions = new Text[3];
        Image[] imgMissions = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            imgMissions[i] = Child<Image>(endGame.transform, "Mission" + i);
            txtMissions[i] = Label(imgMissions[i].transform, "Text");
        }
        GameObject win = Child(endGame.transform, "PanelWin", false);
        ui.wingWin = Child(win.transform, "Wings");
        ui.wingWin.AddComponent<Animator>();
        Set(ui, "txtLevel", Label(win.transform, "Level"));
        Set(ui, "txtExpReward", Label(win.transform, "ExpReward"));
        Set(ui, "expBar", Child<Image>(win.transform, "ExpBar"));
        GameObject levelUp = Child(h, "PanelLevelUp", false);
        Set(ui, "txtLevelUp", Label(levelUp.transform, "Stats"));
        GameObject rate = Child(h, "PanelRateGame", false);
        UIRateGamePlay rateGame = rate.AddComponent<UIRateGamePlay>();
        Image[] stars = new Image[5];
        for (int i = 0; i < 5; i++)
            stars[i] = Child<Image>(rate.transform, "Star" + i);
        Set(rateGame, "star", stars);
        Set(rateGame, "starGold", Blank("StarGold"));
        Set(rateGame, "starFail", Blank("StarFail"));
        Set(ui, "panelEndGame", endGame);
        Set(ui, "panelWin", win);
        Set(ui, "panelFailed", Child(endGame.transform, "PanelFailed", false));
        Set(ui, "panelEndLevel30", Child(h, "PanelEndLevel30", false));
        Set(ui, "panelRateGame", rate);
        Set(ui, "panelLevelUp", levelUp);
        Set(ui, "txtMissions", txtMissions);
        Set(ui, "imgMissions", imgMissions);
        Set(ui, "spritePassed", Blank("Passed"));
        Set(ui, "spriteFailed", Blank("Failed"));
        Set(ui, "floatingPrefs", floatings);
        Set(ui, "canvasFloating", Child(h, "Floating").transform);
        // The pool size is 5, which equals the number of floating templates.
        Set(ui, "sizePoolFloating", 5);
        Set(ui, "timeFloating", 0.5f);
        Set(ui, "speedFloating", 2f);

        UIPlayerController player = Child<UIPlayerController>(canvas, "PlayerHUD");
        Set(player, "healthBar", Child<Image>(player.transform, "HealthBar"));
        Set(player, "expBar", Child<Image>(player.transform, "ExpBar"));
        Image[] imgCoolDowns = new Image[4];
        Text[] txtCoolDowns = new Text[4];
        // The cooldown images and texts share this order.
        string[] buttons = { "Dash", "Skill1", "Skill2", "Skill3" };
        for (int i = 0; i < 4; i++)
        {
            imgCoolDowns[i] = Child<Image>(player.transform, "CoolDown" + buttons[i], false);
            txtCoolDowns[i] = Label(imgCoolDowns[i].transform, "Time");
        }
        Set(player, "imgCoolDowns", imgCoolDowns);
        Set(player, "txtCoolDowns", txtCoolDowns);

        GameObject joystick = Child(canvas, "Joystick");
        // On a bare GameObject, AddComponent<RectTransform> replaces the Transform, so the
        // joystick gets a UI size.
        joystick.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
        Child<RectTransform>(joystick.transform, "Knob");
        joystick.AddComponent<UIPlayerMovement>().myCanvas = myCanvas;

        GameObject progress = Child(canvas, "ProgressWave");
        // variants[n − 2] is the bar for a map of n waves, so there is one bar per count from 2 to
        // maxWaves.
        GameObject[] variants = new GameObject[maxWaves - 1];
        for (int n = 2; n <= maxWaves; n++)
        {
            variants[n - 2] = Child(progress.transform, "Waves" + n, false);
            for (int w = 0; w < n; w++)
                Child(variants[n - 2].transform, "Wave" + w).transform.localPosition = new Vector3(300f * w / (n - 1), 0, 0);
        }
        UIProgressWave progressWave = progress.AddComponent<UIProgressWave>();
        Set(progressWave, "listUIProgess", variants);
        Set(progressWave, "progressWave", Child(progress.transform, "Marker").transform);
        Set(progressWave, "speed", 200f);

        Child<Animator>(canvas, "AttackButton").gameObject.AddComponent<UIPlayerAttack>();
    }

    static Text Label(Transform parent, string name, string text = "", bool active = true)
    {
        Text label = Child<Text>(parent, name, active);
        label.text = text;
        return label;
    }
}
