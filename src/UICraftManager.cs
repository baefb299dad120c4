/*
 * Runs the equipment crafting screen. It has two modes, chosen by the isPowerUp flag. Power-up
 * feeds up to ten inventory items into one target item to add experience and levels for coins.
 * Evolve spends exactly three items of the same type and star, plus optional hammers paid in gems,
 * for a random chance at one more star. A shared grid of 60 inventory slots lists every item that
 * is not flagged isSelect and is not already the target or a material of the active mode, and
 * nearly every change redraws it through ResetUI. Results reach ItemsManager, and coin and gem
 * changes reach MainMenuManager, only after coroutine delays that pace the effects. Some English
 * labels and item names are also swapped for Chinese text at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UICraftManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake only while still null, so a later instance never replaces the first one.
    /// </summary>
    public static UICraftManager instance;

    [Header("MAIN")]
    [SerializeField] private Transform uiMain;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Animator anim;
    /// <summary>
    /// The item whose detail popup was opened last; ButtonCraftItem and ButtonClickLockItem act on
    /// it.
    /// </summary>
    [SerializeField] private BaseItem curSelectedItemInventory;
    [SerializeField] private GameObject uiPowerUp;
    [SerializeField] private GameObject uiEvolve;
    [SerializeField] private GameObject btnDisSelectPowerUp;
    [SerializeField] private GameObject btnDisSelectEvolve;
    [SerializeField] private AudioClip audioEvolveStart1;
    [SerializeField] private AudioClip audioEvolveStart2;
    [SerializeField] private AudioClip audioEvolveSuccess;
    [SerializeField] private AudioClip audioEvolveFailed;
    [SerializeField] private AudioClip audioPowerUp1;
    [SerializeField] private AudioClip audioPowerUp2;
    /// <summary>
    /// Copied from ItemsManager in Init. Indexed by an item's current level, it gives the
    /// experience needed to leave that level.
    /// </summary>
    private float[] expUpgradeLevel;
    /// <summary>
    /// Experience one material grants, indexed by the material's level minus one; a level 1
    /// material gives element 0.
    /// </summary>
    private float[] valueExpLevel;
    /// <summary>
    /// Coin cost of a level step, indexed by the level being left minus one.
    /// </summary>
    private float[] priceUpgradeLevel;
    /// <summary>
    /// Base coin cost of evolving, indexed by the item's current star count.
    /// </summary>
    private float[] priceUpgradeStar;
    /// <summary>
    /// False means evolve mode, which is the default. CheckItemInMaterials and
    /// ButtonClickItemInventory both branch on this flag.
    /// </summary>
    bool isPowerUp = false;
    /// <summary>
    /// Values 1 to 4 pick the sword, armor, ring or pendant list in ButtonShowListItem, and 5 picks
    /// all four.
    /// </summary>
    [SerializeField] private int curIndexTypeInventory = 5; // type item = 5 when show ALL ITEM
    /// <summary>
    /// Flips the mode and shows the matching panel and the dimming button of the other mode. The
    /// gem cost row is shown only in evolve. Both reset methods clear the target and materials of
    /// both modes, so switching throws away any selection.
    /// </summary>
    public void ButtonSelectTypeCraft(){
        isPowerUp = !isPowerUp;

        btnDisSelectPowerUp.SetActive(!isPowerUp);
        btnDisSelectEvolve.SetActive(isPowerUp);

        uiPowerUp.SetActive(isPowerUp);
        uiEvolve.SetActive(!isPowerUp);

        txtCostGem.transform.parent.gameObject.SetActive(!isPowerUp);

        if(!isPowerUp)
            ResetStateEvolve();
        else
            ResetStatePowerUp();
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Keeps the first instance so other scripts can reach it through the static field.
    /// </summary>
    void Awake() {
        if(instance == null){
            instance = this;
        }
    }
	// Use this for initialization
	void Start () {
        // Unity runs the first OnEnable before Start, so the cost arrays are loaded before this
        // first ResetUI. The popup text swaps here run only once for the life of the object.
        ScaleUI ();
        ResetUI(curIndexTypeInventory);

        ChangeUIPopUp(popupConfirmEvolve);
        ChangeUIPopUp(popUpFailed); 
        ChangeUIPopUp(popUpSuccess); 
        ChangeUIPopUp(popUpItemInventory);
    }

    void OnEnable() {
        // Runs each time the screen is enabled. It reloads the cost arrays and empties both
        // targets, then resets only the mode that was active when the screen was last closed.
        Init();
        if(isPowerUp){
            ResetStatePowerUp ();
        }
        else{
            ResetStateEvolve ();
        }

    }

    private void Init(){
        expUpgradeLevel = ItemsManager.instance.expUpgrade.expUpgradeLevel;
        valueExpLevel = ItemsManager.instance.expUpgrade.valueExpLevel;
        priceUpgradeLevel = ItemsManager.instance.expUpgrade.priceUpgradeLevel;
        priceUpgradeStar = ItemsManager.instance.expUpgrade.priceUpgradeStar;

        // Code throughout treats an item with id 0 as an empty target slot.
        curItemPowerUp = new BaseItem();
        curItemEvolve = new BaseItem();
    }

    private void ResetUI(int typeInventory){
        ShowSlots();
        ButtonShowListItem(typeInventory);
    }

    void ScaleUI () {
        // Shrinks the main panel on wide screens. For example, 2340x1080 gives a ratio of about
        // 2.17, which is above 1.8, so the panel is scaled to 0.95 by 0.9.
        if((float)Screen.width / (float)Screen.height > 1.8f){
            uiMain.localScale = new Vector3 (0.95f, 0.9f, 1f);
        }
    } 

    /// <summary>
    /// Empties both modes' targets and materials, hides the power-up image and effect, zeroes the
    /// coin text and the material experience, then redraws the material slots and the grid.
    /// </summary>
    private void ResetStatePowerUp() {
        listMaterialPowerUp = new List<BaseItem>();
        listMaterialEvolve = new List<BaseItem>();

        curItemPowerUp = new BaseItem();
        curItemEvolve = new BaseItem();

        // Concatenating with string.Empty turns 0 into the text "0".
        txtCostCoin.text = 0 + string.Empty;
        totalExpMaterial = 0;

        FxMainPowerUp.SetActive(false);
        imgItemPowerUp.SetActive(false);

        ShowListMaterialPowerUp();
        ResetUI(curIndexTypeInventory);
    }

    /// <summary>
    /// Zeroes all evolve totals before ShowItemEvolve. The target is now empty, so ShowItemEvolve
    /// takes its else branch, which hides the preview and clears the hammer selections.
    /// </summary>
    private void ResetStateEvolve() {
        listMaterialEvolve = new List<BaseItem>();
        listMaterialPowerUp = new List<BaseItem>();

        curItemEvolve = new BaseItem();
        curItemPowerUp = new BaseItem();

        txtCostCoin.text = 0 + string.Empty;
        txtCostGem.text = 0 + string.Empty;
        totalRateEvolve = 0;
        totalRateHammer = 0;
        totalGemEvolve = 0;
        totalCoinEvolve = 0;


        ShowItemEvolve();
        ShowListMaterialEvolve();
        ResetUI(curIndexTypeInventory);
    }

    /// <summary>
    /// Restarts the "Close" animation from its first frame on layer 0.
    /// </summary>
    public void CloseAnim () {
        anim.Play("Close", 0, 0f);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Disabling the object means the next activation goes through OnEnable again, which resets the
    /// screen.
    /// </summary>
    public void Close () {
        gameObject.SetActive(false);
    }

    [Header("IVENTORY")]
    [SerializeField] private Transform[] listSlots;
    [SerializeField] private GameObject[] listSelectType;

    /// <summary>
    /// Reads the number of unlocked slots from PlayerProfile and caps it at 60, so listSlots needs
    /// at least 60 entries. Each slot's children are ordered as avatar, stars, level text and lock.
    /// </summary>
    private void ShowSlots(){
        countSlot = PlayerProfile.GetSlotInventory();
        if(countSlot > 60)
            countSlot = 60;
        for(int i=0; i<60; i++){
            listSlots[i].GetChild(2).gameObject.SetActive(false); // txtLevel
            listSlots[i].GetChild(0).gameObject.SetActive(false); // avatar
            listSlots[i].GetChild(1).gameObject.SetActive(false); // star
            listSlots[i].GetChild(3).gameObject.SetActive(false); // lock
        }
        // For example, with 40 open slots, slots 0 to 39 stay empty and unlocked. Slot 40 shows
        // its lock and the lock's first child, and slots 41 to 59 show only the lock.
        if(countSlot < 60){
            listSlots[countSlot].GetChild(3).gameObject.SetActive(true);
            listSlots[countSlot].GetChild(3).GetChild(0).gameObject.SetActive(true);
            for(int i=countSlot+1; i< 60; i++){
                listSlots[i].GetChild(3).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Joins the sword, armor, ring and pendant lists in that order. Qualifying items are packed
    /// from slot 0 with no gaps.
    /// </summary>
    public void ShowListEventoryAll(){
        listItems = new List<BaseItem>();
        listItems.AddRange(ItemsManager.instance.listSwords.listSwords);
        listItems.AddRange(ItemsManager.instance.listArmors.listArmors);
        listItems.AddRange(ItemsManager.instance.listRings.listRings);
        listItems.AddRange(ItemsManager.instance.listPendants.listPendants);
        // Starts at -1 so that count is the index of the slot just filled, and count+1 is the
        // number of items shown.
        int count = -1;
        for(int i= 0; i<listItems.Count ; i++){
            if(!listItems[i].isSelect && !CheckItemInMaterials(listItems[i])){
                count++;
                BaseItem item = listItems[i];
                // The slot keeps a reference to its item so a later click on that slot index can
                // find the item again.
                listSlots[count].GetComponent<UIItemInventory>().item = item;
                listSlots[count].GetChild(0).gameObject.SetActive(true);
                listSlots[count].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);

                listSlots[count].GetChild(1).gameObject.SetActive(true);

                Transform tranStar = listSlots[count].GetChild(1);
                // Hides all five star icons, then lights the first item.star of them, so a star
                // value must not exceed 5.
                for(int index=0; index < 5; index++){
                    tranStar.GetChild(index).gameObject.SetActive(false);
                }
                for(int index=0; index <item.star; index++){
                    tranStar.GetChild(index).gameObject.SetActive(true);
                }
            }
        }
        ShowTextSlot(count+1);
    }

    /// <summary>
    /// Hides avatar, stars and level only in open slots before refilling. The item references
    /// stored on slots are left in place, but only the first count+1 slots are drawn again.
    /// </summary>
    public void ButtonShowListItem(int index){
        curIndexTypeInventory = index;
        for(int i=0; i < countSlot; i++){
            listSlots[i].GetChild(0).gameObject.SetActive(false);
            listSlots[i].GetChild(1).gameObject.SetActive(false);
            listSlots[i].GetChild(2).gameObject.SetActive(false);
        }
        for (int i =0; i< 5; i++) {
            listSelectType [i].SetActive (false);
        }
        // Highlights the type tab; index is expected to be 1 to 5.
        listSelectType [index-1].SetActive (true);
        switch (index) {
        case 1:
            ShowListItemDetail(ItemsManager.instance.listSwords.listSwords);
            break;
        case 2:
            ShowListItemDetail(ItemsManager.instance.listArmors.listArmors);
            break;
        case 3:
            ShowListItemDetail(ItemsManager.instance.listRings.listRings);
            break;
        case 4:
            ShowListItemDetail(ItemsManager.instance.listPendants.listPendants);
            break;
        case 5:
            ShowListEventoryAll();
            break;
        }
        
    }

    /// <summary>
    /// Fills the grid from one type list with the same filter and packing as the all-items view. It
    /// also plays the button sound, so every ResetUI on tabs 1 to 4 plays it, while tab 5 does not.
    /// </summary>
    private void ShowListItemDetail(List<BaseItem> items){
        int countItem = items.Count;
        int count = -1;
        for(int i = 0; i< countItem; i++){
            if(!items[i].isSelect && !CheckItemInMaterials(items[i])){
                count++;
                BaseItem item = items[i];
                listSlots[count].GetComponent<UIItemInventory>().item = item;
                listSlots[count].GetChild(0).gameObject.SetActive(true);
                listSlots[count].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);
                listSlots[count].GetChild(1).gameObject.SetActive(true);

                Transform tranStar = listSlots[count].GetChild(1);
                for(int index=0; index < 5; index++){
                    tranStar.GetChild(index).gameObject.SetActive(false);
                }
                for(int index=0; index <item.star; index++){
                    tranStar.GetChild(index).gameObject.SetActive(true);
                }
    
            }
        }
        ShowTextSlot(count+1);
        MainMenuManager.instance.PlayAudioButton();
    }

    [SerializeField] private Text textSlots;

    /// <summary>
    /// Shows the number of items listed against the unlocked slot count, for example "12/40".
    /// </summary>
    private void ShowTextSlot(int count){
        textSlots.text = count + "/" + PlayerProfile.GetSlotInventory();
    }
    
    private List<BaseItem> listItems;
 
   

    /// <summary>
    /// Number of unlocked slots, capped at 60 by ShowSlots. It is read again from PlayerProfile on
    /// every ResetUI.
    /// </summary>
    private int countSlot;

    [Header("POP UP")]
    [SerializeField] private GameObject popUpItemInventory;

    [Header("POP-UP INVENTORY")]
    [SerializeField] private Transform avatar;
    [SerializeField] private Text itemName;
    [SerializeField] private Text itemLevel;
    [SerializeField] private Text itemValueBase;
    [SerializeField] private Text itemOptions;
    [SerializeField] private GameObject buttonLock;
    [SerializeField] private GameObject buttonUnLock;
    [Header("SLOTS")]
    [SerializeField] private GameObject popup_openSlot;
    [Header("INFOR ITEM CRAFT")]
    [SerializeField] private GameObject imgItemPowerUp;
    [SerializeField] private Text txtNameItemPowerUp;
    [SerializeField] private Text txtExpItemPowerUp;
    [SerializeField] private Image imgExpItemPowerUp;
    [SerializeField] private GameObject FxMainPowerUp;
    [SerializeField] private Text txtCostCoin;
    /// <summary>
    /// Target of power-up; an id of 0 means none is chosen.
    /// </summary>
    private BaseItem curItemPowerUp;
    [SerializeField] private Transform[] listSlolMaterialPowerUp;
    /// <summary>
    /// Capped at ten entries by ButtonClickItemInventory.
    /// </summary>
    [SerializeField] private List<BaseItem> listMaterialPowerUp;
    /// <summary>
    /// Sum of the experience the queued materials grant. It is added and subtracted as materials
    /// enter and leave.
    /// </summary>
    private int totalExpMaterial = 0;
    /// <summary>
    /// Preview results from ShowExpVsNameItemCraft. PowerUpSuccess writes the level and experience
    /// to the item and charges the coins.
    /// </summary>
    private int totalCostPowerUp = 0;
    private int curLevel = 0;
    private int curExp = 0;


    /// <summary>
    /// Localizes the item's name through ModifyData before reading it, then fills the detail popup
    /// with icon, stars, level, main stat and options.
    /// </summary>
    private void ShowDetailItemClicked (BaseItem item) {
        ModifyData(item);
        popUpItemInventory.SetActive(true);
        MainMenuManager.instance.AudioClickItem();
        curSelectedItemInventory = item;
        avatar.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);
        // Only the lock button's visibility is driven by the item's locked flag.
        buttonLock.SetActive(curSelectedItemInventory.isLocked);
        Transform tranStar = avatar.GetChild(1);
        for(int i=0; i< 5 ; i++){
            tranStar.GetChild(i).gameObject.SetActive(false);
        }
        for(int i=0; i<item.star; i++){
            tranStar.GetChild(i).gameObject.SetActive(true);
        }
        
        itemName.text = item.name + string.Empty;
        itemLevel.text = "(+" + item.level + ")";

        // The main stat line depends on the item type. For any other type, the previous text
        // stays.
        switch (item.typeItem) {
        case (int)TYPE_ITEM.WEAPON:
            itemValueBase.text = "攻击力  <color=white><size=60>" + item.damage + "</size></color>";
            break;
        case (int)TYPE_ITEM.ARMOR:
            itemValueBase.text = "防御力  <color=white><size=60>" + item.armor + "</size></color>";
            break;
        case (int)TYPE_ITEM.RING:
            itemValueBase.text = "暴击率  <color=white><size=60>" + item.perRateCrit + "%</size></color>";
            break;
        case (int)TYPE_ITEM.PENDANT:
            itemValueBase.text = "血量  <color=white><size=60>+" + item.perIncHealth + "%</size></color>";
            break;
        }

        string info = string.Empty;
        // Options with value 0 are skipped. Each remaining option becomes one upper-case line of
        // name, value and unit, so ModifyOptionsText's upper-case keys can match.
        for (int i = 0; i < item.options.Count; i++) {
            if (item.options[i].value != 0) {
                info += item.options[i].name.ToUpper() + " " +
                item.options[i].value + item.options[i].unit.ToUpper() + "\n";
            }
        }
     
        itemOptions.font=MainMenuManager.instance.txtStamina.font;
         itemOptions.fontSize =35;
        itemOptions.text = ModifyOptionsText(info);
    }

    public void ButtonClosePopUpDetail(){
        popUpItemInventory.SetActive(false);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Toggles the lock on the popup's item and saves only the list of that item's type. Locked
    /// items cannot be added as materials in either mode.
    /// </summary>
    public void ButtonClickLockItem(){
        curSelectedItemInventory.isLocked = !curSelectedItemInventory.isLocked;
        buttonLock.SetActive(curSelectedItemInventory.isLocked);
        ItemsManager.instance.SaveAnyItem(curSelectedItemInventory.typeItem);
    }

    // FOR SLOTS 
    public void ButtonWatchVideoOpenSlot(){
        // Rewarded video is only requested when PlayerProfile reports a connection; otherwise a
        // popup says so.
        if(PlayerProfile.GetInternetConnection())
        RewardedManager.instance.ShowRewardedVideoAds(15, "video_reward_openslot" );
        else{
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
        MainMenuManager.instance.PlayAudioButton();
    }

    public void ButtonCancelBuyAllSlot(){
        popup_openSlot.SetActive(false);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Grants one more slot and redraws. ShowSlots reads the new count back from PlayerProfile.
    /// </summary>
    public void RewardedOpenSlot(){
        countSlot++;
        PlayerProfile.AddSlotInventory(1);
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(false);
    }

    public void RewardedBuyAllSlot(){
        PlayerProfile.AddSlotInventoryAll();
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(false);
    }

    /// <summary>
    /// Closes the slot popup before starting the in-app purchase for opening all slots.
    /// </summary>
    public void ButtonBuyAllSlot(){
        popup_openSlot.SetActive(false);
        IAPControl.instance.isShopOpenAllSlot = false;
        PlayerProfile.ClickIAP();
        IAPControl.instance.BuyProductID((int)INAPP_PRODUCT_ID.CRAFT_OPEN_SLOT);
    }

    // button craft item from Inventory
    public void ButtonCraftItem(){
        if (isPowerUp == true) {
            if (curSelectedItemInventory.level >= ConstManager.CRAFT_MAX_LEVEL_STAR [curSelectedItemInventory.star]) {
                LoadingScene.instance.PopUp ("你需要强化这个装备的等级");
            } else {
                popUpItemInventory.SetActive (false);
                curItemPowerUp = curSelectedItemInventory;
                ShowItemCraft ();
                ResetUI (curIndexTypeInventory);
                MainMenuManager.instance.AudioEquipItem ();
            }

        } else {
            if (curSelectedItemInventory.star < 5) {
                popUpItemInventory.SetActive (false);
                curItemEvolve = curSelectedItemInventory;
                ShowItemEvolve ();
                ResetUI (curIndexTypeInventory);
                MainMenuManager.instance.AudioEquipItem ();
            } else {
                LoadingScene.instance.PopUp ("装备已是最高等级");
            }
        }
    }

    /// <summary>
    /// Clears only the power-up target. Queued materials and their experience total stay in place.
    /// </summary>
    public void ButtonUnCraftItem(){
        curItemPowerUp = new BaseItem();
        txtCostCoin.text = "0";
        ShowItemCraft ();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Sets the evolve target and the flag directly. The panel visibility that
    /// ButtonSelectTypeCraft controls is not changed here.
    /// </summary>
    public void ButtonClickCraftFromInventory(BaseItem item){
        curItemEvolve = item;
        isPowerUp = false;
        ShowItemEvolve();
        ResetUI(curIndexTypeInventory);
    }
    
    /// <summary>
    /// Shows the target's icon and stars, then refreshes the level and experience preview; with no
    /// target, the image is hidden.
    /// </summary>
    private void ShowItemCraft(){
        if(curItemPowerUp.id != 0){
            imgItemPowerUp.SetActive(true);
            imgItemPowerUp.transform.GetChild(0).GetComponent<Image>().sprite = 
                PlayerProfile.GetItemIcon(curItemPowerUp.avatar);
                Transform tranStarItemCraft = imgItemPowerUp.transform.GetChild(1);
                tranStarItemCraft.gameObject.SetActive(true);
                for(int i=0; i<5 ; i++){
                    tranStarItemCraft.GetChild(i).gameObject.SetActive(false);
                }
                for(int i=0;i<curItemPowerUp.star; i++){
                    tranStarItemCraft.GetChild(i).gameObject.SetActive(true);
                }
            ShowExpVsNameItemCraft ();
        }else{
            imgItemPowerUp.SetActive(false);
        }
    }

    #region PowerUp

    /// <summary>
    /// Simulates the level-ups the queued materials would give, without changing the item. For
    /// example, level 3 with 50 experience plus 200 from materials, needing 100 then 150: it spends
    /// 100 to reach level 4 and adds the cost at element 2, then spends 150 to reach level 5 and
    /// adds the cost at element 3, leaving 0.
    /// </summary>
    private void ShowExpVsNameItemCraft(){
        totalCostPowerUp = 0;
        curLevel = curItemPowerUp.level;
        curExp = curItemPowerUp.curExp + totalExpMaterial;
        int valueExp = (int)expUpgradeLevel[curLevel];
        while (curExp >= valueExp) {
            // Levels stop at the maximum level for the item's star count. Reaching that cap zeroes
            // curExp, which ends the loop when the next threshold is positive and discards any
            // surplus experience.
            if (curLevel < ConstManager.CRAFT_MAX_LEVEL_STAR [curItemPowerUp.star]) {
                totalCostPowerUp += (int)priceUpgradeLevel [curLevel - 1];
                curExp -= valueExp;
                curLevel++;
                if (curLevel == ConstManager.CRAFT_MAX_LEVEL_STAR [curItemPowerUp.star]) {
                    curExp = 0;
                }
                valueExp = (int)expUpgradeLevel [curLevel];
            }
        }
     
        txtCostCoin.text = totalCostPowerUp + string.Empty;
        txtNameItemPowerUp.text = "+" + curLevel + " " + curItemPowerUp.name;
        txtExpItemPowerUp.text = curExp + "/" + valueExp + " 经验";
        // Fraction of the bar toward the next level, for example 50/150 fills a third.
        imgExpItemPowerUp.fillAmount = (float)curExp/(float)valueExp;
    }

    /// <summary>
    /// Compares references, and only against the active mode's target and materials. The grid uses
    /// this to hide items already chosen.
    /// </summary>
    private bool CheckItemInMaterials(BaseItem item){
        if(isPowerUp){
            if(item == curItemPowerUp)
                return true;
            for(int i=0; i<listMaterialPowerUp.Count; i++){
                if(listMaterialPowerUp[i] == item)
                    return true;
            }
            return false;
        }
        if(item == curItemEvolve)
            return true;
        for(int i=0; i<listMaterialEvolve.Count; i++){
            if(listMaterialEvolve[i] == item)
                return true;
        }
        return false;
    }

    /// <summary>
    /// With no target chosen, a grid click opens the item's details. Otherwise it tries to add that
    /// item as a material.
    /// </summary>
    public void ButtonClickItemInventory(int index){
        if(isPowerUp == true){
            if(curItemPowerUp.id == 0)
                ShowDetailItemClicked(listSlots[index].GetComponent<UIItemInventory>().item);
            else{
                // Compares the preview level, which already counts queued materials, so no
                // material can be added once the cap is reached.
                if(curLevel >=  ConstManager.CRAFT_MAX_LEVEL_STAR [curItemPowerUp.star] ){
                    LoadingScene.instance.PopUp("你需要强化这个装备的等级");
                    return;
                }
                BaseItem item = listSlots[index].GetComponent<UIItemInventory>().item;
                if(item.isLocked){
                    LoadingScene.instance.PopUp("装备已上锁");
                    return;
                }    
                if(listMaterialPowerUp.Count < 10){
                    listMaterialPowerUp.Add(item);
                    // Adds the material's experience and recalculates the preview and its coin
                    // cost before redrawing.
                    totalExpMaterial += (int)valueExpLevel[item.level-1];
                    ShowExpVsNameItemCraft();
                    ShowListMaterialPowerUp();
                    ResetUI(curIndexTypeInventory);
                    MainMenuManager.instance.AudioEquipItem();
                }else{
                    LoadingScene.instance.PopUp("材料槽已满");
                }
            }
        }
        else{
            if(curItemEvolve.id == 0)
                ShowDetailItemClicked(listSlots[index].GetComponent<UIItemInventory>().item);
            else{
                // Evolve takes at most three materials, each unlocked and of the same type and
                // star count as the target.
                if(listMaterialEvolve.Count < 3){
                    BaseItem item = listSlots[index].GetComponent<UIItemInventory>().item;
                    if(item.isLocked){
                        LoadingScene.instance.PopUp("装备已上锁");
                        return;
                    }    
                    if(item.typeItem != curItemEvolve.typeItem){
                        LoadingScene.instance.PopUp("此装备和需要升级的装备不是同一类型星级的装备");
                        return;
                    } 
                    if(item.star == curItemEvolve.star){
                        listMaterialEvolve.Add(item);
                        
                        ShowListMaterialEvolve();
                        ResetUI(curIndexTypeInventory);
                        MainMenuManager.instance.AudioEquipItem();
                    }
                    else
                        LoadingScene.instance.PopUp("此装备和需要升级的装备不是同一类型星级的装备");
                }
                else
                    LoadingScene.instance.PopUp("材料槽已满");
            }
        }
    }

    /// <summary>
    /// Removes the material at that slot and subtracts the same experience that adding it gave,
    /// then recalculates the preview through ShowItemCraft.
    /// </summary>
    public void ButtonUnMaterialPowerUp (int index) {
        totalExpMaterial -= (int)valueExpLevel[listMaterialPowerUp[index].level-1];
        listMaterialPowerUp.RemoveAt(index);
      
        ShowItemCraft ();
        ShowListMaterialPowerUp();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Fills the first Count material slots with icon and stars. The rest have icon, stars and
    /// effect child hidden.
    /// </summary>
    private void ShowListMaterialPowerUp(){
        for(int i = 0; i < listMaterialPowerUp.Count ; i++){
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(true);
            listSlolMaterialPowerUp[i].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(listMaterialPowerUp[i].avatar);
            Transform tranStar = listSlolMaterialPowerUp[i].GetChild(1);
            tranStar.gameObject.SetActive(true);
            for(int j=0; j< 5 ; j++){
                tranStar.GetChild(j).gameObject.SetActive(false);
            }
            for(int j=0; j< listMaterialPowerUp[i].star ; j++){
                tranStar.GetChild(j).gameObject.SetActive(true);
            }
        }
       
        for(int i= listMaterialPowerUp.Count; i<listSlolMaterialPowerUp.Length; i++){
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(1).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(2).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Checks in order for a target, at least one material, a level below the cap, and enough coins
    /// for the previewed cost.
    /// </summary>
    public void ButtonPowerUpItem(){
        if(curItemPowerUp.id == 0)
            LoadingScene.instance.PopUp("没有选择装备!");
        else{
            if(listMaterialPowerUp.Count > 0){
                if(curItemPowerUp.level >= ConstManager.CRAFT_MAX_LEVEL_STAR[curItemPowerUp.star])
                    LoadingScene.instance.PopUp("装备已是最高等级");
                else    
                    if(PlayerProfile.GetCoin() >= totalCostPowerUp){
                      StartEffectPowerUp();
                    }
                    else
                        LoadingScene.instance.PopUp("金币不足");
            }
            else{
                LoadingScene.instance.PopUp("EMPTY MATERIAL!");
            }
        }
    }

    // Start Effect
    private void StartEffectPowerUp(){
        PlayAudio(audioPowerUp1);
        StartCoroutine(FXEachSlotPowerUp());
        StartCoroutine(PowerUpSuccess());
    }

    // Each material fly to Item was selected
    private IEnumerator FXEachSlotPowerUp(){
        for(int i=0; i< listMaterialPowerUp.Count ; i++){
            GameObject fx = listSlolMaterialPowerUp[i].GetChild(2).gameObject;
            fx.SetActive(false);
            fx.SetActive(true);
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(1).gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1f);
        PlayAudio(audioPowerUp2);
    }
    
    // Power Up material success -> Item Avatar increase 
    private IEnumerator PowerUpSuccess(){
        FxMainPowerUp.SetActive(false);
        FxMainPowerUp.SetActive(true);

        yield return new WaitForSeconds(2f);
        // Writes the previewed level and experience to the target.
        ItemsManager.instance.PowerUpItem(curItemPowerUp, curExp, curLevel); 
        for(int i = 0; i < listMaterialPowerUp.Count ; i++){
            // Removes each material from the list of its type and saves that list. The save runs
            // once per material, so a list may be saved several times.
            switch (listMaterialPowerUp[i].typeItem)
            {
                case (int)TYPE_ITEM.WEAPON:
                    ItemsManager.instance.listSwords.listSwords.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveSwords();
                    break;
                case (int)TYPE_ITEM.ARMOR:
                    ItemsManager.instance.listArmors.listArmors.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveArmors();
                    break;
                case (int)TYPE_ITEM.RING:
                    ItemsManager.instance.listRings.listRings.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveRings();
                    break;
                case (int)TYPE_ITEM.PENDANT:
                    ItemsManager.instance.listPendants.listPendants.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SavePendants();
                    break;
            }
        }
        // UPDATE DATA
        listMaterialPowerUp = new List<BaseItem>();
        totalExpMaterial = 0;
    
        // Charges the coins before the preview below runs again. With an empty list, that preview
        // resets totalCostPowerUp to 0, which would otherwise be the amount charged.
        MainMenuManager.instance.UpdateCoin(-totalCostPowerUp);
        MainMenuManager.instance.ShowRedDotInventory();
        ShowExpVsNameItemCraft();
    
        yield return new WaitForSeconds(1.5f);
        FxMainPowerUp.SetActive(false);
    }
      
    #endregion
    #region Evolve
    // FOR ITEM EVOLVE
    [Header("INFOR ITEM EVOLVE")]
    [SerializeField] private GameObject imgItemEvolve;
    /// <summary>
    /// Target of evolve; an id of 0 means none is chosen.
    /// </summary>
    [SerializeField] private BaseItem curItemEvolve;
    [SerializeField] private Transform[] listSlolMaterialEvolve;
    /// <summary>
    /// Holds at most three items, each of the target's type and star count.
    /// </summary>
    [SerializeField] private List<BaseItem> listMaterialEvolve;

    [SerializeField] private GameObject uiContentEvolve;
    [SerializeField] private Transform tranStarEvolve;
    [SerializeField] private Text txtLevelBeforeEvolve;
    [SerializeField] private Text txtLevelAfterEvolve;
    [SerializeField] private Text txtValueBeforeEvolve;
    [SerializeField] private Text txtValueAfterEvolve;
    [SerializeField] private Text txtNameValueEvolve;
    [SerializeField] private Text txtRateEvolve;
    [SerializeField] private Text txtRateHammer;
    [SerializeField] private Text txtCostGem;
    [SerializeField] private GameObject popupConfirmEvolve;
    [SerializeField] private GameObject popUpFailed;
    [SerializeField] private GameObject popUpSuccess;
    [SerializeField] private GameObject[] listCheckHammer;
    [SerializeField] private Hammer[] hammer;
    [SerializeField] private GameObject FxMainEvolve;

    private int totalRateEvolve = 0;
    private int totalRateHammer = 0;
    private int totalCoinEvolve =0;
    private int totalGemEvolve = 0;
    private bool evolveSuccess = false;
    /// <summary>
    /// Draws the evolve preview: the current stars and one more, the maximum level for the current
    /// and next star count, and the main stat before and after adding valueUpgrade. A target at
    /// five stars cannot be placed here, because element star+1 of CRAFT_MAX_LEVEL_STAR is read.
    /// </summary>
    private void ShowItemEvolve(){
        if(curItemEvolve.id != 0){
            imgItemEvolve.SetActive(true);

            imgItemEvolve.transform.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(curItemEvolve.avatar);

            Transform tranStarItemCraft = imgItemEvolve.transform.GetChild(1);
            tranStarItemCraft.gameObject.SetActive(true);
            for(int i=0; i<5 ; i++){
                tranStarItemCraft.GetChild(i).gameObject.SetActive(false);
            }
            for(int i=0;i<curItemEvolve.star; i++){
                tranStarItemCraft.GetChild(i).gameObject.SetActive(true);
            }
 
            uiContentEvolve.SetActive(true);
            Transform tranStarUpGradle = tranStarEvolve;
            for(int i =0; i< 5; i ++){
                tranStarUpGradle.GetChild(i).gameObject.SetActive(false);
            }
            for(int i=0; i<curItemEvolve.star + 1; i++){
                tranStarUpGradle.GetChild(i).gameObject.SetActive(true);
            }
            
            txtLevelBeforeEvolve.text = ConstManager.CRAFT_MAX_LEVEL_STAR[curItemEvolve.star] + string.Empty;
            txtLevelAfterEvolve.text = ConstManager.CRAFT_MAX_LEVEL_STAR[curItemEvolve.star+1] + string.Empty;
            // Swaps the English labels around these texts for Chinese ones.
            ChangeUI(txtLevelBeforeEvolve.gameObject);
            ChangeUI(txtLevelAfterEvolve.gameObject);

            // Type values start at 1, so the description table is read at typeItem minus one.
            txtNameValueEvolve.text = ConstManager.DATA_DES_VALUE_MAIN[curItemEvolve.typeItem-1] + ".";
            switch (curItemEvolve.typeItem) {
            case (int)TYPE_ITEM.WEAPON:
                txtValueBeforeEvolve.text = curItemEvolve.damage + string.Empty;
                txtValueAfterEvolve.text = (curItemEvolve.damage + curItemEvolve.valueUpgrade) + string.Empty;
                break;
            case (int)TYPE_ITEM.ARMOR:
                txtValueBeforeEvolve.text = curItemEvolve.armor + string.Empty;
                txtValueAfterEvolve.text = (curItemEvolve.armor + curItemEvolve.valueUpgrade) + string.Empty;
                break;
            case (int)TYPE_ITEM.RING:
                txtValueBeforeEvolve.text = curItemEvolve.perRateCrit + "%";
                txtValueAfterEvolve.text = (curItemEvolve.perRateCrit + curItemEvolve.valueUpgrade) + "%";
                break;
            case (int)TYPE_ITEM.PENDANT:
                txtValueBeforeEvolve.text = "+" + curItemEvolve.perIncHealth + "%";
                txtValueAfterEvolve.text = "+" + (curItemEvolve.perIncHealth + curItemEvolve.valueUpgrade) + "%";
                break;
            }
       
            // Adds to the running coin total rather than setting it, so that total must already be
            // zero. ResetStateEvolve and StartEvolve both zero it first.
            UpdateTotalCoinEvolve((int)priceUpgradeStar[curItemEvolve.star]);
            // The displayed rate comes from rateUpgradeFake for the current star count.
            UpdateTotalRateEvolve((int)curItemEvolve.rateUpgradeFake[curItemEvolve.star]);
            txtRateHammer.text = "(+0%)";
            ChangeUI(txtRateHammer.gameObject);

        }else{
            imgItemEvolve.SetActive(false);
            ResetHammer();
            uiContentEvolve.SetActive(false);
        }
    }

    public void ButtonUnEvolveItem(){
        ResetStateEvolve();
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Checks in order for star count, exactly three materials, coins and gems, and only then opens
    /// the confirm popup.
    /// </summary>
    public void ButtonEvolve(){
        if(curItemEvolve.star >= 5){
            LoadingScene.instance.PopUp("装备已是最高等级");
            return;
        }
        if(listMaterialEvolve.Count != 3){
            LoadingScene.instance.PopUp("材料不足");
            return;
        }
        if(PlayerProfile.GetCoin() < totalCoinEvolve){
            LoadingScene.instance.PopUp("金币不足");
            return;
        }
        if(PlayerProfile.GetGem() >= totalGemEvolve){
            ButtonConfirmEvolve(true);
        }
        else{
            LoadingScene.instance.PopUp("钻石不足");
        }
    }

    /// <summary>
    /// Shows the confirm popup when check is true and hides it when false.
    /// </summary>
    public void ButtonConfirmEvolve(bool check){
        popupConfirmEvolve.SetActive(check);
        MainMenuManager.instance.PlayAudioButton();
    }

    public void ButtonOKStartEvolve(){
        PlayAudio(audioEvolveStart1);
        FxMainEvolve.SetActive(false);
        FxMainEvolve.SetActive(true);

        evolveSuccess = false;
      
        popupConfirmEvolve.SetActive(false);
        // The success rate is the real rate plus the hammer bonus. It is forced to 100 when the
        // displayed rate plus the bonus reaches 100; for example, real 30, displayed 50 and
        // hammers 50 give 100.
        int rateEvolve = (int)curItemEvolve.rateUpgradeReal[curItemEvolve.star] + totalRateHammer;
        if((int)curItemEvolve.rateUpgradeFake[curItemEvolve.star] + totalRateHammer >= 100)
            rateEvolve = 100; 
        if(Random.Range(1, 100) <= rateEvolve)
            evolveSuccess = true;
        else
            evolveSuccess = false;
        // The two coroutines run side by side. Materials are consumed after about 2.5 seconds,
        // whether or not the roll later succeeds.
        StartCoroutine(FxEachSmallEvolve());
        
        StartCoroutine(StartEvolve());

    }

    // Each material fly to Item was selected
    private IEnumerator FxEachSmallEvolve(){
        yield return new WaitForSeconds(2.5f);
        PlayAudio(audioEvolveStart2);
        for(int i=0; i< listMaterialEvolve.Count ; i++){
            switch (listMaterialEvolve[i].typeItem)
            {
                case (int)TYPE_ITEM.WEAPON:
                    ItemsManager.instance.listSwords.listSwords.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveSwords();
                    break;
                case (int)TYPE_ITEM.ARMOR:
                    ItemsManager.instance.listArmors.listArmors.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveArmors();
                    break;
                case (int)TYPE_ITEM.RING:
                    ItemsManager.instance.listRings.listRings.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveRings();
                    break;
                case (int)TYPE_ITEM.PENDANT:
                    ItemsManager.instance.listPendants.listPendants.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SavePendants();
                    break;
            }
            GameObject fx = listSlolMaterialEvolve[i].GetChild(2).gameObject;
            fx.SetActive(false);
            fx.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(1).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.8f);
        listMaterialEvolve = new List<BaseItem>();
        MainMenuManager.instance.ShowRedDotInventory();
    }

 
    /// <summary>
    /// Waits for the effect, then rolls with the same rate rule as ButtonOKStartEvolve.
    /// Random.Range with integers returns 1 through 99, so a rate of 100 always succeeds and a rate
    /// of 0 never does.
    /// </summary>
    private IEnumerator StartEvolve(){
        yield return new WaitForSeconds(5.5f);
        FxMainEvolve.SetActive(false);
        int rateEvolve = (int)curItemEvolve.rateUpgradeReal[curItemEvolve.star] + totalRateHammer;
        if((int)curItemEvolve.rateUpgradeFake[curItemEvolve.star] + totalRateHammer >= 100)
            rateEvolve = 100; 
        if(Random.Range(1, 100) <= rateEvolve)
            EvolveSuccess();
        else
            EvolveFailed();

        // Coins and gems are charged on both success and failure, and the running totals are
        // zeroed afterwards so the redraw below starts fresh.
        ResetHammer();
        MainMenuManager.instance.UpdateCoin(-totalCoinEvolve);
        MainMenuManager.instance.UpdateGem(-totalGemEvolve);
        totalCoinEvolve = 0;
        totalGemEvolve = 0;
        totalRateHammer = 0;
        totalRateEvolve = 0;

        // Redraws the same item, which now has its new star after a success, and re-adds the base
        // coin price for the next attempt. A five-star item cannot evolve further, so the target
        // is cleared instead.
        if(curItemEvolve.star < 5)
            ShowItemEvolve();
        else
            ResetStateEvolve();
    }

    /// <summary>
    /// Applies the star increase through ItemsManager, then fills the success popup from the
    /// updated item.
    /// </summary>
    private void EvolveSuccess(){
        PlayAudio(audioEvolveSuccess);
        ItemsManager.instance.EvolveItem(curItemEvolve);
        popUpSuccess.SetActive(true);
        popUpSuccess.GetComponent<UIEvolveSuccess>().SetValuePopUp(curItemEvolve);
    }

    private void EvolveFailed(){
        PlayAudio(audioEvolveFailed);
        popUpFailed.SetActive(true);
    }

    /// <summary>
    /// Evolve materials carry no cost or experience, so removing one only redraws the slots and the
    /// grid.
    /// </summary>
    public void ButtonUnMaterialEvolve (int index) {
        listMaterialEvolve.RemoveAt(index);
        ShowListMaterialEvolve();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }


    /// <summary>
    /// Same slot drawing as for power-up materials: the first Count slots filled, the rest hidden.
    /// </summary>
    private void ShowListMaterialEvolve(){
       
        for(int i = 0; i < listMaterialEvolve.Count ; i++){
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(true);
            listSlolMaterialEvolve[i].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(listMaterialEvolve[i].avatar);
            Transform tranStar = listSlolMaterialEvolve[i].GetChild(1);
            tranStar.gameObject.SetActive(true);
            for(int j=0; j< 5 ; j++){
                tranStar.GetChild(j).gameObject.SetActive(false);
            }
            for(int j=0; j< listMaterialEvolve[i].star ; j++){
                tranStar.GetChild(j).gameObject.SetActive(true);
            }
        }
        for(int i= listMaterialEvolve.Count; i<listSlolMaterialEvolve.Length; i++){
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(1).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(2).gameObject.SetActive(false);
        }
       
    }

    /// <summary>
    /// Toggles one hammer and moves its rate and gem cost in or out of the totals. For example, a
    /// hammer with rateUp 10 and cost 20 adds 10% and 20 gems when selected and removes the same
    /// amounts when deselected. A target must be chosen first.
    /// </summary>
    public void ButtonClickHammer(int index){
        if(curItemEvolve.id != 0){
            if(hammer[index].isSelect){
                hammer[index].isSelect = false;
                UpdateTotalRateHammer(-hammer[index].rateUp);
                UpdateTotalGemEvolve(-hammer[index].cost);
                listCheckHammer[index].SetActive(false);
            }else{
                hammer[index].isSelect = true;
                UpdateTotalRateHammer(hammer[index].rateUp);
                UpdateTotalGemEvolve(hammer[index].cost);
                listCheckHammer[index].SetActive(true);
            }
            MainMenuManager.instance.AudioEquipItem();
        }
        else{
            LoadingScene.instance.PopUp("没有选择装备!");
        }
    }

    /// <summary>
    /// Running totals: each call adds its amount, so callers pass negative values to take amounts
    /// back.
    /// </summary>
    private void UpdateTotalCoinEvolve(int amount){
        totalCoinEvolve +=  amount;
        txtCostCoin.text = totalCoinEvolve + string.Empty;
    }

    private void UpdateTotalGemEvolve(int amount){
        totalGemEvolve +=  amount;
        txtCostGem.text = totalGemEvolve + string.Empty;
    }

    private void UpdateTotalRateHammer(int amount){
        totalRateHammer += amount;
        txtRateHammer.text = "(+" + totalRateHammer + "%)";
    }

    private void UpdateTotalRateEvolve(int value){
        txtRateEvolve.text = value + "%";
    }

    /// <summary>
    /// Clears the check marks and selection flags of the first three hammers, so both arrays need
    /// at least three entries, and shows a gem cost of 0.
    /// </summary>
    private void ResetHammer(){
        for(int i=0;i<3 ; i++){
            listCheckHammer[i].SetActive(false);
            hammer[i].isSelect = false;
        }
        txtCostGem.text = "0";
    }

    #endregion

    public void ButtonClosePopUpFailed(){
        popUpFailed.SetActive(false);
    }
    
    #region INIT SOUND
    
    /// <summary>
    /// Null clips are ignored. Assigning a new clip and calling Play on the single AudioSource cuts
    /// off any sound still playing.
    /// </summary>
    public void PlayAudio (AudioClip clip) {
        if(clip != null){
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    #endregion

    /// <summary>
    /// Searches the parent of obj and every active descendant for Text components, and replaces the
    /// success-rate and max-level labels with Chinese. Replaced text no longer contains the English
    /// key, so repeat calls change nothing.
    /// </summary>
    private void ChangeUI (GameObject obj) {
        RectTransform[] rectTransforms = obj.gameObject.transform.parent.gameObject.transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++) {
            if (rectTransforms[i].GetComponent<Text>() != null) {    
                if (rectTransforms[i].GetComponent<Text>().text.Contains("SUCCESS RATE")) {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("SUCCESS RATE", "成功率");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("MAX LV")) {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("MAX LV", "最高等级");
                }
            }
        }

    }

    /// <summary>
    /// Replaces English option labels in the built option text with Chinese ones, one key at a
    /// time.
    /// </summary>
    string ModifyOptionsText(string text)
    {
        Debug.Log("武器信息222 " + text);
        if (text.Contains("BONUS EXP GAINS"))
        {
            text = text.Replace("BONUS EXP GAINS", "奖金经验收益");
        }
        
         
          if (text.Contains("LIFE STEAL"))
        {
            text = text.Replace("LIFE STEAL", "吸取生命");
        }
        if (text.Contains("CRITICAL DAMAGE"))
        {
            text = text.Replace("CRITICAL DAMAGE", "极限伤害");
        }
        // Keys that contain a shorter key come first. Otherwise "INCREASE ARMOR" would match
        // inside "INCREASE ARMOR PER LEVEL" and leave "PER LEVEL" untranslated; the same holds for
        // max HP and damage.
        if (text.Contains("INCREASE ARMOR PER LEVEL"))
        {
            text = text.Replace("INCREASE ARMOR PER LEVEL", "每级增加防御上限");
        }
        if (text.Contains("INCREASE MAX HP PER LEVEL"))
        {
            text = text.Replace("INCREASE MAX HP PER LEVEL", "每级增加血量上限");
        }
        if (text.Contains("INCREASE DAMAGE PER LEVEL"))
        {
            text = text.Replace("INCREASE DAMAGE PER LEVEL", "每级增加伤害上限");
        }
           if (text.Contains("INCREASE ARMOR"))
        {
            text = text.Replace("INCREASE ARMOR", "增加防御");
        }
        
        if (text.Contains("INCREASE SKILL DAMAGE"))
        {
            text = text.Replace("INCREASE SKILL DAMAGE", "增加技能伤害");
        }
        if (text.Contains("BONUS GOLD AFTER KILL ENEMY"))
        {
            text = text.Replace("BONUS GOLD AFTER KILL ENEMY", "击倒后奖励金币");
        }  if (text.Contains("INCREASE MAX HP"))
        {
            text = text.Replace("INCREASE MAX HP", "增加最大血量");
        }
        if (text.Contains("COOLDOWN"))
        {
            text = text.Replace("COOLDOWN", "冷却时间");
        }
        if (text.Contains("LUCK"))
        {
            text = text.Replace("LUCK", "幸运值");
        }
        if (text.Contains("LUCK"))
        {
            text = text.Replace("LUCK", "幸运值");
        }
        if (text.Contains("CRITICAL RATE"))
        {
            text = text.Replace("CRITICAL RATE", "暴击率");
        }
        if (text.Contains("BONUS COINS REWARD"))
        {
            text = text.Replace("BONUS COINS REWARD", "金币奖励");
        }
        if (text.Contains("INCREASE DAMAGE"))
        {
            text = text.Replace("INCREASE DAMAGE", "增加伤害");
        }
        if (text.Contains("DAMAGE DECREASE"))
        {
            text = text.Replace("DAMAGE DECREASE", "减少伤害");
        }
        if (text.Contains("BONUS COIN KILL ENEMY"))
        {
            text = text.Replace("BONUS COIN KILL ENEMY", "击杀奖励");
        }
        if (text.Contains("ONE HIT KILL CHANCE"))
        {
            text = text.Replace("ONE HIT KILL CHANCE", "一击必杀");
        }
        if (text.Contains("BLOCK CHANCE"))
        {
            text = text.Replace("BLOCK CHANCE", "阻拦概率");
        }
        if (text.Contains("HP REGEN PER SECOND"))
        {
            text = text.Replace("HP REGEN PER SECOND", "血量二次回复");
        }




        return text;
    }
    /// <summary>
    /// Rewrites the item's own name field, replacing known English item names with Chinese ones.
    /// Once a name is replaced, later calls on the same item leave it unchanged.
    /// </summary>
    void ModifyData(BaseItem item)
    {
        if (item.name.Contains("Wuju Sword"))
        {
            item.name = item.name.Replace("Wuju Sword", "闪光宝剑");
        } 
        if (item.name.Contains("Wuju Armor"))
        {
            item.name = item.name.Replace("Wuju Armor", "闪光盔甲");
        }
        if (item.name.Contains("Wuju Ring"))
        {
            item.name = item.name.Replace("Wuju Ring", "闪光指环");
        }
        if (item.name.Contains("Wuju Pendant"))
        {
            item.name = item.name.Replace("Wuju Pendant", "闪光垂饰");
        }
        if (item.name.Contains("Devil Blade"))
        {
            item.name = item.name.Replace("Devil Blade", "魔王大刀");

        }
        if (item.name.Contains("Devil Armor"))
        {
            item.name = item.name.Replace("Devil Armor", "魔王盔甲");

        }
        if (item.name.Contains("Devil Ring"))
        {
            item.name = item.name.Replace("Devil Ring", "魔王指环");

        }
        if (item.name.Contains("Devil Pendant"))
        {
            item.name = item.name.Replace("Devil Pendant", "魔王垂饰");

        }
        if (item.name.Contains("Golden Pendant"))
        {
            item.name = item.name.Replace("Golden Pendant", "黄金垂饰");

        }
        if (item.name.Contains("Golden Armor"))
        {
            item.name = item.name.Replace("Golden Armor", "黄金盔甲");

        }
        if (item.name.Contains("Golden Ring"))
        {
            item.name = item.name.Replace("Golden Ring", "黄金指环");

        }
        if (item.name.Contains("Golden Slayer"))
        {
            item.name = item.name.Replace("Golden Slayer", "黄金宝剑");
        }

        if (item.name.Contains("Doom Pendant"))
        {
            item.name = item.name.Replace("Doom Pendant", "紫光垂饰");

        }
        if (item.name.Contains("Doom Armor"))
        {
            item.name = item.name.Replace("Doom Armor", "紫光盔甲");

        }
        if (item.name.Contains("Doom Blade"))
        {
            item.name = item.name.Replace("Doom Blade", "紫光大刀");

        }
        if (item.name.Contains("Doom Ring"))
        {
            item.name = item.name.Replace("Doom Ring", "紫光指环");

        }

        if (item.options != null)
        {

            for (int i = 0; i < item.options.Count; i++)
            {

                Debug.Log("武器信息33333-描述 " + item.options[i].value);

            }
        
         }
    }




    /// <summary>
    /// Like ChangeUI, but searches obj itself and its active descendants for the warning title and
    /// the material-loss notice.
    /// </summary>
    private void ChangeUIPopUp(GameObject obj)
    {
        RectTransform[] rectTransforms = obj.gameObject.transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].GetComponent<Text>() != null)
            {    
                if (rectTransforms[i].GetComponent<Text>().text.Contains("WARNING"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("WARNING", "警告");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("THE MATERIAL WILL BE LOST WHEN PERFORMING EVOLUTION"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("THE MATERIAL WILL BE LOST WHEN PERFORMING EVOLUTION", "强化将会消耗材料");
                }
        
        

            }
        }

    }
}
