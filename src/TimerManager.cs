/*
 * Gives a slow-motion effect. SlowMotion drops the time scale to slowdownFactor, and Update raises
 * it back to 1 over slowdownLength real seconds.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{

    public static TimerManager instance;
    [SerializeField] private float slowdownFactor  = 0.05f;
    [SerializeField] private float slowdownLength = 2f;

    private bool isSlowMotion;

    private void Start()
    {
        instance = this;
    }

    private void Update()
    {
        if (isSlowMotion)
        {
            // Uses unscaled time because scaled time shrinks with timeScale. From 0.05 with a
            // length of 2, it rises 0.5 per second and reaches 1 after 1.9 seconds.
            Time.timeScale += (1 / slowdownLength) * Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);
            if (Time.timeScale == 1)
            {
                isSlowMotion = false;
                Time.fixedDeltaTime = 0.02f;
            }
        }
    }


    public void SlowMotion()
    {
        
        isSlowMotion = true;
        Time.timeScale = slowdownFactor;
        // Scales the physics step with time so physics keeps the same number of steps per game
        // second; Update restores 0.02 at the end.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
}
