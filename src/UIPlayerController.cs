using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's HUD: health and exp bars and the cooldowns of dash and skills 1-3. The dash and
/// skill buttons call PlayerController.ButtonDash and ButtonSkill1-3 directly.
/// </summary>
public class UIPlayerController : MonoBehaviour
{
    public static UIPlayerController instance;
    [SerializeField] private Image healthBar;
    [SerializeField] private Image expBar;
    // Dash, skill 1, skill 2, skill 3.
    [SerializeField] private Image[] imgCoolDowns;
    [SerializeField] private Text[] txtCoolDowns;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateHealthBar(float fill)
    {
        healthBar.fillAmount = fill;
    }

    public void UpdateExpBar(float fill)
    {
        expBar.fillAmount = fill;
    }

    public void CoolDownDash()
    {
        StartCoroutine(CoolDown(0, PlayerStats.instance.timeCoolDownDash, PlayerController.instance.CanDash));
    }

    public void CoolDownSkill1()
    {
        StartCoroutine(CoolDown(1, PlayerStats.instance.timeCoolDownSkill1, PlayerController.instance.CanSkill1));
    }

    public void CoolDownSkill2()
    {
        StartCoroutine(CoolDown(2, PlayerStats.instance.timeCoolDownSkill2, PlayerController.instance.CanSkill2));
    }

    public void CoolDownSkill3()
    {
        StartCoroutine(CoolDown(3, PlayerStats.instance.timeCoolDownSkill3, PlayerController.instance.CanSkill3));
    }

    /// <summary>
    /// Shows the time left over the button, then re-arms the move: nothing else calls CanDash or
    /// CanSkill1-3.
    /// </summary>
    IEnumerator CoolDown(int index, float time, System.Action release)
    {
        imgCoolDowns[index].gameObject.SetActive(true);
        float timeRemain = time;
        while (timeRemain > 0)
        {
            imgCoolDowns[index].fillAmount = timeRemain / time;
            txtCoolDowns[index].text = Mathf.Ceil(timeRemain).ToString();
            yield return null;
            timeRemain -= Time.deltaTime;
        }
        imgCoolDowns[index].gameObject.SetActive(false);
        release();
    }
}
