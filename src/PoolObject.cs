using UnityEngine;
/// <summary>
/// Base for pooled objects: reuse toggles active state instead of creating and destroying.
/// </summary>
public class PoolObject : MonoBehaviour
{
    //dùng pool thì vẫn phải viết
    //Start không chạy khi reuse

    //dùng override để viết lại
    public virtual void OnObjectReuse() {
    }

    public virtual void Death()
    {

    }

    //hàm remove thì chỉ set active thành false
    public void Destroy()
    {
        gameObject.SetActive(false);
    }
}
