/*
 * Fills the map information panel each time it is enabled. It first rewrites the English map and
 * mission texts of every map to Chinese. It then makes the map at GamePlayManager.curIndexMap
 * current by pointing the MapDetail and WaveManager statics at it, and draws that map's enemies,
 * drop rewards, three missions and earned stars from MapDetail.instance and
 * GamePlayManager.listMaps. The Fight button spends stamina and loads gameplay, unless the
 * inventory is near full; in that case a warning panel is shown once first. Awake translates the
 * warning panel's texts before it is ever shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InforMapManager : MonoBehaviour
{
    /// <summary>
    /// Enemy icon slots. Up to five are filled, so five entries are needed whenever a map lists
    /// five or more enemies.
    /// </summary>
    [SerializeField] Image[] listImgEnemies;
    /// <summary>
    /// Reward icon slots. The first child of each one must hold five star objects, which
    /// DisplayListDropReward toggles.
    /// </summary>
    [SerializeField] Image[] listImgItems;
    /// <summary>
    /// Indexed by curPanelSelectMap, so there is one sprite per group of fifteen maps;
    /// spriteNamePanel is indexed the same way.
    /// </summary>
    [SerializeField] Sprite[] imgBoss; // sprite chua name boss
    [SerializeField] Image imgBossPanel;
    [SerializeField] Sprite[] spriteNamePanel; // sprite chua name panel
    [SerializeField] Image imgNamePanel;
    [SerializeField] Text[] listTextMission;
    /// <summary>
    /// Indexed by detail.indexRandomItem when the map has a random reward.
    /// </summary>
    [SerializeField] Sprite[] imgRandomItem;
    [SerializeField] Text mapName;
    /// <summary>
    /// Parent of the three star objects that show how many stars the current map has earned.
    /// </summary>
    [SerializeField] Transform goldStar;
    [SerializeField] GameObject uiFullSlot;
    MapDetail detail;
    ListMap listMap;
    /// <summary>
    /// Static, so while it stays true the full-inventory warning is skipped on every opening of the
    /// panel.
    /// </summary>
    public static bool isShowFullSlotInventory;


    private void OnEnable()
    {
        // Translation runs before mapName.text is copied from MapDetail below, so the shown name
        // is already converted.
        ChangeMission();

        ChangeUI(mapName.gameObject);

        //change curMap
        GamePlayManager.curMap = SelectMapPanel.instance.listInforMap[GamePlayManager.curIndexMap];
        // Every fifteen maps share one panel index. For example, curIndexMap 17 gives 17 / 15 = 1,
        // which selects imgBoss[1] and spriteNamePanel[1].
        GamePlayManager.curPanelSelectMap = GamePlayManager.curIndexMap / 15;
        // SetInstance points the static instances at this map's components. detail is read from
        // MapDetail.instance right after, so this call must come first.
        GamePlayManager.curMap.GetComponent<MapDetail>().SetInstance();
        GamePlayManager.curMap.GetComponent<WaveManager>().SetInstance();

        detail = MapDetail.instance;
        listMap = GamePlayManager.listMaps;
        //chuyen name map
        mapName.text = detail.mapName;
        Debug.Log("任务字体 " + mapName.fontSize);
        mapName.fontSize = 55;

        DisplayListEnemies();

        DisplayListDropReward();

        DisplayListTextMission();

        DisplayStar();
    }

    void DisplayListEnemies()
    {
        //change img name boss && panel
        imgBossPanel.sprite = imgBoss[GamePlayManager.curPanelSelectMap];
        imgNamePanel.sprite = spriteNamePanel[GamePlayManager.curPanelSelectMap];
        imgNamePanel.SetNativeSize();
        //chuyen listEnemies
        int curEnemy = detail.listEnemies.Count - 1;
        int maxEnemy;
        // Every slot is hidden first, so slots left over from a map with more enemies don't stay
        // visible.
        for (int i = 0; i < listImgEnemies.Length; i++)
        {
            listImgEnemies[i].gameObject.SetActive(false);
        }
        if (detail.listEnemies.Count < 5)
        {
            maxEnemy = detail.listEnemies.Count;
        }
        else
        {
            maxEnemy = 5;
        }
        for (int i = 0; i < maxEnemy; i++)
        {
            listImgEnemies[i].gameObject.SetActive(true);
            listImgEnemies[i].sprite = detail.listEnemies[curEnemy - i].GetComponent<Entity>().image;
        }
    }

    void DisplayListDropReward()
    {
        //reset lsitImgRewards 
        int curReward;
        // Every reward slot is hidden first, then at most five are shown, in list order.
        for (int i = 0; i < listImgItems.Length; i++)
        {
            listImgItems[i].gameObject.SetActive(false);
        }
        if (detail.listItems.Count < 5)
        {
            curReward = detail.listItems.Count;
        }
        else
        {
            curReward = 5;
        }
        for (int i = 0; i < curReward; i++)
        {
            listImgItems[i].gameObject.SetActive(true);
            listImgItems[i].sprite = detail.listItems[i].GetComponent<Item>().imageInventory;
            // Each slot's star container is reset to all five hidden, then the item's star count
            // is shown. A 3-star item shows children 0, 1 and 2.
            Transform star = listImgItems[i].transform.GetChild(0);
            for (int a = 0; a < 5; a++)
            {
                star.GetChild(a).gameObject.SetActive(false);
            }
            for (int j = 0; j < detail.listItems[i].star; j++)
            {
                star.GetChild(j).gameObject.SetActive(true);
            }
        }
        // When the map has a random reward, the sprite of the last shown slot is swapped for the
        // random-item sprite, and the stars set above stay as they are.
        if (detail.isRandomItem)
        {
            listImgItems[curReward - 1].sprite = imgRandomItem[detail.indexRandomItem];
        }
    }

    void DisplayListTextMission()
    {
        //chuyen list mission
        for (int i = 0; i < 3; i++)
        {
            // Exactly three missions are read, so listMissionInGame needs at least three entries.
            // Each entry's id indexes listMission for its text parts.
            MissionInGame _missionInGame = detail.listMissionInGame[i];
            Mission _mission = detail.listMission[_missionInGame.id];
            // The text for mission id 1 has no number. Other missions put value between name1 and
            // name2; name1 "达到", value 20 and name2 "连击" give "达到 20连击".
            if (_missionInGame.id != 1)
            {
                listTextMission[i].text =
                    _mission.name1 + " " + _missionInGame.value + string.Empty + _mission.name2;
            }
            else
            {
                listTextMission[i].text =
                    _mission.name1 + string.Empty + _mission.name2;
            }
        }
    }

    void DisplayStar ()
    {
        // listMap is set from GamePlayManager.listMaps in OnEnable, or by GetMaps. When it is
        // null, the stars are left untouched.
        if (listMap != null)
        {            
            for (int i = 0; i < 3; i++)
            {
                goldStar.GetChild(i).gameObject.SetActive(false);
            }
            // The saved star count for the current map decides how many of the three stars are
            // shown. A count of 2 shows children 0 and 1.
            int _curCosumeStar = listMap.listMaps[GamePlayManager.curIndexMap].star;
            if (_curCosumeStar != 0)
            {
                for (int i = 0; i < _curCosumeStar; i++)
                {
                    goldStar.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }


    public void GetMaps()
    {
        // Parses the saved JSON only when the string is non-empty; otherwise the current listMap
        // is kept.
        if (!PlayerPrefs.GetString("ListMap").Equals(string.Empty))
        {
            listMap = JsonUtility.FromJson<ListMap>(PlayerPrefs.GetString("ListMap"));
        }
    }

    public void CanCel()
    {
        // Steps the map index back by one when SelectMapPanel.isClickNext is set, then closes the
        // panel.
        if (SelectMapPanel.isClickNext)
        {
            GamePlayManager.curIndexMap--;
        }
        SelectMapPanel.instance.EnableInforMap(false);
    }

    //button fight
    public void Fight()
    {
        // A fight costs 10 stamina, and this check gates the whole button.
        if (PlayerProfile.GetStamina() >= 10)
        {
            //check số lượng item trong inventory, nếu full thì hiện thông báo
            int usedSlots = CountItem(ItemsManager.instance.listSwords.listSwords) + CountItem(ItemsManager.instance.listArmors.listArmors) +
                CountItem(ItemsManager.instance.listRings.listRings) + CountItem(ItemsManager.instance.listPendants.listPendants);
            
            // Keeps three slots of margin. With 30 slots and 28 counted items, 27 < 28, so the
            // warning is shown. The flag is set so the next press goes on to the fight.
            if(PlayerProfile.GetSlotInventory()-3 < usedSlots && !isShowFullSlotInventory)
            {
                ShowFullSlot(true);
                isShowFullSlotInventory = true;
            }
            else
            {
                //button close
                SelectMapPanel.instance.EnableInforMap(false);
                SelectMapPanel.instance.EnableSelectMap(false);
                // Stamina is deducted only on the path that loads gameplay.
                PlayerProfile.AddStamina(-10);
                LoadingScene.instance.LoadGamePlay();
            }
            // The fight sound plays whether or not the warning was shown.
            SelectMapPanel.instance.AudioFight();
        }
        else
        {
            LoadingScene.instance.PopUp("体力不足,可以去商店领取免费体力");
        }
    }

    /// <summary>
    /// Returns how many entries in list have isSelect false; an empty list gives 0.
    /// </summary>
    int CountItem (List<BaseItem> list)
    {
        int _count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isSelect)
                _count += 1;
        }
        return _count;
    }

    public void ShowFullSlot (bool check)
    {
        uiFullSlot.SetActive(check);
    }

    //Thay the tieng Anh = Tieng Trung
    void ChangeUI (GameObject mapNameObject)
    {
        // Searches every RectTransform under the grandparent of mapName. Without the
        // includeInactive argument, inactive children are skipped.
        RectTransform[] rectTransforms = mapNameObject.gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform>();
        foreach (RectTransform rectTransform in rectTransforms)
        {
           
            if (rectTransform.GetComponent<Text>() != null)
            {
                if (rectTransform.GetComponent<Text>().text.Contains("MONSTER"))
                {
                    rectTransform.GetComponent<Text>().text = rectTransform.GetComponent<Text>().text.Replace
                        ("MONSTER", "怪物");
                }
           }
        }
    }

    //此方法为全部更改英语语言
    void ChangeMission()
    {
        // Changes the MapDetail components of every map in place, so later OnEnable calls find
        // nothing left to replace. The map-name replacements sit inside the mission loop, so they
        // run only for maps with at least one mission.
        for (int i = 0; i < SelectMapPanel.instance.listInforMap.Length;i++)
        {
            for (int j = 0; j < SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission.Count; j++)
            {
                Debug.Log("任务信息 " + SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName + 
                    " name1 " +
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1 +
                    " name2 " +
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2);
                //Các Strings cụ thê
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName.Contains("Campaign"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName 
                        = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName.Replace("Campaign", "战斗");
                }
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName.Contains("Level"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName
                        = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().mapName.Replace("Level", "关卡");
                }
                if(SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("HEALTH REMAIN MORE THAN"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("HEALTH REMAIN MORE THAN", "血量不小于");
                }
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("REACH"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("REACH", "达到");
                }
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("USE DASH"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("USE DASH", "使用冲刺");
                }
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("USE SKILL"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("USE SKILL", "使用技能");
                }
                //COMPLETE LEVEL WITHIN 
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("COMPLETE LEVEL WITHIN"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("COMPLETE LEVEL WITHIN", "完成关卡在");
                }
                //COMPLETE LEVEL
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Contains
                    ("COMPLETE LEVEL"))
                {
                    // Runs after the WITHIN case, so that longer phrase is already gone. In the
                    // other order, only "COMPLETE LEVEL" would be translated, leaving WITHIN in
                    // English.
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name1.Replace("COMPLETE LEVEL", "完成关卡");
                }
                //COMBOS
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Contains
                    ("COMBOS"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Replace("COMBOS", "连击");
                }
                //TIMES
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Contains
                    ("TIMES"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Replace("TIMES", "次");
                }
                //SECONDS
                if (SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Contains
                    ("SECONDS"))
                {
                    SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2
                   = SelectMapPanel.instance.listInforMap[i].GetComponent<MapDetail>().listMission[j].name2.Replace("SECONDS", "秒");
                }
            }
        }
    }

    void ChangeUI()
    {
        // Passes true to include inactive children, because the warning panel stays hidden until
        // ShowFullSlot(true).
        RectTransform[] rectTransforms = uiFullSlot.gameObject.transform.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform rectTransform in rectTransforms)
        {
            if (rectTransform.GetComponent<Text>() != null)
            {
                if (rectTransform.GetComponent<Text>().text.Contains("WARNING"))
                {
                    rectTransform.GetComponent<Text>().text = rectTransform.GetComponent<Text>().text.Replace
                        ("WARNING", "警告");
                }
                if (rectTransform.GetComponent<Text>().text.Contains("YOUR INVENTORY IS FULL! YOUR ITEMS WILL BE DESTROYED IF YOU DON'T HAVE AVAILABLE SLOT"))
                {
                    rectTransform.GetComponent<Text>().text = rectTransform.GetComponent<Text>().text.Replace
                        ("YOUR INVENTORY IS FULL! YOUR ITEMS WILL BE DESTROYED IF YOU DON'T HAVE AVAILABLE SLOT", "你的背包已满！你可以将不用装备出售或销毁");
                }
            }
        }
    }

    void Awake()
    {
        // Translating in Awake makes the warning texts ready before OnEnable or Fight can show the
        // panel.
        ChangeUI();
    }
}
