/*
 * Runs the shop screen: buying stamina, coins and gems, opening coin or gem chests, and watching
 * rewarded videos, all through the MainMenuManager, PlayerProfile, ItemsManager and LoadingScene
 * singletons. Awake swaps English popup text for Chinese, and Start scales the layout for wide
 * screens and rewrites pack labels. A chest purchase sets the pack index, the coin-or-gem flag and
 * the chest count, then opens a confirm popup. BuyItemCoinSuccess or BuyItemGemSuccess rolls the
 * items and starts a coroutine that shows them. ButtonCloseChestAnim then opens the next chest for
 * free until the count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIShopManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake. A later instance leaves it unchanged and is not
    /// destroyed.
    /// </summary>
    public static UIShopManager instance;

    [Header("MAIN")]
    [SerializeField] Transform uiMain;
    [SerializeField] Transform uiBack;

    /// <summary>
    /// Parallel to listPacks: tab button i shows pack list i. Start and ButtonType index listPacks
    /// with buttonType's length, so listPacks must be at least as long.
    /// </summary>
    [SerializeField] Transform[] buttonType;
    [SerializeField] GameObject[] listPacks;

    [SerializeField] Animator anim;

    [SerializeField] GameObject popUp_fullSlot;

    [SerializeField] UIOpenCoinChestFree openChessFree;

    int curIndexSelectType;

    Vector3 orgScaleButtonType;

    /// <summary>
    /// Makes sure a multi-chest purchase is paid for only once. It is cleared when a chest pack is
    /// chosen and set after the first paid open, so the free follow-up opens never charge again.
    /// </summary>
    bool isUpdateMoney;

    [SerializeField] PackStamina[] packStamina;
    [SerializeField] PackCoin[] packCoins;
    [SerializeField] PackGem[] packGems;

    [SerializeField] PackItemCoin[] packCoinChest;
    [SerializeField] PackItemGem[] packGemChest;
    

    [SerializeField] GameObject chestAnim;
    [SerializeField] SkeletonAnimator chestAnimator;

    /// <summary>
    /// Reward slots in the chest animation. The layout code uses indices 0 to 4, so at least five
    /// are needed. Each slot needs child 1 with a SpriteRenderer and child 2 holding five star
    /// objects.
    /// </summary>
    [SerializeField] GameObject[] listChestSlot; //the vi tri hien thi
    [SerializeField] GameObject popUpConfirmBuy;
    [HideInInspector] public int curIndexCoinChest;
    public int curIndexGemChest;
    /// <summary>
    /// How many chests of the current purchase are still to open. Each open decreases it by one,
    /// and ButtonCloseChestAnim keeps opening until it is zero or less.
    /// </summary>
    public int countChestOpened;

    /// <summary>
    /// Blocks ButtonCloseChestAnim while items are still being shown. The coroutine sets it to true
    /// after its waits, and the close handler clears it again.
    /// </summary>
    [SerializeField] bool canCloseAnim;

    /// <summary>
    /// Chooses which success method ButtonOKConfirmOpen and ButtonCloseChestAnim call, and so which
    /// pack array and index are read.
    /// </summary>
    bool isClickChestCoin; //true if chest coin, false if chest gem

    [SerializeField] Text txtCountWatchVideo;

    /// <summary>
    /// Claims the singleton, then rewrites the text of the full-slot and confirm popups once,
    /// before any of them can be shown.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        ChangeUIFullSlot();
        ChangeUIConfirmBuy();
    }

    private void Start()
    {
        ScaleUI();
        Init();
        
        // Gem packs are matched by the object name "ListPackGem" and get the gem label and
        // watch-count rewrite. All other lists get the general word replacement and sale-marker
        // toggling.
        for (int i = 0; i < buttonType.Length; i++)
        {
            if (listPacks[i].name == "ListPackGem")
            {
                ChangePriceGem(listPacks[i]);
            }
            else
            {
                ChangeUI(listPacks[i]);
            }
        }
    }

    /// <summary>
    /// Applies only when the aspect ratio is above 1.8. For example, 2340x1080 gives about 2.17, so
    /// the back button moves, the main panel shrinks and widens to 2070, and every pack list widens
    /// to 2050. At 1920x1080 the ratio is about 1.78, so the scene layout stays as it is.
    /// </summary>
    void ScaleUI()
    {
        if (((float)Screen.width / (float)Screen.height) > 1.8f)
        {
            uiBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(120, -75, 0);
            uiMain.localScale = new Vector3(0.93f, 0.88f, 1);

            RectTransform mainRect = uiMain.GetComponent<RectTransform>();
            mainRect.localPosition = new Vector3(0, -75, 0);
            mainRect.sizeDelta = new Vector2(2070, mainRect.sizeDelta.y);

            for (int i = 0; i < listPacks.Length; i++)
            {
                RectTransform packRect = listPacks[i].GetComponent<RectTransform>();

                packRect.sizeDelta = new Vector2(2050, packRect.sizeDelta.y);
            }
        }
    }

    void Init()
    {
        UpdateTextWatch10Video();
    }

    /// <summary>
    /// Tab selection: the chosen tab gets its first child (highlight) turned on, its pack list
    /// shown and full scale. Every other tab is hidden and scaled to 0.9.
    /// </summary>
    public void ButtonType(int index)
    {
        curIndexSelectType = index;

        for (int i = 0; i < buttonType.Length; i++)
        {
            if (i != index)
            {
                buttonType[i].GetChild(0).gameObject.SetActive(false);
                listPacks[i].SetActive(false);

                buttonType[i].localScale = Vector3.one * 0.9f;
            }
            else
            {
                buttonType[curIndexSelectType].GetChild(0).gameObject.SetActive(true);
                listPacks[curIndexSelectType].SetActive(true);

                buttonType[i].localScale = Vector3.one;
            }
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    public void ButtonBuyPackStamina(int index)
    {
        // Stamina at 100 or more refuses the purchase before the gem check, so no gems are spent.
        if (PlayerProfile.GetStamina() >= 100)
        {
            LoadingScene.instance.PopUp("体力已满");
            return;
        }

        // Pays from gems: stamina is added first, then priceGem is subtracted. With too few gems,
        // only a popup and a sound are played.
        if (PlayerProfile.GetGem() >= packStamina[index].priceGem)
        {
            MainMenuManager.instance.UpdateStamina(packStamina[index].staminaRecive);
            MainMenuManager.instance.UpdateGem(-packStamina[index].priceGem);

            LoadingScene.instance.PopUp("购买成功!");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {            
            LoadingScene.instance.PopUp("钻石不足");
            MainMenuManager.instance.PlayAudioNotEnough();
        }
    }

    public void ButtonWatchVideoStamina()
    {
        if (PlayerProfile.GetInternetConnection())
        {
            #region TRIGGER RewardedAd

            RewardedManager.instance.ShowRewardedVideoAds(19, "video_reward_shop_stamina");

            #endregion

            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Grants a fixed 10 stamina with no cap check, unlike ButtonBuyPackStamina.
    /// </summary>
    public void RewardWatchVideoStamina()
    {
        MainMenuManager.instance.UpdateStamina(10);
    }

    /// <summary>
    /// Same gem check and payment order as the stamina pack, but with no upper limit on coins.
    /// </summary>
    public void ButtonBuyPackCoin(int index)
    {
        if (PlayerProfile.GetGem() >= packCoins[index].priceGem)
        {
            MainMenuManager.instance.UpdateCoin(packCoins[index].coinRecive);
            MainMenuManager.instance.UpdateGem(-packCoins[index].priceGem);

            LoadingScene.instance.PopUp("购买成功!");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {            
            LoadingScene.instance.PopUp("钻石不足");
            MainMenuManager.instance.PlayAudioNotEnough();            
        }
    }

    /// <summary>
    /// Hands the purchase to IAPControl by pack index and records the click in PlayerProfile. No
    /// gems are added here. BuyGemSuccessfully grants them by the same index.
    /// </summary>
    public void ButtonBuyPackGem(int index)
    {
        IAPControl.instance.BuyProductID(index);

        PlayerProfile.ClickIAP();
    }

    public void BuyGemSuccessfully(int index)
    {
        MainMenuManager.instance.UpdateGem(packGems[index].gemRecive);

        LoadingScene.instance.PopUp("购买成功!");
    }

    /// <summary>
    /// Confirm button of the chest popup. It opens the first chest as a paid open (isFree false),
    /// so the price is charged there.
    /// </summary>
    public void ButtonOKConfirmOpen()
    {
        if (isClickChestCoin)
            BuyItemCoinSuccess(false);
        else
            BuyItemGemSuccess(false);
    }

    /// <summary>
    /// First step of a coin-chest purchase: it checks coins, warns about slots, stores the pack
    /// state and shows the confirm popup. No coins are spent until the chest is opened.
    /// </summary>
    public void ButtonBuyPackCoinChest(int index)
    {
        if (PlayerProfile.GetCoin() < packCoinChest[index].price)
        {           
            LoadingScene.instance.PopUp("金币不足");
            MainMenuManager.instance.PlayAudioNotEnough();
            return;
        }
        // Needs room for countChest plus 2 items. If there is not enough, the full-slot warning is
        // shown, but the method still continues to the confirm popup.
        if (!CheckSlotWhenBuy(packCoinChest[index].countChest + 2))
        {
            popUp_fullSlot.SetActive(true);
        }

        curIndexCoinChest = index;

        isClickChestCoin = true;

        isUpdateMoney = false;

        // Every chest in the pack is tracked here, so one confirmation opens them one after
        // another.
        countChestOpened = packCoinChest[curIndexCoinChest].countChest;

        ButtonOpenPopUpConfirm(true);
    }

    public void ButtonOpenPopUpConfirm(bool check)
    {
        popUpConfirmBuy.SetActive(check);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Opens one chest from packCoinChest[curIndexCoinChest]: it rolls 1 to 3 items, adds them to
    /// the inventory, starts the reveal coroutine, counts the chest as opened, and charges the
    /// price on the first paid open only.
    /// </summary>
    public void BuyItemCoinSuccess(bool isFree)
    {
        popUpConfirmBuy.SetActive(false);

        MainMenuManager.instance.PlayAudioOpenChest();

        // Cumulative weights: for item rates 50, 30 and 20, the pool becomes 50, 80 and 100, and
        // totalRate is 100. The fixed size of 50 means a pack may list at most 50 items.
        float[] ratePool = new float[50];

        float totalRate = 0;

        ItemShop[] items = packCoinChest[curIndexCoinChest].items;

        for (int i = 0; i < items.Length; i++)
        {
            totalRate = totalRate + items[i].rate;

            ratePool[i] = totalRate;
        }

        // The integer Random.Range excludes its upper bound, so rand runs from 1 to
        // ITEM_RATE_OPEN_CHEST_COUNT[2] minus 1. A value above index 1 gives three items, above
        // index 0 gives two, and anything else gives one.
        int rand = Random.Range(1, ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[2]);
        int numItem;

        if (rand > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[1])
        {
            numItem = 3;
        }
        else if (rand > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[0])
        {
            numItem = 2;
        }
        else
        {
            numItem = 1;
        }

        List<ItemShop> itemsBuy = new List<ItemShop>(numItem);

        for (int i = 0; i < numItem; i++) //random item roi cho vao itemBUy
        {
            // The float Random.Range includes both ends, so rate can be 0 or exactly totalRate.
            // Each of the numItem draws is independent, so the same item can be picked more than
            // once.
            float rate = Random.Range(0, totalRate);

            float preRate = 0;
            for (int j = 0; j < items.Length; j++)
            {
                // The first match wins, so a value on a boundary goes to the lower item. With the
                // pool 50, 80, 100: 50 picks item 0, 65 fails item 0, sets preRate to 50 and picks
                // item 1, and 95 picks item 2.
                if (rate >= preRate && rate <= ratePool[j])
                {
                    Item itemBuy = items[j].item.GetComponent<Item>();

                    // The item is added to the inventory list that matches its type. A type
                    // outside these four cases is not added to the inventory, but it is still
                    // shown in the reveal.
                    switch (itemBuy.type)
                    {
                        case (int)TYPE_ITEM.WEAPON:
                            ItemsManager.instance.AddSword(itemBuy);
                            break;
                        case (int)TYPE_ITEM.ARMOR:
                            ItemsManager.instance.AddArmor(itemBuy);
                            break;
                        case (int)TYPE_ITEM.RING:
                            ItemsManager.instance.AddRing(itemBuy);
                            break;
                        case (int)TYPE_ITEM.PENDANT:
                            ItemsManager.instance.AddPendant(itemBuy);
                            break;
                    }

                    itemsBuy.Add(items[j]); 

                    break;
                }
                preRate = ratePool[j];
            }
        }

        // The coroutine runs at once up to its first wait, so the chest animation and hidden slots
        // are set before the count and the coins change below.
        StartCoroutine(ShowCoinChestAnim(itemsBuy));        

        countChestOpened--;

        // Free opens come from ButtonCloseChestAnim and the reward paths. Because of
        // isUpdateMoney, a three-chest pack charges its price once, on the first open.
        if (!isFree)
        {
            if (!isUpdateMoney)
            {
                MainMenuManager.instance.UpdateCoin(-packCoinChest[curIndexCoinChest].price);
                isUpdateMoney = true;
            }
        }

        MainMenuManager.instance.ShowRedDotInventory();
    }

    /// <summary>
    /// Plays the chest open with the pack's Spine skin, waits 0.82 s, then fills the slots with the
    /// rolled items. After another 0.6 s it allows the screen to be closed.
    /// </summary>
    IEnumerator ShowCoinChestAnim(List<ItemShop> items)
    {
        chestAnim.SetActive(true);

        // Turning the animator object off and on again, then calling Initialize(true), restarts
        // the animation with the new skin even when the object was already showing a chest.
        chestAnimator.gameObject.SetActive(false);
        chestAnimator.gameObject.SetActive(true);

        chestAnimator.initialSkinName = packCoinChest[curIndexCoinChest].skinNameChest;
        chestAnimator.Initialize(true);

        for (int i = 0; i < listChestSlot.Length; i++)
        {
            listChestSlot[i].SetActive(false);
        }

        yield return new WaitForSeconds(0.82f);

        /// <summary>
        /// hien thanh cong
        /// </summary>
        MainMenuManager.instance.PlayAudioOpenItem();

        for (int i = 0; i < items.Count; i++)
        {
            Transform slot;

            // Slot layout by count: one item goes to slot 1, two items to slots 3 and 4, and three
            // items to slots 0, 1 and 2.
            if (items.Count == 1)
                slot = listChestSlot[1].transform;
            else if (items.Count == 2)
                slot = listChestSlot[3 + i].transform; //3, 4
            else
                slot = listChestSlot[i].transform;

            Item item = items[i].item.GetComponent<Item>();

            // All five stars are cleared first, because slots are reused between opens. Then the
            // first item.star stars are shown, so star must be between 0 and 5.
            for (int a = 0; a < 5; a++)
            {
                slot.GetChild(2).GetChild(a).gameObject.SetActive(false);
            }


            for (int j = 0; j < item.star; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(true);
            }

            slot.gameObject.SetActive(true);
            // The icon is copied from the first grandchild SpriteRenderer of the item prefab, so
            // every chest item prefab needs that child layout.
            slot.GetChild(1).GetComponent<SpriteRenderer>().sprite = items[i].item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;

            // Weapons are tilted -45 degrees. Every other type resets the rotation to zero,
            // because the slot may still carry the tilt of an earlier weapon.
            if (item.type == (int)TYPE_ITEM.WEAPON)
            {
                slot.GetChild(1).localEulerAngles = new Vector3(0, 0, -45);
            }
            else
            {
                slot.GetChild(1).localEulerAngles = Vector3.zero;
            }
        }

        yield return new WaitForSeconds(0.6f);

        canCloseAnim = true;
    }

    /// <summary>
    /// Same flow as ButtonBuyPackCoinChest, but it checks gems and packGemChest, and it clears
    /// isClickChestCoin so the gem path is used when opening.
    /// </summary>
    public void ButtonBuyPackGemChest(int index)
    {
        if (PlayerProfile.GetGem() < packGemChest[index].price)
        {            
            LoadingScene.instance.PopUp("钻石不足");
            MainMenuManager.instance.PlayAudioNotEnough();
            return;
        }

        if (!CheckSlotWhenBuy(packGemChest[index].countChest + 2))
        {
            popUp_fullSlot.SetActive(true);
        }
        
        curIndexGemChest = index;

        isClickChestCoin = false;

        isUpdateMoney = false;

        countChestOpened = packGemChest[curIndexGemChest].countChest;

        ButtonOpenPopUpConfirm(true);
    }

    /// <summary>
    /// Same roll, grant and charge logic as BuyItemCoinSuccess, reading
    /// packGemChest[curIndexGemChest] and subtracting gems instead of coins on the first paid open.
    /// </summary>
    public void BuyItemGemSuccess(bool isFree)
    {
        popUpConfirmBuy.SetActive(false);

        MainMenuManager.instance.PlayAudioOpenChest();

        float[] ratePool = new float[50];

        float totalRate = 0;

        ItemShop[] items = packGemChest[curIndexGemChest].items;

        for (int i = 0; i < items.Length; i++)
        {
            totalRate = totalRate + items[i].rate;

            ratePool[i] = totalRate;
        }

        int rand = Random.Range(1, ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[2]);
        int numItem;

        if (rand > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[1])
        {
            numItem = 3;
        }
        else if (rand > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[0])
        {
            numItem = 2;
        }
        else
        {
            numItem = 1;
        }

        List<ItemShop> itemsBuy = new List<ItemShop>(numItem);

        for (int i = 0; i < numItem; i++)
        {
            float rate = Random.Range(0, totalRate);

            float preRate = 0;
            for (int j = 0; j < items.Length; j++)
            {
                if (rate >= preRate && rate <= ratePool[j])
                {
                    Item itemBuy = items[j].item.GetComponent<Item>();

                    switch (itemBuy.type)
                    {
                        case (int)TYPE_ITEM.WEAPON:
                            ItemsManager.instance.AddSword(itemBuy);
                            break;
                        case (int)TYPE_ITEM.ARMOR:
                            ItemsManager.instance.AddArmor(itemBuy);
                            break;
                        case (int)TYPE_ITEM.RING:
                            ItemsManager.instance.AddRing(itemBuy);
                            break;
                        case (int)TYPE_ITEM.PENDANT:
                            ItemsManager.instance.AddPendant(itemBuy);
                            break;
                    }

                    itemsBuy.Add(items[j]);

                    break;
                }
                preRate = ratePool[j];
            }
        }

        MainMenuManager.instance.PlayAudioOpenChest();
        StartCoroutine(ShowGemChestAnim(itemsBuy));

        countChestOpened--;

        if (!isFree)
        {
            if (!isUpdateMoney)
            {
                MainMenuManager.instance.UpdateGem(-packGemChest[curIndexGemChest].price);
                isUpdateMoney = true;
            }
        }

        MainMenuManager.instance.ShowRedDotInventory();
    }

    /// <summary>
    /// Same reveal sequence as ShowCoinChestAnim, taking the skin from
    /// packGemChest[curIndexGemChest].
    /// </summary>
    IEnumerator ShowGemChestAnim(List<ItemShop> items)
    {
        chestAnim.SetActive(true);

        chestAnimator.gameObject.SetActive(false);
        chestAnimator.gameObject.SetActive(true);

        chestAnimator.initialSkinName = packGemChest[curIndexGemChest].skinNameChest;
        chestAnimator.Initialize(true);

        for (int i = 0; i < listChestSlot.Length; i++)
        {
            listChestSlot[i].SetActive(false);
        }

        yield return new WaitForSeconds(0.82f);

        /// <summary>
        /// hien thanh cong
        /// </summary>
        MainMenuManager.instance.PlayAudioOpenItem();

        for (int i = 0; i < items.Count; i++)
        {
            Transform slot;

            if (items.Count == 1)
                slot = listChestSlot[1].transform;
            else if (items.Count == 2)
                slot = listChestSlot[3 + i].transform;
            else
                slot = listChestSlot[i].transform;

            Item item = items[i].item.GetComponent<Item>();

            for (int a = 0; a < 5; a++)
            {
                slot.GetChild(2).GetChild(a).gameObject.SetActive(false);
            }


            for (int j = 0; j < item.star; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(true);
            }

            slot.gameObject.SetActive(true);
            slot.GetChild(1).GetComponent<SpriteRenderer>().sprite = items[i].item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;

            if (item.type == (int)TYPE_ITEM.WEAPON)
            {
                slot.GetChild(1).localEulerAngles = new Vector3(0, 0, -45);
            }
            else
            {
                slot.GetChild(1).localEulerAngles = Vector3.zero;
            }
        }

        yield return new WaitForSeconds(0.6f);

        canCloseAnim = true;
    }

    /// <summary>
    /// Tap handler on the chest screen, ignored until the reveal coroutine finishes. For example, a
    /// pack of 3 opens with the count at 2; each tap then opens the next chest for free, bringing
    /// the count to 1 and then 0, and the tap after that hides the screen.
    /// </summary>
    public void ButtonCloseChestAnim()
    {
        if (canCloseAnim)
        {
            if (countChestOpened <= 0)
            {
                chestAnim.SetActive(false);
            }
            else
            {
                if (isClickChestCoin) //coin
                    BuyItemCoinSuccess(true);
                else
                    BuyItemGemSuccess(true);
            }

            canCloseAnim = false;
        }
    }

    public void ClosePopupConfirm()
    {
        popUpConfirmBuy.SetActive(false);
    }

    public void CloseAnim()
    {
        anim.Play("Close", 0, 0);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Counts the entries whose isSelect is false. Entries with isSelect set do not count toward
    /// the used inventory slots.
    /// </summary>
    int CountItem(List<BaseItem> list)
    {
        int sum = 0;

        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isSelect)
                sum++;
        }

        return sum;
    }

    /// <summary>
    /// True only if the counted items plus amount stay strictly below the slot capacity. For
    /// example, with 20 counted items, amount 5 and capacity 25, 25 &lt; 25 is false, so the
    /// full-slot warning is shown.
    /// </summary>
    bool CheckSlotWhenBuy(int amount)
    {
        int sum = CountItem(ItemsManager.instance.listSwords.listSwords)
            + CountItem(ItemsManager.instance.listArmors.listArmors)
            + CountItem(ItemsManager.instance.listRings.listRings)
            + CountItem(ItemsManager.instance.listPendants.listPendants)
            + amount;
        
        return sum < PlayerProfile.GetSlotInventory();
    }

    public void ClosePopUpSlot()
    {
        popUp_fullSlot.SetActive(false);
        MainMenuManager.instance.PlayAudioButton();
    }

    public void RewardWatchChestFree()
    {
        openChessFree.RewardWatchVideoChestWatch();
    }

    /// <summary>
    /// Opens countChest chests of the given coin or gem pack index for free. It sets the same state
    /// a purchase sets, without the confirm popup or the slot check.
    /// </summary>
    public void RewardChest(int countChest, int indexChest, bool isCoinChest)
    {
        countChestOpened = countChest;

        if (isCoinChest)
        {
            curIndexCoinChest = indexChest;

            isClickChestCoin = true;

            BuyItemCoinSuccess(true);
        }
        else
        {
            curIndexGemChest = indexChest;

            isClickChestCoin = false;

            BuyItemGemSuccess(true);
        }
    }

    public void ButtonWatch10Video()
    {
        if (PlayerProfile.GetInternetConnection())
        {
            #region TRIGGER RewardedAd

            RewardedManager.instance.ShowRewardedVideoAds(20, "video_reward_watch10video");

            #endregion

            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Saves progress toward the ten-video reward. For example, a stored count of 9 becomes 10, is
    /// reset to 0, and grants the chest before 0 is saved and shown as 0/10.
    /// </summary>
    public void RewardWatch10Video()
    {
        int count = PlayerProfile.GetCountWatch10Video();

        count++;

        if (count >= 10)
        {
            count = 0;

            RewardDoneWatch10Video();
        }

        PlayerProfile.SetCountWatch10Video(count);

        UpdateTextWatch10Video();
    }

    /// <summary>
    /// Picks 0, 1 or 2 and doubles it, so the free chest is gem pack 0, 2 or 4. packGemChest
    /// therefore needs at least five entries.
    /// </summary>
    void RewardDoneWatch10Video()
    {
        int rand = Random.Range(0, 3);
        rand *= 2;

        RewardChest(1, rand, false);
    }

    /// <summary>
    /// Shows the stored watch count against the fixed target of 10.
    /// </summary>
    void UpdateTextWatch10Video()
    {
        int numWatch = PlayerProfile.GetCountWatch10Video();

        txtCountWatchVideo.text = numWatch + "/10";
    }

    /// <summary>
    /// Prepares a non-gem pack list: it shows the Price_Sale objects, hides the Cross and icon_sale
    /// objects, and replaces English words in every Text with Chinese. Only children active at that
    /// time are found.
    /// </summary>
    void ChangeUI(GameObject packList)
    {
        RectTransform[] rectTransforms = packList.gameObject.transform.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].gameObject.name == "Price_Sale")
            {
                rectTransforms[i].gameObject.SetActive(true);
            }
            else if (rectTransforms[i].gameObject.name == "Cross")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }
            else if (rectTransforms[i].gameObject.name == "icon_sale")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }

            // The words are replaced in order by plain substring, so a word inside a longer one is
            // replaced too. The whole phrase in the last check must therefore contain none of the
            // earlier words.
            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                if (rectTransforms[i].GetComponent<Text>().text.Contains("COINS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("COINS", "金币");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("GEMS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("GEMS", "钻石");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("PACK"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("PACK", "礼包");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("COMBO"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("COMBO", "组合");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("STAMINA"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("STAMINA", "体力");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("FREE"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("FREE", "免费");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("BONUS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("BONUS", "奖金");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("STARS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("STARS", "星星");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("LEVEL"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("LEVEL", "级");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("OPTIONS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("OPTIONS", "特性");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("CHEST"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("CHEST", "宝箱");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("NORMAL"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("NORMAL", "普通");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("RANDOM"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("RANDOM", "随机");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("EPIC"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("EPIC", "史诗");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("WEAPON"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("WEAPON", "宝剑");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("ARMOR"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("ARMOR", "盔甲");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("ACCESSORY"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("ACCESSORY", "辅助");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("DEVIL"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("DEVIL", "魔王");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("SET"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("SET", "套装");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("BLADE"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("BLADE", "大刀");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("RING"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("RING", "指环");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("PENDANT"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("PENDANT", "垂饰");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("WATCH 10 VIDEOS TO OPEN"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("WATCH 10 VIDEOS TO OPEN", "观看10次广告打开");
                }
            }
        }
    }

    /// <summary>
    /// Prints the current prices of gem, coin and stamina packs to the console. It maps the listed
    /// priceMoney values of gem packs to new amounts, for example 1.99 to 4 and 15.99 to 12. Other
    /// values stay as they are.
    /// </summary>
    void ChangeItemPrice()
    {
        for (int i = 0; i < packGems.Length; i++)
        {
            print("packGems价格 "+packGems[i].priceMoney);
            if (packGems[i].priceMoney == 0.99)
            {
                packGems[i].priceMoney = 2f;
            }
            else if (packGems[i].priceMoney == 1.99)
            {
                packGems[i].priceMoney = 4f;
            }
            else if (packGems[i].priceMoney == 3.99)
            {
                packGems[i].priceMoney = 8f;
            }
            else if (packGems[i].priceMoney == 7.99)
            {
                packGems[i].priceMoney = 10f;
            }
            else if (packGems[i].priceMoney == 15.99)
            {
                packGems[i].priceMoney = 12f;
            }
        }

        for (int i = 0; i < packCoins.Length; i++)
        {
            print("packCoins价格 " + packCoins[i].priceGem);
        }

        for (int i = 0; i < packStamina.Length; i++)
        {
            print("packStamina价格 " + packStamina[i].priceGem);
        }
    }
    /// <summary>
    /// Passes true to include inactive children, because the full-slot popup is normally hidden
    /// when Awake runs. Its warning title and message are swapped for Chinese text.
    /// </summary>
    void ChangeUIFullSlot()
    {
        RectTransform[] rectTransforms = popUp_fullSlot.gameObject.transform.GetComponentsInChildren<RectTransform>(true);

        for (int i = 0; i < rectTransforms.Length; i++)
        {


            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                if (rectTransforms[i].GetComponent<Text>().text.Contains("WARNING"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("WARNING", "警告");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("YOUR INVENTORY IS FULL! YOUR ITEMS WILL BE DESTROYED IF YOU DON'T HAVE AVAILABLE SLOT"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("YOUR INVENTORY IS FULL! YOUR ITEMS WILL BE DESTROYED IF YOU DON'T HAVE AVAILABLE SLOT", "你的背包已满！你可以将不用装备出售或销毁");
                }
            }
        }
    }

    /// <summary>
    /// Replaces the confirm popup's title and question with Chinese text. No includeInactive flag
    /// is passed, so text under objects inactive at Awake is left unchanged.
    /// </summary>
    void ChangeUIConfirmBuy()
    {
        RectTransform[] rectTransforms = popUpConfirmBuy.gameObject.transform.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                if (rectTransforms[i].GetComponent<Text>().text.Contains("CONFIRM"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("CONFIRM", "确认");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("ARE YOU SURE TO OPEN THIS CHEST"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("ARE YOU SURE TO OPEN THIS CHEST", "你确定要打开这个箱子吗");
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the combo-sale prices and the ad-count labels of the gem list. It depends on
    /// listPacks[3] being the gem pack list.
    /// </summary>
    public void UpdateTextIapWatchVideo()
    {
        UIShopComboSale.instance.ChangePrice();

        ChangePriceGem(listPacks[3]);
    }

    /// <summary>
    /// Replaces gem and pack words in every Text. On non-Text objects named Pack1 to Pack3 (2), it
    /// rewrites the child named Price into an ad-progress label for watch counter 0 to 4.
    /// </summary>
    void ChangePriceGem(GameObject packList)
    {
        RectTransform[] rectTransforms = packList.gameObject.transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                if (rectTransforms[i].GetComponent<Text>().text.Contains("GEMS"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("GEMS", "钻石");
                }
                // Runs after the "GEMS" check, so "100 GEMS" is replaced as a whole word. With the
                // opposite order, "GEMS" would be left as the replacement text followed by "S".
                if (rectTransforms[i].GetComponent<Text>().text.Contains("GEM"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("GEM", "钻石");
                }
                if (rectTransforms[i].GetComponent<Text>().text.Contains("PACK"))
                {
                    rectTransforms[i].GetComponent<Text>().text = rectTransforms[i].GetComponent<Text>().text.Replace("PACK", "礼包");
                }
            }
            else
            {
                // Each pack name maps to a fixed counter index: Pack1 to 0, Pack2 to 1, Pack3 to
                // 2, Pack3 (1) to 3 and Pack3 (2) to 4. That index selects both the PlayerProfile
                // count and the IAPControl.ADSTIMES limit.
                if (rectTransforms[i].gameObject.name == "Pack1")
                {
                    RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                    for (int j = 0; j < packRectTransforms.Length; j++)
                    {
                        if (packRectTransforms[j].name == "Price")
                        {
                            packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                            packRectTransforms[j].GetComponent<Text>().fontSize = 32;
                            int count = PlayerProfile.GetCountIapWatchVideo(0);
                            // Builds the label as the watched count over the limit. For example, a
                            // count of 2 with ADSTIMES 5 shows 2/5 between the two fixed text
                            // parts. The font is copied from the main menu's stamina text, and the
                            // size is fixed at 32.
                            packRectTransforms[j].GetComponentInChildren<Text>().text = "看" + count + "/" + IAPControl.ADSTIMES[0] + "次广告";
                        }
                    }
                }
                else if (rectTransforms[i].gameObject.name == "Pack2")
                {
                    RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                    for (int j = 0; j < packRectTransforms.Length; j++)
                    {
                        if (packRectTransforms[j].name == "Price")
                        {
                            packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                            packRectTransforms[j].GetComponent<Text>().fontSize = 32;
                            int count = PlayerProfile.GetCountIapWatchVideo(1);
                            packRectTransforms[j].GetComponentInChildren<Text>().text = "看" + count + "/" + IAPControl.ADSTIMES[1] + "次广告";
                        }
                    }
                }
                else if (rectTransforms[i].gameObject.name == "Pack3")
                {
                    RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                    for (int j = 0; j < packRectTransforms.Length; j++)
                    {
                        if (packRectTransforms[j].name == "Price")
                        {
                            packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                            packRectTransforms[j].GetComponent<Text>().fontSize = 32;
                            int count = PlayerProfile.GetCountIapWatchVideo(2);
                            packRectTransforms[j].GetComponentInChildren<Text>().text = "看" + count + "/" + IAPControl.ADSTIMES[2] + "次广告";
                        }
                    }
                }
                else if (rectTransforms[i].gameObject.name == "Pack3 (1)")
                {
                    RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                    for (int j = 0; j < packRectTransforms.Length; j++)
                    {
                        if (packRectTransforms[j].name == "Price")
                        {
                            packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                            packRectTransforms[j].GetComponent<Text>().fontSize = 32;
                            int count = PlayerProfile.GetCountIapWatchVideo(3);
                            packRectTransforms[j].GetComponentInChildren<Text>().text = "看" + count + "/" + IAPControl.ADSTIMES[3] + "次广告";
                        }
                    }
                }
                else if (rectTransforms[i].gameObject.name == "Pack3 (2)")
                {
                    RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                    for (int j = 0; j < packRectTransforms.Length; j++)
                    {
                        if (packRectTransforms[j].name == "Price")
                        {
                            packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                            packRectTransforms[j].GetComponent<Text>().fontSize = 32;
                            int count = PlayerProfile.GetCountIapWatchVideo(4);
                            packRectTransforms[j].GetComponentInChildren<Text>().text = "看" + count + "/" + IAPControl.ADSTIMES[4] + "次广告";
                        }
                    }
                }
            }
        }
    }

}
