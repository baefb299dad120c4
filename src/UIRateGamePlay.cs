/*
 * Star rating popup: a tap records that rating happened, fills the first index stars gold, then
 * after one unscaled second opens the store page for ratings of 2 or more, otherwise hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIRateGamePlay : MonoBehaviour
{
    [SerializeField] Image[] star;
    [SerializeField] Sprite starGold;
    [SerializeField] Sprite starFail;

    public void ButtonStar(int index)
    {
        PlayerPrefs.SetInt("IsRateGame", 1);
        // Resetting all five first clears gold left by an earlier, higher tap.
        for (int i = 0; i < 5; i++)
        {
            star[i].sprite = starFail;
        }
        for (int i = 0; i < index; i++)
        {
            star[i].sprite = starGold;
        }
        StartCoroutine(OpenRateGame(index));
    }

    IEnumerator OpenRateGame(int index)
    {
        // A realtime wait still elapses while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1f);
        if (index >= 2) Application.OpenURL("market://details?id=com.example.stickfight");
        else gameObject.SetActive(false);
    }
}
