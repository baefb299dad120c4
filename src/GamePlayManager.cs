/*
 * Runs one level. It enables the chosen background, builds enemy pools, and moves the player
 * through the map's waves: each wave starts when the player passes a camera threshold, and its
 * mini-waves spawn enemies on timers. It tallies kills, combos, dashes, skills, coins and
 * experience. It ends on the last kill, a boss kill or a failure. At the end, coroutines slow
 * time, grade the map's three missions into stars, pay rewards, save map progress and pause the
 * game. The static map fields must be set before this object wakes, and Start must run Init before
 * Update, because Update reads the wave and camera that Init sets up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake, so any later copy leaves the existing one in place.
    /// </summary>
    public static GamePlayManager instance;

    public GameState gameState;
    /// <summary>
    /// Index into listMaps for the level being played. UpdateMap also writes progress into the next
    /// entry.
    /// </summary>
    public static int curIndexMap;
    public static int curPanelSelectMap;
    /// <summary>
    /// Must hold the current map before this component is enabled, because OnEnable reads its
    /// WaveManager and MapDetail from it.
    /// </summary>
    public static GameObject curMap;

    public static ListMap listMaps;

    private PoolManager pool;
    /// <summary>
    /// Current wave. SetStateNewWave replaces it each time curWaveIndex advances.
    /// </summary>
    private Wave curWave;

    private CameraFollow cam;
    private PlayerController playerController;
    private PlayerManager playerManager;
    private WaveManager wave;
    private MapDetail map;
    private UIGamePlayManager uiManager;
    private Animator wing_Animator;

    [SerializeField] private GameObject[] coinPref;
    [SerializeField] private GameObject soulPref;

    [SerializeField] private GameObject[] BGMap;
    [SerializeField] private GameObject[] GroudMap;
    public Transform leftBorderCam;
    public Transform rightBorderCam;
    /// <summary>
    /// Starts at -1 in Init, so the first SetStateNewWave moves it to wave 0.
    /// </summary>
    private int curWaveIndex;
    /// <summary>
    /// Stays false while the player walks towards the next wave. Update only checks the start
    /// threshold while it is false, so the wave or boss warning starts once.
    /// </summary>
    public bool isStartWave;

    public int totalEnemyWave;
    public int totalKillEnemyWave;
    public int totalKillWave;
    public int maxCombo;
    public int countDash;
    public int countSkill;
    /// <summary>
    /// Experience after PlayerStats' gain bonus, summed by AddTotalExpReward for the end screen.
    /// </summary>
    public int totalExpRewaded;
    public int totalCoinReward;

    private int curCombo;
    private float timeComboAttack;
    /// <summary>
    /// Time.time of the last hit that counted towards the combo.
    /// </summary>
    private float timePeding;
    private bool isCheckTimeCombo;

    private float totalDropRate;
    /// <summary>
    /// Running sums of itemDrops rates, one per entry, filled in Init. A map with more than 50
    /// itemDrops would overrun it.
    /// </summary>
    private float[] dropRateItems = new float[50];

    private int totalWave;

    /// <summary>
    /// Enemies spawned and still alive. Spawning adds them and IncToTalKillWave removes them.
    /// </summary>
    public List<GameObject> listCurEnemies;

    private int countStar;
    /// <summary>
    /// Counts random drops this level. EnemyDeath stops rolling once it reaches 4.
    /// </summary>
    public int countDropedItem;
    private void Awake()
    {
        // Resets the clock, because the end-of-game coroutines leave timeScale at 0.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        if (instance == null)
        {
            instance = this;
        }
        gameState = GameState.Playing;

        EnableMap();
    }

    private void OnEnable()
    {
        // OnEnable runs after Awake and before Start, so Init can rely on wave and map.
        wave = curMap.GetComponent<WaveManager>();
        map = curMap.GetComponent<MapDetail>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void EnableMap()
    {
        BGMap[curPanelSelectMap].SetActive(true);
        GroudMap[curPanelSelectMap].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartWave)
        {
            // A wave starts once the player passes half a camera width beyond the wave's left
            // edge. For example, minPosCam 10 and distanceCam 8 give a threshold of x 14.
            if (playerController.position.x > curWave.minPosCam + cam.distanceCam / 2f)
            {
                // Every wave except a boss map's last one starts at once. The last wave of a boss
                // map goes through the three-second warning first.
                if (curWaveIndex < totalWave - 1 || (curWaveIndex == totalWave - 1 && !map.haveBoss)) 
                {
                    StartNewWave();
                    cam.SetXClamp(curWave.minPosCam, curWave.maxPosCam);
                }
                else
                {
                    cam.SetXClamp(curWave.minPosCam, curWave.maxPosCam);
                    StartCoroutine(StartWarningBoss());
                }
            }
        }

        if (isCheckTimeCombo)
        {
            // Hides the combo text once no hit has come for timeComboAttack seconds.
            if (Time.time - timePeding >= timeComboAttack)
            {
                isCheckTimeCombo = false;
                uiManager.ShowComboAttackText(false);
            }
        }
        
    }

    public void EnemyDeath(Vector3 pos, int coinReward, int soulReward, bool isBoss)
    {
        // A boss rolls countDropBoss times at the boss rate, but each roll is skipped once the
        // level's drop cap of 4 is reached.
        if (isBoss)
        {
            for (int i = 0; i < map.countDropBoss; i++)
            {
                if(countDropedItem < 4)
                    CheckDropItem(new Vector2(pos.x, 2), map.dropRateBoss);
            }
        }
        else
        {
            if(countDropedItem < 4)
                CheckDropItem(new Vector2(pos.x, 2), map.dropRateItem);
        }

        // Adds the gold bonus percentage, truncated. For example, 20 coins with a 15% bonus become
        // 20 + 3 = 23.
        coinReward += (int)(PlayerStats.instance.perIncGoldKillEnemy * coinReward / 100f);

        // Splits the total into the fewest 10, 5 and 1 pickups. For example, 28 gives two 10s, one
        // 5 and three 1s, using coinPref slots 2, 1 and 0.
        int coin10 = coinReward / 10;
        coinReward -= (coin10 * 10);
        int coin5 = coinReward / 5;
        int coin1 = coinReward - (coin5 * 5);

        for (int i = 0; i < coin1; i++)
        {
            pool.ReuseActive(coinPref[0], new Vector2(pos.x, 2), Quaternion.identity);
        }
        for (int i = 0; i < coin5; i++)
        {
            pool.ReuseActive(coinPref[1], new Vector2(pos.x, 2), Quaternion.identity);
        }
        for (int i = 0; i < coin10; i++)
        {
            pool.ReuseActive(coinPref[2], new Vector2(pos.x, 2), Quaternion.identity);
        }

        pool.ReuseActive(soulPref, pos, Quaternion.identity);
        // The soul is spawned as a pickup, but its experience is credited right away.
        instance.AddTotalExpReward(soulReward);
    }

    private void SetStateNewWave()
    {
        isStartWave = false;
        curWaveIndex++;
        // Throws if called past the last wave. EndWave only calls it when another wave remains.
        curWave = wave.listWave[curWaveIndex];
        // Lifts the player's right bound so they can walk on to the next wave's threshold.
        playerController.clampXRight = 1000f;
        totalKillWave = 0;

        totalEnemyWave = 0;
        totalKillEnemyWave = 0;
        // The wave ends when kills reach the sum of its mini-wave counts. For example, mini-waves
        // of 4 and 6 make 10.
        for (int i = 0; i < curWave.miniWaves.Count; i++)
        {
            totalEnemyWave += curWave.miniWaves[i].countEnemy;
        }
    }

    private void StartNewWave()
    {
        isStartWave = true; 
        UIProgressWave.instance.UpdateUITarget(curWaveIndex);
        uiManager.ActiveArrow();
        CountDownAllMiniWave();
    }
    IEnumerator StartWarningBoss()
    {
        // Set before the delay, so Update does not start the coroutine again on every frame during
        // the warning.
        isStartWave = true;
        uiManager.EnableWarning(true);
        UIProgressWave.instance.UpdateUITarget(curWaveIndex);
        yield return new WaitForSeconds(3f);
        StartNewWave();

        uiManager.EnableBossHeathBar(true);
        uiManager.EnableWarning(false);
    }

    private void EndWave()
    {
        if(curWaveIndex < totalWave - 1)
        {
            KillAllEnemyRemain();
            SetStateNewWave();
            uiManager.ActiveArrow();
            // Switches the camera to its EndWave state only when the camera is behind the player.
            if (Camera.main.transform.position.x < playerController.position.x)
            {
                Camera.main.GetComponent<CameraFollow>().cameState = CameState.EndWave;
            }
            cam.clampXRight = 1000f;
        } 
        else
        {
            gameState = GameState.EndGame;
            StartCoroutine(EndMap());
        }    
    }

    /// <summary>
    /// isInit kills count only towards totalKillWave and do not move the wave towards its end. A
    /// boss kill ends the map straight away, whatever remains.
    /// </summary>
    public void IncToTalKillWave(bool isInit, bool isBoss, GameObject go)
    {
        totalKillWave++;
        listCurEnemies.Remove(go);

        if (isInit)
            return;

        totalKillEnemyWave++;

        if (isBoss)
        {
            gameState = GameState.EndGame;
            StartCoroutine(EndMap());
            return;
        }

        // Uses an equality check, so each counted kill must be reported once. A wave whose enemy
        // total is 0 never ends here.
        if (totalKillEnemyWave == totalEnemyWave)
        {
            EndWave();
        }
    }

    private void KillAllEnemyRemain()
    {
        // Goes backwards, so the indices stay valid if Death removes entries from listCurEnemies
        // during the loop.
        for (int i = listCurEnemies.Count - 1; i >= 0; i--)
        {
            listCurEnemies[i].GetComponent<PoolObject>().Death();
        }
    }

    //Mini wave
    private void StartNewMiniWave(MiniWave miniWave)
    {
        StartCoroutine(CountDownInitEnemy(miniWave));
    }

    private void CountDownAllMiniWave()
    {
        for (int i = 0; i < curWave.miniWaves.Count; i++)
        {
            StartCoroutine(CountDownMiniWave(curWave.miniWaves[i]));
        }
    }

    IEnumerator CountDownMiniWave(MiniWave miniWave)
    {
        yield return new WaitForSeconds(miniWave.timeDelaySpawn);
        StartNewMiniWave(miniWave);
    }

    IEnumerator CountDownInitEnemy(MiniWave miniWave)
    {
        // Spawns one enemy every timeRateSpawn seconds. It stops early once the game leaves
        // Playing, so no enemies spawn after the level ends.
        for (int i = 1; i <= miniWave.countEnemy && gameState == GameState.Playing; i++)
        {
            // Random x across the wave's camera range, on the ground line y = 0.
            Vector3 pos = new Vector2(Random.Range(curWave.minPosCam, curWave.maxPosCam), 0);
            GameObject go = pool.ReuseNotActive(map.listEnemies[miniWave.idEnemy], pos, map.listEnemies[miniWave.idEnemy].transform.rotation);
            Entity entity = go.GetComponent<Entity>();

            // The scales are set before SetActive(true), so anything the entity runs when it is
            // enabled sees this mini-wave's values.
            entity.scaleArmor = miniWave.scaleArmor;
            entity.scaleDamage = miniWave.scaleDamage;
            entity.scaleHP = miniWave.scaleHP;
            entity.scaleSpeed = miniWave.scaleSpeed;
            entity.scaleCoin = miniWave.scaleCoin;
            entity.scaleSoul = miniWave.scaleSoul;

            entity.isBorn = false;

            go.SetActive(true);

            listCurEnemies.Add(go);
            yield return new WaitForSeconds(miniWave.timeRateSpawn);
        }
        yield return null;
    } 

    public void CheckDropItem(Vector3 dropPos, float dropRate)
    {
        // On the first map, the first drop of a level is a sure random item, given once ever,
        // based on a stored PlayerPrefs key. It does not count towards countDropedItem.
        if(curIndexMap == 0 && countDropedItem == 0 && !PlayerPrefs.HasKey("xiaofsdmr"))
        {
            int itemIndex = Random.Range(0, map.itemDrops.Count);
            GameObject item = map.listItems[map.itemDrops[itemIndex].id].gameObject;
            Instantiate(item, dropPos, item.transform.rotation);
            PlayerPrefs.SetInt("xiaofsdmr", 1);
            SoundManager.instance.PlayDropItem();

        }
        else if(Random.Range(1, 101) <= dropRate)
        {
            countDropedItem++;
            // Weighted pick over the cumulative bounds. For example, rates 50, 30 and 20 give
            // bounds 50, 80 and 100, so a pick of 65 selects entry 1.
            float pick = Random.Range(1, totalDropRate);
            float prevBound = 0;
            for (int i = 0; i < map.itemDrops.Count; i++)
            {

                if (pick > prevBound && pick <= dropRateItems[i])
                {
                    GameObject item = map.listItems[map.itemDrops[i].id].gameObject;
                    Instantiate(item, dropPos, item.transform.rotation);
                    SoundManager.instance.PlayDropItem();
                    break;
                }
                prevBound = dropRateItems[i];
            }
        }
        
    }
    IEnumerator EndMap()
    {
        // On a boss kill this clears enemies that are still alive before the slow-motion delay.
        KillAllEnemyRemain();
        PlayerProfile.UpdateFBWinMap(curIndexMap, uiManager.curTime);
        TimerManager.instance.SlowMotion();

        // Scaled time, so TimerManager's slow motion stretches this pause.
        yield return new WaitForSeconds(3.5f);

        if (curIndexMap == 29)
        {
            uiManager.ShowEndLevel30(true);
        }

        SoundManager.instance.PlayBGWin();
        // Order matters here. CheckMissions sets countStar and adds the star coins before
        // CheckStar animates them, UpdateReward applies the bonus to that total, and UpdateMap
        // saves the stars.
        ShowEndGamePanel();
        CheckMissions();
        CheckStar();
        UpdateReward();
        UpdateEXP();
        UpdateMap();
        TurnOffAudioEndGame();
        // Pauses the game, so the later wait must use real time or it would never finish.
        Time.timeScale = 0f;

        yield return new WaitForSecondsRealtime(1.5f);
        IAPControl.instance.ShowNativePosAd2();
        Debug.Log("关卡结束界面");
        // A rating prompt replaces the full-screen ad. The first map never shows that ad.
        if (!CheckRateGame())
        {
            if (curIndexMap != 0)
                FullAdsManager.instance.ShowFullAds();
        }

    }



    private bool CheckRateGame()
    {
        // Only on these three map indices, and only while IsRateGame is still 0.
        if (curIndexMap == 1 || curIndexMap == 11 || curIndexMap == 22)
        {
            if (PlayerPrefs.GetInt("IsRateGame") == 0)
            {
                uiManager.ButtonRateGame(true);
                return true;
            }
        }
        return false;
    }
    private void CheckMissions()
    {
        countStar = 0;
        // Passed missions fill result slots from 0 upwards and failed ones from 2 downwards. For
        // example, pass, fail, pass uses slots 0, 2 and 1 and gives two stars.
        int failSlot = 2;
        for (int i = 0; i < 3; i++)
        {
            MissionInGame mission = map.listMissionInGame[i];
            switch (mission.id)
            {
                case 0:
                    if (CheckHPMoreThan(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
                case 1:
                    if (CheckCompleteLevel())
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
                case 2:
                    if (CheckReachCombo(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
                case 3:
                    if (CheckCountDash(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
                case 4:
                    if (CheckCountSkill(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
                case 5:
                    if (CheckTimeComplete(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else {
                        uiManager.UpdateEachMission(mission, false, failSlot);
                        failSlot--;
                    }
                    break;
            }
        }
        // Pays the coin reward for the star count, using index countStar - 1.
        totalCoinReward += map.coinRewardStar[countStar - 1];
    }

    

    private void UpdateReward()
    {
        // Applies the total-coin percentage once to everything gathered. For example, 200 coins
        // with a 10% bonus become 220.
        totalCoinReward += (int)(PlayerStats.instance.perTotalCoinReward * totalCoinReward / 100f);
        PlayerProfile.AddCoin(totalCoinReward);
    }

    private void UpdateMap()
    {
        // A map in state 1 is reported as the new highest level before its state changes to 3.
        if (listMaps.listMaps[curIndexMap].state == 1)
        {
            PlayerProfile.UpdateFBMaxLevel(curIndexMap);
        }
        // Runs on the last map of every 15, such as indices 14 and 29, and calls the selection
        // panel's ClickNext.
        if (curIndexMap % 15 == 14)
        {
            SelectMapPanel.instance.ClickNext();
        }

        listMaps.listMaps[curIndexMap].state = 3; // Da hoan thanh
        // Keeps the best star count across replays.
        if (listMaps.listMaps[curIndexMap].star < countStar)
        {
            listMaps.listMaps[curIndexMap].star = countStar;
        }

        // Moves the next map from state 2 to state 1. A map already in state 3 is left as it is.
        if (listMaps.listMaps[curIndexMap + 1].state == 2)
        {
            listMaps.listMaps[curIndexMap + 1].state = 1;
        }


        PlayerProfile.SaveMaps(listMaps);
    }

    public void CheckStar()
    {
        // Zero stars plays no wing animation.
        switch (countStar)
        {
            case 1:
                wing_Animator.Play("Intro1", 0, 0f);
                break;
            case 2:
                wing_Animator.Play("Intro2", 0, 0f);
                break;
            case 3:
                wing_Animator.Play("Intro3", 0, 0f);
                break;
        }
    }

    private void UpdateEXP()
    {
        if(playerManager.isLevelUp)
        {
            uiManager.ShowLevelUp(true);
            uiManager.SetValueLevelUp(playerManager.playerData);
        }

        // Experience needed at the current level is baseExp + (baseExp + level) × level. For
        // example, baseExp 100 at level 2 needs 100 + 102 × 2 = 304.
        int maxValueExp = playerManager.data.baseExp + (playerManager.data.baseExp + playerManager.playerData.level) * playerManager.playerData.level;
        uiManager.UpdateLevelEXP(playerManager.playerData.level, totalExpRewaded, maxValueExp, PlayerProfile.GetEXP());
    }
    
    private void ShowEndGamePanel()
    {
        uiManager.EndGame();
    }
    
    public void IncCombo()
    {
        // Hiding the text and showing it again restarts its display on every hit.
        uiManager.ShowComboAttackText(false);
        uiManager.ShowComboAttackText(true);
        // A gap longer than timeComboAttack starts a new combo at 1. Otherwise the hit extends the
        // current one.
        if(Time.time - timePeding > timeComboAttack)
        {
            curCombo = 0;
        }
        curCombo++;

        if(curCombo > maxCombo)
        {
            maxCombo = curCombo;
        }

        isCheckTimeCombo = true;
        timePeding = Time.time;

        uiManager.UpdateComboAttack(curCombo);
    }

    public void IncDash()
    {
        countDash++;
    }

    public void IncSkill()
    {
        countSkill++;
    }

    public void AddTotalCoinReward(int amount)
    {
        totalCoinReward += amount;
    }

    public void AddTotalExpReward(int amount)
    {
        // Scales by (100 + perExpGain) percent, truncated. For example, 50 experience with a 20%
        // gain gives 120 × 50 / 100 = 60.
        int exp = (int)(((PlayerStats.instance.perExpGain + 100) * amount) / 100f);
        totalExpRewaded += exp;
        playerManager.UpdateExp(exp);
    }

    private bool CheckHPMoreThan(int value)
    {
        return playerManager.CheckHPMoreThan(value);
    }

    private bool CheckCompleteLevel()
    {
        return true;
    }
    private bool CheckReachCombo(int value)
    {
        return maxCombo >= value;
    }
    private bool CheckCountDash(int value)
    {
        return countDash >= value;
    }
    private bool CheckCountSkill(int value)
    {
        return countSkill >= value;
    }
    private bool CheckTimeComplete(int value)
    {
        // Passes when the level's elapsed time in uiManager.curTime is at most the mission value.
        return uiManager.curTime <= value;
    }

    /// <summary>
    /// Started from outside this class. Unlike a win, it pays the gathered coins with no star
    /// reward and marks every mission as failed.
    /// </summary>
    public IEnumerator FailedGame()
    {
        gameState = GameState.EndGame;
        PlayerProfile.UpdateFBTotalLose(curIndexMap, uiManager.curTime);
        SoundManager.instance.PlayBGLose();
        TimerManager.instance.SlowMotion();
        yield return new WaitForSeconds(2.5f);
        UpdateReward();
        ShowFailedGamePanel();
        ShowMissions();
        TurnOffAudioEndGame();
        playerController.enabled = false;
        Time.timeScale = 0f;
        // Real time, because timeScale was just set to 0.
        yield return new WaitForSecondsRealtime(1.5f);
        FullAdsManager.instance.ShowFullAds();

    }
    private void ShowMissions()
    {
        // Every mission is shown as failed in its own slot i.
        for (int i = 0; i < 3; i++)
        {
            MissionInGame mission = map.listMissionInGame[i];
            switch (mission.id)
            {
                case 0:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                case 1:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                case 2:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                case 3:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                case 4:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                case 5:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
            }
        }
    }

    private void ShowFailedGamePanel()
    {
        uiManager.FailedGame();
    }

    private void Init()
    {
        SoundManager.instance.PlayBGMusic();
        pool = PoolManager.instance;
        cam = CameraFollow.instance;
        playerController = PlayerController.instance;
        playerManager = PlayerManager.instance;
        uiManager = UIGamePlayManager.instance;

        PlayerProfile.UpdateFBStartLevel(curIndexMap);

        InitPoolEnemies();

        wing_Animator = uiManager.wingWin.GetComponent<Animator>();

        // Begins at -1, so SetStateNewWave below advances it to the first wave.
        curWaveIndex = -1;
        totalWave = wave.listWave.Count;
        UIProgressWave.instance.UpdateTotalWave(totalWave);

        timeComboAttack = playerManager.data.timeMissionCombo;

        // Prepares wave 0 but does not start it. Update starts it when the player reaches the
        // threshold.
        SetStateNewWave();

        // Stops the camera half a camera width before the wave's right edge.
        cam.clampXRight = curWave.maxPosCam - cam.distanceCam / 2f;

        // random item

        for (int i = 0; i < map.itemDrops.Count; i++)
        {
            // Builds the cumulative bounds that CheckDropItem searches. The last bound equals
            // totalDropRate.
            totalDropRate += map.itemDrops[i].dropRate;
            dropRateItems[i] = totalDropRate;
        }
    }

    private void InitPoolEnemies()
    {
        // Indexed like map.listEnemies, because MiniWave.idEnemy points into that list.
        int[] maxCountPerEnemy = new int[map.listEnemies.Count];

        for (int i = 0; i < wave.listWave.Count; i++)
        {
            Wave curWave = wave.listWave[i];
            for (int j = 0; j < curWave.miniWaves.Count; j++)
            {
                MiniWave miniWave = curWave.miniWaves[j];
                // Each pool is sized to the largest single mini-wave of that type, not the sum.
                // For example, mini-waves of 5 and 8 of one type give a pool of 8.
                if (miniWave.countEnemy > maxCountPerEnemy[miniWave.idEnemy])
                {
                    maxCountPerEnemy[miniWave.idEnemy] = miniWave.countEnemy;
                }
            }
        }


        int maxCountSpiderChild = 0;
        int maxMaokaiChild = 0;

        for (int i = 0; i < maxCountPerEnemy.Length; i++)
        {
            if (maxCountPerEnemy[i] == 0)
                continue;

            // The switches below go by the entity's own id, not by its list index.
            int id = map.listEnemies[i].GetComponent<Entity>().id;

            switch (id)
            {
                // Ids 6 and 8 get no pool of their own. They only feed the child pools below.
                case 6:
                    break;

                case 8:
                    break;

                default:
                    pool.CreatePool(map.listEnemies[i], maxCountPerEnemy[i]);

                    break;
            }
            switch (id)
            {
                case 4:
                    pool.CreatePoolSkillEnemy5(maxCountPerEnemy[i] + 2);
                    pool.CreatePoolAttackEnemy5(maxCountPerEnemy[i] + 2);
                    break;

                case 5:
                    pool.CreatePoolArrow(maxCountPerEnemy[i]);
                    break;

                case 6:
                    if (maxCountPerEnemy[i] > maxCountSpiderChild)
                    {
                        maxCountSpiderChild = maxCountPerEnemy[i];
                    }
                    break;

                case 7:
                    // An id 7 enemy reserves eight spider children each. For example, 3 of them
                    // need 24.
                    if (maxCountPerEnemy[i] * 8 > maxCountSpiderChild)
                    {
                        maxCountSpiderChild = maxCountPerEnemy[i] * 8;
                    }

                    pool.CreatePoolSpiderSilk(maxCountPerEnemy[i]);
                    break;

                case 8:
                    // Maokai children are summed over ids 8 and 9 rather than maxed.
                    maxMaokaiChild += maxCountPerEnemy[i];
                    break;

                case 9:
                    maxMaokaiChild += maxCountPerEnemy[i];
                    break;

                case 11:
                    pool.CreatePoolBossStone(maxCountPerEnemy[i] * 8);
                    break;

                case 12:
                    if (12 > maxCountSpiderChild)
                    {
                        maxCountSpiderChild = 12;
                    }
                    break;

                default:
                    continue;
            }
        }

        if (maxCountSpiderChild != 0)
        {
            pool.CreatePoolSpiderChild(maxCountSpiderChild);
        }

        if (maxMaokaiChild != 0)
        {
            pool.CreatePoolMaokaiChild(maxMaokaiChild);
        }
    }

    private void TurnOffAudioEndGame()
    {
        // Finds every active object tagged Enemy and deactivates it.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].SetActive(false);
        }
        playerController.enabled = false;
        playerController.GetComponent<AudioSource>().enabled = false;
    }

    private void OnApplicationQuit()
    {
        PlayerProfile.UpdateFBLifeTime("quit_game");
        Notification.NotifiWhenQuitGame();
    }

    private void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            PlayerProfile.UpdateFBLifeTime("pause_game");
            Notification.NotifiWhenQuitGame();
        }
        else
        {
            // Resets TapToStart.timeStartPlay when the game resumes, and cancels the notifications
            // set on pause.
            TapToStart.timeStartPlay = Time.time;
            Notification.CancelAll();
        }
    }
}
