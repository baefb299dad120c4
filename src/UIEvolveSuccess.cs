/*
 * Fills and controls a popup that shows an item's evolve result: star rows, icon, max level before
 * and after, main stat before and after, and its non-zero options. Each time the object is
 * enabled, closing is blocked and a coroutine unblocks it two seconds later. SetValuePopUp takes
 * the already evolved item and derives every "before" figure from its current values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEvolveSuccess : MonoBehaviour
{
    [SerializeField] private Transform starTitle;
    [SerializeField] private Image imgItem;
    [SerializeField] private Transform starImg;
    [SerializeField] private Text txtNameValue;
    [SerializeField] private Text txtLevelBefore;
    [SerializeField] private Text txtLevelAfter;
    [SerializeField] private Text txtValueBefore;
    [SerializeField] private Text txtValueAfter;
    [SerializeField] private Text txtOptions;
    [SerializeField] private Transform arrows;
    /// <summary>
    /// False from each enable until the two-second coroutine finishes; CloseThis checks it.
    /// </summary>
    private bool canClose;

    private void OnEnable()
    {
        canClose = false;
        StartCoroutine(CanClosePopUp());
    }

    private IEnumerator CanClosePopUp()
    {
        yield return new WaitForSeconds(2);
        canClose = true;
    }

    public void SetValuePopUp(BaseItem item)
    {
        int i;
        for (i = 0; i < 5; i++) starTitle.GetChild(i).gameObject.SetActive(false);
        // Star is 1-based, so a 3-star item lights only title child 2.
        starTitle.GetChild(item.star - 1).gameObject.SetActive(true);
        imgItem.sprite = PlayerProfile.GetItemIcon(item.avatar);
        for (i = 0; i < 5; i++) starImg.GetChild(i).gameObject.SetActive(false);
        for (i = 0; i < item.star; i++) starImg.GetChild(i).gameObject.SetActive(true);
        // Before reads entry star-1 and after reads entry star; a 2-star item shows entries 1 and
        // 2.
        txtLevelBefore.text = ConstManager.CRAFT_MAX_LEVEL_STAR[item.star - 1] + string.Empty;
        txtLevelAfter.text = ConstManager.CRAFT_MAX_LEVEL_STAR[item.star] + string.Empty;
        txtNameValue.text = ConstManager.DATA_DES_VALUE_MAIN[item.typeItem - 1] + ".";
        // Types other than these four leave both value texts unchanged.
        switch (item.typeItem)
        {
            case (int)TYPE_ITEM.WEAPON:
                // The old value is rebuilt by subtracting the upgrade, e.g. damage 120 with
                // valueUpgrade 20 shows 100 then 120.
                txtValueBefore.text = (item.damage - item.valueUpgrade) + string.Empty;
                txtValueAfter.text = item.damage + string.Empty;
                break;
            case (int)TYPE_ITEM.ARMOR:
                txtValueBefore.text = (item.armor - item.valueUpgrade) + string.Empty;
                txtValueAfter.text = item.armor + string.Empty;
                break;
            case (int)TYPE_ITEM.RING:
                txtValueBefore.text = ((item.perRateCrit - item.valueUpgrade)) + "%";
                txtValueAfter.text = (item.perRateCrit) + "%";
                break;
            case (int)TYPE_ITEM.PENDANT:
                txtValueBefore.text = "+" + ((item.perIncHealth - item.valueUpgrade)) + "%";
                txtValueAfter.text = "+" + (item.perIncHealth) + "%";
                break;
        }
        int countOptions = 0;
        string optionsText = string.Empty;
        for (int m = 0; m < item.options.Count; m++)
        {
            // Options with value 0 are skipped and get no arrow.
            if (item.options[m].value != 0)
            {
                optionsText += item.options[m].name.ToUpper() + " " + item.options[m].value + item.options[m].unit.ToUpper() + "\n";
                countOptions++;
            }
        }
        for (int m = 0; m < 3; m++)
        {
            arrows.GetChild(m).gameObject.SetActive(false);
        }
        // Lights one arrow per listed option, in order from the first.
        for (int m = 0; m < countOptions; m++)
        {
            arrows.GetChild(m).gameObject.SetActive(true);
        }
        txtOptions.text = optionsText;
    }

    public void CloseThis()
    {
        // Clicks in the first two seconds after enabling are ignored.
        if (canClose) gameObject.SetActive(false);
    }
}
