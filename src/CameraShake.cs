using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    [SerializeField] private float magnitude;
    private Transform m_Transform;
    private float originY;

    private void Awake()
    {
        instance = this;
        m_Transform = transform;
        // The rest height, taken once; every shake puts the camera back to it.
        originY = m_Transform.position.y;
    }

    /// <summary>
    /// Shakes y only, because CameraFollow sets x every LateUpdate.
    /// </summary>
    public IEnumerator Shake(float duration)
    {
        Vector3 pos;
        // duration is in scaled seconds. While timeScale is 0, elapsed does not grow. A duration
        // of 0 or less only resets y.
        float elapsed = 0f;
        while (elapsed < duration)
        {
            pos = m_Transform.position;
            pos.y = originY + Random.Range(-1f, 1f) * magnitude;
            m_Transform.position = pos;
            elapsed += Time.deltaTime;
            yield return null;
        }
        pos = m_Transform.position;
        pos.y = originY;
        m_Transform.position = pos;
    }
}
