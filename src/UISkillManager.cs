/*
 * Drives the skill and passive upgrade panel: the player picks one of four skills or three
 * passives, sees its level pips, stats and cost, and spends skill points or coins to raise it.
 * Selection handlers set isSelectSkill, the current index and the current Skill or Passive, then
 * refresh pips, texts and the upgrade button through shared helpers. ButtonUpgrade sends the click
 * to the skill or passive path, which checks funds and the player-level cap, updates
 * PlayerProfile, then redraws and plays effects. Start reads passive cost data from
 * MainMenuManager.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkillManager : MonoBehaviour
{
    public static UISkillManager instance;
    [SerializeField] Transform uiMain, uiBack;
    [SerializeField] Transform[] skills;
    [SerializeField] Transform[] passives;
    [SerializeField] Image[] listLevelUpgrade;
    [SerializeField] Sprite[] listImgSkill;
    [SerializeField] Sprite[] listImgPassive;
    [SerializeField] Image inforImg;
    [SerializeField] Image BGInforImg;
    [SerializeField] Sprite inforBGSKill;
    [SerializeField] Sprite inforBGPassive;
    [SerializeField] Sprite spriteSkillPoint;
    [SerializeField] Sprite spriteCoin;
    /// <summary>
    /// Sprite drawn on level pips: the skill-point sprite while a skill is selected, the coin
    /// sprite while a passive is selected.
    /// </summary>
    Sprite curSpriteUpgrade;
    [SerializeField] Text txtSkillPoint, txtNameUpgrade, txtDesUpgrade, txtInforUpgrade, txtValueNeedUpgrade;
    [SerializeField] GameObject btnUpgradeEnable, effectUpgradeIcon;
    [SerializeField] AudioClip clipUpgradeSuccess, clipUpgradeSuccess2, clipUpgradeError;
    PassiveUpgrade passiveData;
    [SerializeField] Animator anim;
    [SerializeField] GameObject fxLevelUp;
    Skill curSkill;
    Passive curPassive;
    int curSelectIndexSKill, curSelectIndexPassive;
    public Player data;
    /// <summary>
    /// Starts true so the first draw shows skill 0, matching curSelectIndexSKill's default of 0.
    /// </summary>
    bool isSelectSkill = true;
    private void Awake()
    {
        // Only the first instance registers; later copies leave the static reference untouched.
        if (instance == null)
        {
            instance = this;
        }
    }
    private void OnEnable()
    {
        // Refreshed on every enable so the point count is current each time the panel reopens.
        txtSkillPoint.text = PlayerProfile.GetSkillPoint() + string.Empty;
        fxLevelUp.SetActive(false);
    }
    void Start()
    {
        // Cached before any passive is selected, because passive costs are read from it.
        passiveData = MainMenuManager.instance.passiveData;
        ScaleUI();
        InitUI();
        ChangeUI();
    }
    void ScaleUI()
    {
        // Only wide screens are adjusted, e.g. 2340x1080 gives 2.17 and is shrunk, while 1920x1080
        // gives 1.78 and is left as is.
        if ((float)Screen.width / (float)Screen.height > 1.8f)
        {
            uiMain.localScale = new Vector3(0.95f, 0.9f, 1f);
            uiMain.GetComponent<RectTransform>().localPosition = new Vector3(0, -67, 0);
            uiBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(120, -75, 0);
        }
    }
    void InitUI()
    {
        curSkill = PlayerProfile.listSkills.listSkills[0];
        curPassive = PlayerProfile.listPassives.listPassives[0];
        curSpriteUpgrade = spriteSkillPoint;
        UpdateImgLevelUpgrade(curSkill.level);
        UpdateBtnUpgrade(curSkill.level);
        // Assumes the profile and the UI arrays hold at least four skills and three passives; only
        // the first three indices have a passive slot.
        for (int i = 0; i < 4; i++)
        {
            Skill sk = PlayerProfile.listSkills.listSkills[i];
            UpdateTextLevel(skills[i].GetChild(3).GetComponent<Text>(), sk.level);
            if (i < 3)
            {
                Passive p = PlayerProfile.listPassives.listPassives[i];
                UpdateTextLevel(passives[i].GetChild(3).GetComponent<Text>(), p.level);
            }
            UpdateTextInfor(curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[0]);
        }
    }
    void UpdateTextInfor(string name, string des)
    {
        txtNameUpgrade.text = name;
        txtDesUpgrade.text = des;
        // Passives reuse the description text, so txtDesUpgrade is reset to des above before the
        // rate is appended, keeping it from growing on repeated calls.
        if (isSelectSkill)
        {
            string info;
            // Skill 1 shows three hits offset from perDmg, e.g. perDmg 20 gives 130%, 140% and
            // 170%; cooldown is rounded to two decimals, so 3.456 shows as 3.46.
            if (curSelectIndexSKill == 1)
                info = "- 伤害: <color=#FD5439>" + (curSkill.perDmg + 110f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color>, " +
                    "<color=#FD5439>" + (curSkill.perDmg + 120f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color>, " +
                    "<color=#FD5439>" + (curSkill.perDmg + 150f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color> 大斜劈" +
                    "\n- 冷却时间: <color=#38E1FF>" + Mathf.Round(curSkill.timeCoolDown * 100f) / 100f + "s</color>" + " <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            else if (curSelectIndexSKill == 0)
                info = "- 冷却时间: <color=#38E1FF>" + Mathf.Round(curSkill.timeCoolDown * 100f) / 100f + "s</color>" + " <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            else
                info = "- 伤害: <color=#FD5439>" + curSkill.perDmg + "%</color> <color=#7EEE3B>(+" + 5 + " %)</color> " +
                    "\n- 冷却时间: <color=#38E1FF>" + Mathf.Round(curSkill.timeCoolDown * 100f) / 100f + "s</color>" + " <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            txtInforUpgrade.text = info;
        }
        else
        {
            txtDesUpgrade.text += " <color=#FD5439>" + curPassive.perRate + "%</color> <color=#7EEE3B>(+" + curPassive.perRateUpgrade + "%)</color>";
            txtInforUpgrade.text = string.Empty;
        }
    }
    void UpdateTextValueUpgrade(string value)
    {
        txtValueNeedUpgrade.text = value;
    }
    public void ButtonSkill(int index)
    {
        isSelectSkill = true;
        // The old highlight is cleared before the index changes, otherwise the previous slot would
        // stay marked.
        skills[curSelectIndexSKill].GetChild(2).gameObject.SetActive(false);
        curSelectIndexSKill = index;
        curSkill = PlayerProfile.listSkills.listSkills[index];
        // Set before UpdateImgLevelUpgrade so the pips are drawn with the skill-point sprite.
        curSpriteUpgrade = spriteSkillPoint;
        skills[index].GetChild(2).gameObject.SetActive(true);
        passives[curSelectIndexPassive].GetChild(2).gameObject.SetActive(false);
        BGInforImg.sprite = inforBGSKill;
        inforImg.sprite = listImgSkill[index];
        UpdateImgLevelUpgrade(curSkill.level);
        UpdateTextInfor(curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[curSelectIndexSKill]);
        UpdateBtnUpgrade(curSkill.level);
        MainMenuManager.instance.PlayAudioButton();
    }
    void UpdateBtnUpgrade(int level)
    {
        // Level 20 is the cap; at or above it the button hides and the cost reads MAX.
        if (level < 20)
        {
            btnUpgradeEnable.SetActive(true);
            // Passive cost for the next level is indexed by current level minus one, so a level 1
            // passive reads level[0].
            if (isSelectSkill) UpdateTextValueUpgrade("-" + curSkill.pointUpgrade);
            else UpdateTextValueUpgrade("-" + passiveData.listPassiveUpgrade[curSelectIndexPassive].level[curPassive.level - 1]);
        }
        else
        {
            UpdateTextValueUpgrade("MAX");
            btnUpgradeEnable.SetActive(false);
        }
        // Child 0 is shown for skills and child 1 for passives, so the cost icon follows the
        // selection.
        btnUpgradeEnable.transform.GetChild(0).gameObject.SetActive(isSelectSkill);
        btnUpgradeEnable.transform.GetChild(1).gameObject.SetActive(!isSelectSkill);
    }
    public void ButtonUpgrade()
    {
        if (isSelectSkill) UpgradeSkill();
        else UpgradePassive();
    }
    void UpgradeSkill()
    {
        // Funds are checked first, then the player-level cap; either failure returns before
        // anything is spent.
        if (PlayerProfile.GetSkillPoint() < curSkill.pointUpgrade)
        {
            LoadingScene.instance.PopUp("技能点不足");
            MainMenuManager.instance.PlayAudio(clipUpgradeError);
            MainMenuManager.instance.Notifi("点数不足", "你可以通过升级来获得技能点.");
            return;
        }
        if (curSkill.level >= PlayerStats.playerData.level)
        {
            LoadingScene.instance.PopUp("技能等级不超过玩家等级");
            return;
        }
        // Points are spent before the profile upgrade, and the displayed total and red dot are
        // refreshed inside UpdateSkillPonit.
        UpdateSkillPonit(-curSkill.pointUpgrade);
        PlayerProfile.UpgradeSkill(curSelectIndexSKill);
        // Reads curSkill.level as the raised level: all pips but the newest are drawn, and the
        // newest at index level-1 is revealed after the effect, e.g. level 5 shows pips 0 to 3 and
        // pip 4 appears 0.15 s later.
        UpdateImgLevelUpgrade(curSkill.level - 1);
        ShowEffectUpgradeIcon(listLevelUpgrade[(curSkill.level - 1)].gameObject);
        UpdateTextLevel(skills[curSelectIndexSKill].GetChild(3).GetComponent<Text>(), curSkill.level);
        UpdateBtnUpgrade(curSkill.level);
        UpdateTextInfor(curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[curSelectIndexSKill]);
        // Turning the object off then on restarts its effect even if it is still playing.
        fxLevelUp.SetActive(false);
        fxLevelUp.SetActive(true);
        MainMenuManager.instance.PlayAudio(clipUpgradeSuccess);
    }
    void UpdateImgLevelUpgrade(int level)
    {
        // All pips are hidden first so a lower level than the previous selection leaves no stale
        // pips; level must not exceed listLevelUpgrade.Length.
        for (int i = 0; i < listLevelUpgrade.Length; i++)
        {
            listLevelUpgrade[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < level; i++)
        {
            listLevelUpgrade[i].gameObject.SetActive(true);
            listLevelUpgrade[i].sprite = curSpriteUpgrade;
        }
    }
    void UpdateSkillPonit(int amount)
    {
        PlayerProfile.AddSkillPoint(amount);
        txtSkillPoint.text = PlayerProfile.GetSkillPoint() + string.Empty;
        MainMenuManager.instance.ShowRedDotSkill();
    }
    void UpdateTextLevel(Text txt, int level)
    {
        if (level < 20)
        {
            // Shows e.g. level 7 as a green 7 followed by / 20.
            txt.text = "<color=#00ff00ff>" + level + "</color> / " + 20;
        }
        else
        {
            txt.text = "<color=#00ff00ff>MAX</color>";
        }
    }
    public void ButtonPassive(int index)
    {
        isSelectSkill = false;
        // Clears the previous passive highlight before switching, and below also hides the skill
        // highlight so only one slot is marked.
        passives[curSelectIndexPassive].GetChild(2).gameObject.SetActive(false);
        curSelectIndexPassive = index;
        curPassive = PlayerProfile.listPassives.listPassives[index];
        // Coin sprite is set before drawing pips so passive levels show coins.
        curSpriteUpgrade = spriteCoin;
        passives[index].GetChild(2).gameObject.SetActive(true);
        skills[curSelectIndexSKill].GetChild(2).gameObject.SetActive(false);
        inforImg.sprite = listImgPassive[index];
        BGInforImg.sprite = inforBGPassive;
        UpdateImgLevelUpgrade(curPassive.level);
        UpdateTextInfor(curPassive.name, ConstManager.DATA_DESCRIPTION_PASSIVE[curSelectIndexPassive]);
        UpdateBtnUpgrade(curPassive.level);
        MainMenuManager.instance.PlayAudioButton();
    }
    void UpgradePassive()
    {
        // Cost of the next level, read before the upgrade so the amount charged matches the
        // current level.
        int value = passiveData.listPassiveUpgrade[curSelectIndexPassive].level[curPassive.level - 1];
        if (PlayerProfile.GetCoin() < value)
        {
            LoadingScene.instance.PopUp("金币不足");
            MainMenuManager.instance.PlayAudio(clipUpgradeError);
            return;
        }
        if (curPassive.level >= PlayerStats.playerData.level)
        {
            LoadingScene.instance.PopUp("被动技能等级不超过玩家等级");
            return;
        }
        PlayerProfile.UpgradePassive(curSelectIndexPassive);
        // Same pip reveal as the skill path: the newest pip at level-1 is shown after the effect
        // delay.
        UpdateImgLevelUpgrade(curPassive.level - 1);
        ShowEffectUpgradeIcon(listLevelUpgrade[(curPassive.level - 1)].gameObject);
        UpdateTextLevel(passives[curSelectIndexPassive].GetChild(3).GetComponent<Text>(), curPassive.level);
        UpdateBtnUpgrade(curPassive.level);
        UpdateTextInfor(curPassive.name, ConstManager.DATA_DESCRIPTION_PASSIVE[curSelectIndexPassive]);
        // Coins are deducted after the profile upgrade and redraw, using the cost captured before
        // the level changed.
        UpdateCoin(-value);
        fxLevelUp.SetActive(false);
        fxLevelUp.SetActive(true);
        MainMenuManager.instance.PlayAudio(clipUpgradeSuccess2);
    }
    void UpdateCoin(int amount)
    {
        PlayerProfile.AddCoin(amount);
        // Refreshes the main menu coin display after the profile changes.
        MainMenuManager.instance.SetUICoin();
    }
    void ShowEffectUpgradeIcon(GameObject levelIcon)
    {
        // Toggling restarts the effect; it is then placed 0.3 world units below the pip with z set
        // to 0.
        effectUpgradeIcon.SetActive(false);
        effectUpgradeIcon.SetActive(true);
        Vector3 position = levelIcon.transform.position;

        effectUpgradeIcon.transform.position = new Vector3(position.x, position.y - .3f, 0);
        StartCoroutine(ShowImgIconUpgrade(levelIcon));
    }
    IEnumerator ShowImgIconUpgrade(GameObject go)
    {
        // Short delay lets the effect play before the pip appears with the current upgrade sprite.
        yield return new WaitForSeconds(.15f);
        go.GetComponent<Image>().sprite = curSpriteUpgrade;
        go.SetActive(true);
    }
    public void CloseAnim()
    {
        // Plays the Close state from its first frame on layer 0.
        anim.Play("Close", 0, 0f);
        MainMenuManager.instance.PlayAudioButton();
    }
    public void Close()
    {
        // Hiding the panel means OnEnable refreshes the point text and resets the level-up effect
        // when it is shown again.
        gameObject.SetActive(false);
    }
    void ChangeUI()
    {
        // All three detail texts borrow the main menu stamina text's font, with fixed sizes.
        txtInforUpgrade.font = MainMenuManager.instance.txtStamina.font;
        txtInforUpgrade.fontSize = 26;
        txtNameUpgrade.font = MainMenuManager.instance.txtStamina.font;
        txtNameUpgrade.fontSize = 30;
        txtDesUpgrade.font = MainMenuManager.instance.txtStamina.font;
        txtDesUpgrade.fontSize = 26;
    }
}
