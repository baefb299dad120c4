using UnityEngine;

public enum CameState
{
    Following, EndWave
}

/// <summary>
/// Follows the hero's x within clampXLeft..clampXRight, the bounds of the camera's centre.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;
    public CameState cameState;
    /// <summary>
    /// Width of the view in world units.
    /// </summary>
    public float distanceCam;
    [SerializeField] private float clampXLeft;
    public float clampXRight;
    /// <summary>
    /// The current wave's bounds, which the hero may not leave.
    /// </summary>
    public float xLeft, xRight;
    [SerializeField] private float speedEndWave;
    private Transform m_Transform;

    private void Awake()
    {
        instance = this;
        m_Transform = transform;
    }

    private void LateUpdate()
    {
        Vector3 pos = m_Transform.position;
        float target = Mathf.Clamp(PlayerController.instance.position.x, clampXLeft, clampXRight);
        // After a wave the camera catches up with the hero instead of jumping to him.
        if (cameState == CameState.EndWave)
        {
            pos.x = Mathf.MoveTowards(pos.x, target, speedEndWave * Time.deltaTime);
            if (pos.x == target)
            {
                cameState = CameState.Following;
            }
        }
        else
        {
            pos.x = target;
        }
        m_Transform.position = pos;
    }

    /// <summary>
    /// Keeps the whole view inside min..max and the hero too.
    /// </summary>
    public void SetXClamp(float min, float max)
    {
        xLeft = min;
        xRight = max;
        clampXLeft = min + distanceCam / 2f;
        clampXRight = max - distanceCam / 2f;
        PlayerController.instance.SetClampMove();
    }
}
