using UnityEngine;

public class SelectMapPanel : MonoBehaviour
{
    public static SelectMapPanel instance;
    /// <summary>
    /// True only while the map info was opened by moving on to the next map from the end panel.
    /// </summary>
    public static bool isClickNext;

    public GameObject[] listInforMap;
    [SerializeField] private GameObject selectMap;
    [SerializeField] private GameObject inforMap;
    [SerializeField] private GameObject[] pages;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clipFight;

    private void Awake()
    {
        instance = this;
    }

    public void EnableInforMap(bool check)
    {
        if (!check)
        {
            isClickNext = false;
        }
        inforMap.SetActive(check);
    }

    public void EnableSelectMap(bool check)
    {
        if (check)
        {
            ShowPage();
        }
        selectMap.SetActive(check);
    }

    public void AudioFight()
    {
        audioSource.clip = clipFight;
        audioSource.Play();
    }

    public void ClickNext()
    {
        GamePlayManager.curPanelSelectMap++;
        ShowPage();
    }

    // SelectMapManager draws the page GamePlayManager.curPanelSelectMap, so only that page shows.
    private void ShowPage()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == GamePlayManager.curPanelSelectMap);
        }
    }
}
