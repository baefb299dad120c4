/*
 * Slides a progress marker along x toward the current wave's child position within a layout chosen
 * by total wave count. UpdateTotalWave must run before UpdateUITarget, since both index
 * listUIProgess by totalWave-2; Update then moves the marker each frame until it arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressWave : MonoBehaviour
{
    public static UIProgressWave instance;
    [SerializeField] GameObject[] listUIProgess;
    [SerializeField] Transform progressWave;
    [SerializeField] float speed;
    public int totalWave;
    bool isUpdateUI;
    float xTarget;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (isUpdateUI)
        {
            Vector3 pos = progressWave.localPosition;
            pos.x = Mathf.MoveTowards(pos.x, xTarget, speed * Time.deltaTime);
            progressWave.localPosition = pos;
            // Exact equality holds because MoveTowards returns the target itself once within one
            // step.
            if(pos.x == xTarget) isUpdateUI = false;
        }
    }

    public void UpdateTotalWave(int total)
    {
        totalWave = total;
        // A total of 2 waves maps to element 0, so totals below 2 fall outside the array.
        listUIProgess[totalWave-2].SetActive(true);
    }

    public void UpdateUITarget(int curWave)
    {
        xTarget = listUIProgess[totalWave-2].transform.GetChild(curWave).localPosition.x;
        isUpdateUI = true;
    }
}
