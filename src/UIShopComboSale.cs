/*
 * Drives a shop panel of combo and currency packs: ButtonIAP checks the connection and, for item
 * packs, free inventory slots before asking IAPControl to buy a product index, while the public
 * BuySuccess methods grant the items, gems and coins of each pack and show a popup. In Awake the
 * class records itself as the shared instance, then rewrites the full-inventory popup's English
 * text into Chinese and restyles every active "Price" label. Start then runs ChangePrice, which
 * fills each pack's "Price_Sale" label with an ad-watch progress count read from PlayerProfile.
 * Item rewards are built by CreateItem, which loads a prefab from Resources and hands it to
 * ItemsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopComboSale : MonoBehaviour
{
    /// <summary>
    /// Shared handle set in Awake; only the first panel to wake is stored here, and later ones
    /// leave it unchanged.
    /// </summary>
    public static UIShopComboSale instance;
    /// <summary>
    /// Popup shown instead of a purchase when PlayerProfile reports too few free inventory slots;
    /// its labels are translated once in ChangeUI.
    /// </summary>
    [SerializeField] private GameObject popUpFullSlot;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Both UI passes run in Awake; ChangeUIPrice reads MainMenuManager.instance, so that
        // instance must already be set when this Awake runs.
        ChangeUI();
        ChangeUIPrice();
    }

    /// <summary>
    /// Entry point for the pack buttons, with index being the product number passed on to
    /// IAPControl.BuyProductID.
    /// </summary>
    public void ButtonIAP(int index)
    {
        // With no connection the method returns before ClickIAP, so nothing is recorded and no
        // purchase starts.
        if (!PlayerProfile.GetInternetConnection())
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
            return;
        }
        // Called for any index once the connection check passes, including indices the switch
        // below ignores, such as 5 or 15, which then start no purchase.
        PlayerProfile.ClickIAP();
        switch (index)
        {
            // Index 6 needs four free slots, while indices 7 to 10 need one each; this matches the
            // four-item and one-item grants in the Devil methods below.
            case 6:
                
                if (PlayerProfile.CheckAvailableSlot(4))
                {
                    IAPControl.instance.BuyProductID(6);
                }
                else
                {
                    popUpFullSlot.SetActive(true);
                }
                break;
            case 7:
                if (PlayerProfile.CheckAvailableSlot(1))
                {
                    IAPControl.instance.BuyProductID(7);
                }
                else
                {
                    popUpFullSlot.SetActive(true);
                }
                break;
            case 8:
                if (PlayerProfile.CheckAvailableSlot(1))
                {
                    IAPControl.instance.BuyProductID(8);
                }
                else
                {
                    popUpFullSlot.SetActive(true);
                }
                break;
            case 9:
                if (PlayerProfile.CheckAvailableSlot(1))
                {
                    IAPControl.instance.BuyProductID(9);
                }
                else
                {
                    popUpFullSlot.SetActive(true);
                }
                break;
            case 10:
                if (PlayerProfile.CheckAvailableSlot(1))
                {
                    IAPControl.instance.BuyProductID(10);
                }
                else
                {
                    popUpFullSlot.SetActive(true);
                }
                break;
            // Indices 11 to 14 buy without a slot check, because these packs give only currency.
            case 11:
                IAPControl.instance.BuyProductID(11);
                break;
            case 12:
                IAPControl.instance.BuyProductID(12);
                break;
            case 13:
                IAPControl.instance.BuyProductID(13);
                break;
            case 14:
                IAPControl.instance.BuyProductID(14);
                break;
        }
    }

    /// <summary>
    /// Grants four items, one of each kind, all built with the same CreateItem arguments, plus 2000
    /// gems, then shows the success popup.
    /// </summary>
    public void BuySuccesDevilSet()
    {
        CreateItem("Sword", 4, 3, 5, 3);
        CreateItem("Armor", 4, 3, 5, 3);
        CreateItem("Ring", 4, 3, 5, 3);
        CreateItem("Pendant", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    /// <summary>
    /// Each single-item Devil method grants one item built with the same arguments as the set, plus
    /// the same 2000 gems as the full set.
    /// </summary>
    public void BuySuccesDevilBlade()
    {
        CreateItem("Sword", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    public void BuySuccesDevilArmor()
    {
        CreateItem("Armor", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    public void BuySuccesDevilRing()
    {
        CreateItem("Ring", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    public void BuySuccesDevilPendant()
    {
        CreateItem("Pendant", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    /// <summary>
    /// The two gem-and-coin packs differ only in amounts: 500 gems and 50000 coins here, 2000 gems
    /// and 200000 coins in the second.
    /// </summary>
    public void BuySuccessGemCoinPack1()
    {
        MainMenuManager.instance.UpdateGem(500);
        MainMenuManager.instance.UpdateCoin(50000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    public void BuySuccessGemCoinPack2()
    {
        MainMenuManager.instance.UpdateGem(2000);
        MainMenuManager.instance.UpdateCoin(200000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    /// <summary>
    /// Currency-only rewards; these add nothing to the inventory, so they need no slot check before
    /// purchase.
    /// </summary>
    public void BuySuccessCoinPack()
    {
        MainMenuManager.instance.UpdateCoin(500000);
        LoadingScene.instance.PopUp("购买成功!");
    }
    public void BuySuccessGemPack()
    {
        MainMenuManager.instance.UpdateGem(15000);
        LoadingScene.instance.PopUp("购买成功!");
    }

    /// <summary>
    /// Builds one inventory item from a prefab chosen by type, color and star, then adds it to the
    /// ItemsManager list for that type with the given level and option.
    /// </summary>
    void CreateItem(string typeName, int color, int star, int level, int option)
    {
        // For example, ("Sword", 4, 3, 5, 3) gives prefab name "Sword_4_3" and loads
        // "Item/Sword/Sword_4_3".
        string prefabName = typeName + "_" + color + "_" + star;
        // If no GameObject exists at that path, Resources.Load returns null and the GetComponent
        // call throws before anything is added.
        Item item = Resources.Load<GameObject>("Item/" + typeName + "/" + prefabName).GetComponent<Item>();
        // Only the four type names below are routed; any other name loads the prefab but adds no
        // item.
        switch (typeName)
        {
            case "Sword":
                ItemsManager.instance.AddSword(item, level, option);
                break;
            case "Armor":
                ItemsManager.instance.AddArmor(item, level, option);
                break;
            case "Ring":
                ItemsManager.instance.AddRing(item, level, option);
                break;
            case "Pendant":
                ItemsManager.instance.AddPendant(item, level, option);
                break;
        }
    }

    /// <summary>
    /// Rewrites the full-slot popup's labels in place by string replacement, so each label keeps
    /// any text around the matched English phrase.
    /// </summary>
    private void ChangeUI()
    {
        // includeInactive is true so the popup's labels are reached while the popup is still
        // hidden; ButtonIAP shows it later with SetActive(true).
        RectTransform[] rectTransforms = popUpFullSlot.gameObject.transform.GetComponentsInChildren<RectTransform>(true);
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                // The two checks are independent, so a label containing both phrases gets both
                // replacements.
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
    /// Gives every active Text object named "Price" under this panel the stamina label's font, size
    /// 35 and one fixed Chinese caption.
    /// </summary>
    private void ChangeUIPrice()
    {
        // Unlike ChangeUI, this search leaves out inactive children, so "Price" labels under
        // hidden objects keep their scene text.
        RectTransform[] rectTransforms = this.gameObject.transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].GetComponent<Text>() != null)
            {
                if (rectTransforms[i].gameObject.name == "Price")
                {
                    rectTransforms[i].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                    rectTransforms[i].GetComponent<Text>().fontSize = 35;
                    rectTransforms[i].GetComponent<Text>().text = "看广告领取";
                }
            }
        }
    }

    /// <summary>
    /// Public so it can be called again to refresh the ad counts; Start calls it once, after every
    /// Awake has run.
    /// </summary>
    public void ChangePrice()
    {
        RectTransform[] rectTransforms = this.gameObject.transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            // Each named pack reads its own product index: Pack1 uses 6, Pack2 to Pack5 use 11 to
            // 14, and Pack6 to Pack9 use 7 to 10.
            if (rectTransforms[i].gameObject.name == "Pack1")
            {
                // This search includes the pack object itself, so a pack that is itself named
                // "Price_Sale" would also match; only descendants with that exact name are
                // changed.
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        // The font and size go on the Text of the matched object, while the
                        // caption is written through GetComponentInChildren, which checks that
                        // same object first.
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        // Caption shape: with a count of 2 and IAPControl.ADSTIMES[6] of 5, the
                        // label shows the count and limit as "2/5" between the fixed Chinese
                        // words.
                        int count = PlayerProfile.GetCountIapWatchVideo(6);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[6] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack2")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        // Same steps as Pack1, with product index 11 used for both the watch count
                        // and the ADSTIMES limit.
                        int count = PlayerProfile.GetCountIapWatchVideo(11);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[11] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack3")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        int count = PlayerProfile.GetCountIapWatchVideo(12);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[12] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack4")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        int count = PlayerProfile.GetCountIapWatchVideo(13);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[13] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack5")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        int count = PlayerProfile.GetCountIapWatchVideo(14);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[14] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack6")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        // Pack6 moves back to index 7, so pack numbers do not follow product
                        // indices in order.
                        int count = PlayerProfile.GetCountIapWatchVideo(7);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[7] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack7")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        int count = PlayerProfile.GetCountIapWatchVideo(8);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[8] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack8")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        int count = PlayerProfile.GetCountIapWatchVideo(9);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[9] + "次广告";
                    }
                }
            }
            else if (rectTransforms[i].gameObject.name == "Pack9")
            {
                RectTransform[] packRectTransforms = rectTransforms[i].gameObject.transform.GetComponentsInChildren<RectTransform>();
                for (int j = 0; j < packRectTransforms.Length; j++)
                {
                    if (packRectTransforms[j].name == "Price_Sale")
                    {
                        packRectTransforms[j].GetComponent<Text>().font = MainMenuManager.instance.txtStamina.font;
                        packRectTransforms[j].GetComponent<Text>().fontSize = 35;
                        // Last branch: Pack9 reads index 10; objects with any other name are
                        // skipped.
                        int count = PlayerProfile.GetCountIapWatchVideo(10);
                        packRectTransforms[j].GetComponentInChildren<Text>().text = "请观看" + count + "/" + IAPControl.ADSTIMES[10] + "次广告";
                    }
                }
            }
        }
    }
    void Start()
    {
        // Runs after all Awake calls, so MainMenuManager.instance and the Awake text changes are
        // in place before the ad counts are filled in.
        ChangePrice();
    }
}
