/*
 * Drives the main menu's header and sounds. It shows coin, gem and stamina from PlayerProfile,
 * plays menu clips through one AudioSource, and lights red dots when skill points are left or an
 * unequipped item exists. The Update methods change PlayerProfile first and then redraw the
 * matching text, and Start draws everything once. Each new instance replaces the static one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager instance;

    public PassiveUpgrade passiveData;
    public Text txtStamina;
    [SerializeField] private Text txtCoin;
    [SerializeField] private Text txtGem;
    [SerializeField] private GameObject redDotSkill;
    [SerializeField] private GameObject redDotInventory;

    [SerializeField] private GameObject notifi;
    [SerializeField] private Text txtTitleNotifi;
    [SerializeField] private Text txtMessageNotifi;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clipButton, clipNotEnough, clipOpenChest, clipOpenItem, clipClickItem, clipEquipItem, clipUnEquipItem;

    private void Awake()
    {
        instance = this;
        // The end screens of a level leave timeScale at 0.
        Time.timeScale = 1f;
    }

    private void Start()
    {
        SetUICoin();
        SetUIGem();
        SetUIStamina();
        ShowRedDotSkill();
        ShowRedDotInventory();
    }

    public void PlayAudio(AudioClip clip)
    {
        // All clips share one source, so a new clip stops the one still playing.
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void PlayAudioButton()
    {
        PlayAudio(clipButton);
    }

    public void PlayAudioNotEnough()
    {
        PlayAudio(clipNotEnough);
    }

    public void PlayAudioOpenChest()
    {
        PlayAudio(clipOpenChest);
    }

    public void PlayAudioOpenItem()
    {
        PlayAudio(clipOpenItem);
    }

    public void AudioClickItem()
    {
        PlayAudio(clipClickItem);
    }

    public void AudioEquipItem()
    {
        PlayAudio(clipEquipItem);
    }

    public void AudioUnEquipItem()
    {
        PlayAudio(clipUnEquipItem);
    }

    public void Notifi(string title, string message)
    {
        txtTitleNotifi.text = title;
        txtMessageNotifi.text = message;
        notifi.SetActive(true);
    }

    public void SetUICoin()
    {
        // The coin number is made a string and passed through Hash.Convert before display; stamina
        // below is shown as is.
        txtCoin.text = Hash.Convert(PlayerProfile.GetCoin() + string.Empty);
    }

    public void SetUIGem()
    {
        txtGem.text = Hash.Convert(PlayerProfile.GetGem() + string.Empty);
    }

    private void SetUIStamina()
    {
        txtStamina.text = PlayerProfile.GetStamina() + string.Empty;
    }

    /// <summary>
    /// amount is added as given, so a negative amount spends coins, e.g. 2000 with -500 leaves
    /// 1500.
    /// </summary>
    public void UpdateCoin(int amount)
    {
        PlayerProfile.AddCoin(amount);
        SetUICoin();
    }

    public void UpdateGem(int amount)
    {
        PlayerProfile.AddGem(amount);
        SetUIGem();
    }

    public void UpdateStamina(int amount)
    {
        PlayerProfile.AddStamina(amount);
        SetUIStamina();
    }

    public void ShowRedDotSkill()
    {
        redDotSkill.SetActive(PlayerProfile.GetSkillPoint() > 0);
    }

    public void ShowRedDotInventory()
    {
        // Any item not equipped in any of the four lists lights the inventory dot.
        redDotInventory.SetActive(HasUnSelect(ItemsManager.instance.listSwords.listSwords) || HasUnSelect(ItemsManager.instance.listArmors.listArmors) ||
            HasUnSelect(ItemsManager.instance.listRings.listRings) || HasUnSelect(ItemsManager.instance.listPendants.listPendants));
    }

    private bool HasUnSelect(List<BaseItem> list)
    {
        // Stops at the first unequipped item; an empty list gives false.
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isSelect)
                return true;
        }
        return false;
    }
}
