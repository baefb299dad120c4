/*
 * Drives a settings panel. On Start it loads the stored music and sound levels from SoundManager
 * into two sliders, and the slider callbacks write them back and apply them to the music source
 * and the global AudioListener. Button handlers switch between the rate and settings panels.
 * Choosing a star count fills that many star images, then after one second either opens a store
 * link or returns to settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISettingManager : MonoBehaviour {
  [SerializeField] private Slider music;
  [SerializeField] private Slider sound;
  [SerializeField] private AudioSource sourceMusic;

  [SerializeField] private GameObject rateGame;
  [SerializeField] private GameObject setting;
  [SerializeField] private Image[] star;
  [SerializeField] private Sprite starGold, starFail;

  void Start () {
    music.value = SoundManager.loudnessMusic;
    sound.value = SoundManager.loudnessSound;
    ChangeUI();
  }
  public void SetLoudnessMusic () {
    // A zero value clears the music flag but still stores the zero level, so the next Start puts
    // the slider back at zero.
    if (music.value > 0) {
      SoundManager.isMusicOn = true;
      SoundManager.loudnessMusic = music.value;
      sourceMusic.volume = music.value;
    } else {
      SoundManager.isMusicOn = false;
      SoundManager.loudnessMusic = music.value;
      sourceMusic.volume = 0;
    }
  }
  public void SetLoudnessSound () {
    if (sound.value > 0) {
      SoundManager.isSoundOn = true;
      SoundManager.loudnessSound = sound.value;
      // AudioListener.volume scales every audio source in the scene, the music source included.
      AudioListener.volume = sound.value;
    } else {
      SoundManager.isSoundOn = false;
      SoundManager.loudnessSound = sound.value;
      AudioListener.volume = 0f;
    }
  }

  public void ButtonRate (bool check) {
    MainMenuManager.instance.PlayAudioButton ();
    rateGame.SetActive (check);
    setting.SetActive (!check);
  }
  public void ButtonPolicy () {
    MainMenuManager.instance.PlayAudioButton ();
    IAPControl.instance.ShowPrivacy ();
  }
  public void ButtonStar (int index) {
    MainMenuManager.instance.PlayAudioButton ();

    // All five stars are reset first, so star needs at least five images. For example, index 3
    // leaves stars 0 to 2 gold and stars 3 and 4 as starFail.
    for (int i = 0; i < 5; i++) {
      star[i].sprite = starFail;
    }

    for (int j = 0; j < index; j++) {
      star[j].sprite = starGold;
    }
    StartCoroutine (OpenRateGame (index));
  }

  IEnumerator OpenRateGame (int index) {
    yield return new WaitForSeconds (1f);
    // Ratings of 3 or more open the store page, while 1 or 2 return to the settings panel.
    if (index > 2) {
      Application.OpenURL ("market://details?id=com.example.game");
    } else {
      setting.SetActive (true);
      rateGame.SetActive (false);
    }
  }

  public void ButtonSetting (bool check) {
    if (check == true) {
      Debug.Log ("点击设置");
      IAPControl.instance.ShowNativePosAd2 ();
    }
    MainMenuManager.instance.PlayAudioButton ();
    setting.SetActive (check);
  }

  /// <summary>
  /// Counts calls for this component's lifetime. Every third call shows a pop-up and every fifth
  /// grants resources, so call 15 does both.
  /// </summary>
  int count;
  public void CloseAds () {
    count++;
    if (count % 3 == 0) {
      LoadingScene.instance.PopUp ("关闭广告!");
    }
    if (count % 5 == 0) {
      PlayerProfile.AddCoin (100000);
      PlayerProfile.AddSkillPoint (100);
      PlayerProfile.AddGem (100000);
      PlayerProfile.AddSlotInventoryAll ();
      MainMenuManager.instance.SetUICoin ();
      MainMenuManager.instance.SetUIGem ();
    }
  }

  private void ChangeUI () {
    // Climbs two parents above the music slider and scans the RectTransforms beneath that
    // ancestor. Inactive objects are skipped, since includeInactive is not passed.
    RectTransform[] rectTransforms = music.gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform> ();
    for (int i = 0; i < rectTransforms.Length; i++) {
      if (rectTransforms[i].GetComponent<Text> () != null) {
        if (rectTransforms[i].gameObject.name == "Text_Setting") {
          rectTransforms[i].GetComponent<Text> ().text = "游戏设置";
        }
      } else {
        if (rectTransforms[i].gameObject.name == "Rate") {
          rectTransforms[i].gameObject.SetActive (false);
        }
      }
    }
  }

}
