/*
 * Drives the in-level HUD and the end-of-level screens through one scene-wide instance set in
 * Awake: a play clock that ticks only while GamePlayManager reports Playing, combo text, a timed
 * arrow, warning and boss bar toggles, and mission, level-up and exp readouts. Damage and heal
 * numbers go through FloatingPop, which takes a text from the pool Start built for that prefab,
 * sets it and lets a coroutine float it upward and then switch it off. EndGame and FailedGame open
 * the shared end panel with its win or loss part, and ButtonNextMap hands over to SelectMapPanel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayManager : MonoBehaviour
{
    public static UIGamePlayManager instance;

    /// <summary>
    /// Whole seconds of play, counted while the level is being played.
    /// </summary>
    public int curTime;
    public GameObject wingWin;

    [SerializeField] private Text txtTime;
    [SerializeField] private Text txtCombo;
    [SerializeField] private GameObject arrow;
    [SerializeField] private float timeArrow;
    [SerializeField] private GameObject warning;
    [SerializeField] private GameObject bossHealthBar;

    // panelEndGame holds the mission rows and the buttons; panelWin (wings, level and exp) shows on
    // a win, panelFailed on a loss.
    [SerializeField] private GameObject panelEndGame;
    [SerializeField] private GameObject panelWin;
    [SerializeField] private GameObject panelFailed;
    [SerializeField] private GameObject panelEndLevel30;
    [SerializeField] private GameObject panelRateGame;
    [SerializeField] private Text[] txtMissions;
    [SerializeField] private Image[] imgMissions;
    [SerializeField] private Sprite spritePassed;
    [SerializeField] private Sprite spriteFailed;

    [SerializeField] private GameObject panelLevelUp;
    [SerializeField] private Text txtLevelUp;
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtExpReward;
    [SerializeField] private Image expBar;

    // Health, player hit, block, enemy hit, enemy crit; texts on a world-space canvas.
    [SerializeField] private GameObject[] floatingPrefs;
    [SerializeField] private Transform canvasFloating;
    [SerializeField] private int sizePoolFloating;
    [SerializeField] private float timeFloating;
    [SerializeField] private float speedFloating;

    /// <summary>
    /// Holds the fractional seconds that curTime is truncated from each frame; in any state but
    /// Playing the sum simply stops.
    /// </summary>
    private float timePlay;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < floatingPrefs.Length; i++)
        {
            // One pool per floating prefab, each of sizePoolFloating texts under canvasFloating,
            // so the FloatingPop methods can pick a pool by prefab.
            PoolManager.instance.CreatePoolUI(floatingPrefs[i], sizePoolFloating, canvasFloating);
        }
    }

    private void Update()
    {
        if (GamePlayManager.instance.gameState == GameState.Playing)
        {
            timePlay += Time.deltaTime;
            curTime = (int)timePlay;
            // Two-digit minutes and seconds: 125.7 s gives curTime 125 and "02:05"; from 100
            // minutes on the minutes part widens to three digits.
            txtTime.text = (curTime / 60).ToString("00") + ":" + (curTime % 60).ToString("00");
        }
    }

    public void ShowComboAttackText(bool check)
    {
        txtCombo.gameObject.SetActive(check);
    }

    public void UpdateComboAttack(int combo)
    {
        txtCombo.text = combo + " 连击";
    }

    public void ActiveArrow()
    {
        StartCoroutine(ShowArrow());
    }

    /// <summary>
    /// Each call runs its own timer, so with overlapping calls the first timer to end hides the
    /// arrow while a later one is still running.
    /// </summary>
    IEnumerator ShowArrow()
    {
        arrow.SetActive(true);
        yield return new WaitForSeconds(timeArrow);
        arrow.SetActive(false);
    }

    public void EnableWarning(bool check)
    {
        warning.SetActive(check);
    }

    public void EnableBossHeathBar(bool check)
    {
        bossHealthBar.SetActive(check);
    }

    public void ShowEndLevel30(bool check)
    {
        panelEndLevel30.SetActive(check);
    }

    public void ButtonRateGame(bool check)
    {
        panelRateGame.SetActive(check);
    }

    public void EndGame()
    {
        panelEndGame.SetActive(true);
        panelWin.SetActive(true);
    }

    public void FailedGame()
    {
        panelEndGame.SetActive(true);
        panelFailed.SetActive(true);
    }

    public void UpdateEachMission(MissionInGame mission, bool isPassed, int index)
    {
        // Built as InforMapManager shows it: mission id 1 has no value.
        Mission text = GamePlayManager.curMap.GetComponent<MapDetail>().listMission[mission.id];
        // mission.id must be a valid index into the current map's listMission, and index must fit
        // both txtMissions and imgMissions.
        if (mission.id != 1)
        {
            // E.g. name1 "Kill", value 5 and name2 " enemies" give "Kill 5 enemies"; any space
            // after the value has to come from name2.
            txtMissions[index].text = text.name1 + " " + mission.value + text.name2;
        }
        else
        {
            txtMissions[index].text = text.name1 + text.name2;
        }
        imgMissions[index].sprite = isPassed ? spritePassed : spriteFailed;
    }

    public void UpdateEachMissionFailed(MissionInGame mission, int index)
    {
        // Same row text, always with the failed sprite.
        UpdateEachMission(mission, false, index);
    }

    public void ShowLevelUp(bool check)
    {
        panelLevelUp.SetActive(check);
        if (check)
        {
            SoundManager.instance.PlayLevelUp();
        }
    }

    public void SetValueLevelUp(PlayerData data)
    {
        txtLevelUp.text = "等级 " + data.level + "\n攻击 " + data.damage + "\n生命 " + data.health + "\n护甲 " + data.armor;
    }

    public void UpdateLevelEXP(int level, int expReward, int maxExp, int curExp)
    {
        txtLevel.text = "等级 " + level;
        txtExpReward.text = "经验 +" + expReward;
        // The float cast keeps the fraction: curExp 30 of maxExp 120 fills 0.25 instead of the
        // integer result 0.
        expBar.fillAmount = (float)curExp / maxExp;
    }

    public void FloatingPopHealth(Vector3 pos, string text)
    {
        FloatingPop(floatingPrefs[0], pos, text);
    }

    public void FloatingPopPlayer(Vector3 pos, string text)
    {
        FloatingPop(floatingPrefs[1], pos, text);
    }

    public void FloatingPopPlayerBlock(Vector3 pos, string text)
    {
        FloatingPop(floatingPrefs[2], pos, text);
    }

    public void FloatingPopEnemy(Vector3 pos, string text)
    {
        FloatingPop(floatingPrefs[3], pos, text);
    }

    public void FloatingPopEnemyCrit(Vector3 pos, string text)
    {
        FloatingPop(floatingPrefs[4], pos, text);
    }

    /// <summary>
    /// Shows nothing when every text of that pool is in use.
    /// </summary>
    private void FloatingPop(GameObject prefab, Vector3 pos, string text)
    {
        GameObject go = PoolManager.instance.ReuseActive(prefab, pos, Quaternion.identity);
        if (go != null)
        {
            go.GetComponent<Text>().text = text;
            StartCoroutine(MoveFloating(go.transform));
        }
    }

    IEnumerator MoveFloating(Transform floating)
    {
        float time = 0;
        // Rises speedFloating units per second until timeFloating seconds have passed, e.g. speed
        // 2 for 0.5 s lifts it about 1 unit; turning it off at the end leaves it free for a later
        // pop.
        while (time < timeFloating)
        {
            floating.position += Vector3.up * speedFloating * Time.deltaTime;
            time += Time.deltaTime;
            yield return null;
        }
        floating.gameObject.SetActive(false);
    }

    public void ButtonNextMap()
    {
        // The map index moves on before the info panel opens, and the flag is set first;
        // EnableInforMap clears it only when closing.
        GamePlayManager.curIndexMap++;
        SelectMapPanel.isClickNext = true;
        SelectMapPanel.instance.EnableInforMap(true);
    }
}
