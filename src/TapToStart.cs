/*
 * Runs the title screen. On Start it creates or checks saved player data and records the start
 * time. It then shows either the name entry or, after timeAppearTap seconds, the tap prompt, and
 * hides the logo after timeAppearLogo seconds. Tapping shows an ad, plays a sound and loads the
 * main menu. ChangeUI fills the name field with a fixed name and locks it.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;

public class TapToStart : MonoBehaviour
{
    [SerializeField] Player data;

    //logo
    public GameObject logo;
    //tap to start
    public GameObject tap;
    //enter name
    public GameObject name;

    public InputField inputName;

    public GameObject warningEmpty;
    //âm thanh tap to start và tap to start come
    [SerializeField] AudioClip audioTapToStart;
    [SerializeField] AudioSource audioSource;
    //Thời gian theo dõi
    public float timeAppearLogo;
    public float timeAppearTap;
    /// <summary>
    /// Static Time.time recorded during Init, readable from other classes.
    /// </summary>
    public static float timeStartPlay;

    void Start()
    {
        //Load data
        Init();
        StartCoroutine(AppearLogo());
    }
    /// <summary>
    /// Tap to Start
    /// </summary>
    public void LoadScene()
    {
        Debug.Log("点击开始");
        IAPControl.instance.ShowNativePosAd1();
        AudioTapToStart();
        LoadingScene.instance.LoadMainMenu();
    }

    IEnumerator AppearLogo()
    {
        yield return new WaitForSeconds(timeAppearLogo);
        logo.SetActive(false);
    }

    IEnumerator AppearTap()
    {
        yield return new WaitForSeconds(timeAppearTap);
        tap.SetActive(true);
    }

    IEnumerator AppearName()
    {
        yield return new WaitForSeconds(timeAppearTap);
        name.SetActive(true);
    }

    private void Init()
    {
        // On a first run, when FirstPlay is not 1, the profile is created from data. Otherwise
        // tutorial is set to 1 if it was 0. CheckPlayerPref runs in both cases.
        if (PlayerPrefs.GetInt("FirstPlay") != 1)
        {
            PlayerProfile.PlayerFirstPlay(data);
        }
        else if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            PlayerPrefs.SetInt("tutorial", 1);
        }
        PlayerProfile.CheckPlayerPref(data);
        //lưu time bắt đầu chơi
        timeStartPlay = Time.time;
        //kiểm tra xem tên đã nhập chưa
        if (PlayerProfile.GetName() == string.Empty)
        {
            tap.SetActive(false);
            name.SetActive(true);
        }
        else
        {
            StartCoroutine(AppearTap());
        }
        Notification.CancelAll();

        ChangeUI();
    }

    public void GoName ()
    {
        //kiem tra xem nguoi choi co nhap ten chua
        if(inputName.text == string.Empty)
        {
            // Turned off and on again so its OnEnable runs again and the warning reappears on each
            // empty submit.
            warningEmpty.SetActive(false);
            warningEmpty.SetActive(true);
        }
        else
        {
            string _name = inputName.text;
            // Names are cut to 20 characters; a 25-character entry keeps its first 20.
            if (_name.Length > 20)
            {
                _name = _name.Substring(0, 20);
            }
            PlayerPrefs.SetString("whatttt", _name);
            LoadingScene.instance.LoadMainMenu();
        }
    }

    public void AudioTapToStart()
    {
        audioSource.clip = audioTapToStart;
        audioSource.Play();
    }

    void ChangeUI()
    {
        RectTransform[] rectTransforms = name.gameObject.transform.GetComponentsInChildren<RectTransform>();
        foreach (RectTransform rectTransform in rectTransforms)
        {
            if (rectTransform.GetComponent<Text>() != null)
            {
                if (rectTransform.gameObject.name == "Placeholder")
                {
                    if (rectTransform.GetComponent<Text>().text == "ENTER YOUR NICKNAME")
                        rectTransform.GetComponent<Text>().text = "傲天";
                }
            }
        }
        // Because the field is disabled with this text, GoName's empty check never fires, and it
        // stores this fixed name.
        inputName.text = "傲天";
        inputName.enabled = false;
    }
}
