using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorial steps on the gameplay canvas, one at a time in their order. A step's
/// CheckIfHappening (or a tap) calls CompletedTutorial when the player has done it.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    [SerializeField] private GameObject canvasGamePlay;
    [SerializeField] private List<Tutorial> tutorials;
    [SerializeField] private Text txtExplanation;
    private int curIndex;

    private void Awake()
    {
        // Only the first session: TapToStart sets "tutorial" to 1 on the next launch. Must run before
        // UIPlayerMovement's Awake, which looks for Instance.
        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            Instance = this;
        }
    }

    private void Update()
    {
        if (canvasGamePlay.activeSelf)
        {
            tutorials[curIndex].CheckIfHappening();
        }
    }

    public void SetCanvasGamePlay()
    {
        tutorials.Sort((a, b) => a.order.CompareTo(b.order));
        canvasGamePlay.SetActive(true);
        ShowTutorial(0);
    }

    public void CompletedTutorial()
    {
        tutorials[curIndex].gameObject.SetActive(false);
        ShowTutorial(curIndex + 1);
    }

    private void ShowTutorial(int index)
    {
        curIndex = index;
        if (curIndex == tutorials.Count)
        {
            canvasGamePlay.SetActive(false);
            return;
        }
        tutorials[curIndex].gameObject.SetActive(true);
        txtExplanation.text = tutorials[curIndex].explanation;
    }
}
