using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public static LoadingScene instance;

    [SerializeField] private GameObject popUp;
    [SerializeField] private Text txtPopUp;
    [SerializeField] private float timePopUp = 1.5f;
    private int countPopUp;

    private void Awake()
    {
        instance = this;
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void LoadGamePlay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void PopUp(string text)
    {
        txtPopUp.text = text;
        popUp.SetActive(true);
        countPopUp++;
        StartCoroutine(HidePopUp(countPopUp));
    }

    /// <summary>
    /// Real time, because the end screens set timeScale to 0. Only the latest popup hides the
    /// panel, so a newer text keeps its full time.
    /// </summary>
    IEnumerator HidePopUp(int index)
    {
        yield return new WaitForSecondsRealtime(timePopUp);
        if (index == countPopUp)
        {
            popUp.SetActive(false);
        }
    }
}
