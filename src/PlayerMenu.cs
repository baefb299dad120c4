/*
 * A menu preview of the player model. After a click on its collider, mouse drags spin it around
 * its own up axis until the button is released. UpdateSwordObj and UpdateArmorSet show only the
 * sword object and armor mesh set for the equipped items, and swap the armor and eye textures,
 * using each item's color value as an index.
 */
using UnityEngine;

public class PlayerMenu : MonoBehaviour
{
    [SerializeField] ListSetMesh[] listSetMeshes;
    [SerializeField] Transform[] listSwordObj;
    [SerializeField] Material armorMaterial, eyeMaterial;
    [SerializeField] Texture[] listTextureArmor;
    [SerializeField] Texture[] listTextureEyes;
    Transform m_Transform;
    Transform cam_Transform;
    bool isPress;
    Vector3 mPosDelta = Vector3.zero;
    Vector3 mPrevPos = Vector3.zero;
    [SerializeField] float speedRotate = 0.5f;

    private void Awake()
    {
        m_Transform = transform;
        cam_Transform = Camera.main.transform;
    }

    private void Start()
    {
        UpdateSwordObj();
        UpdateArmorSet();
    }

    private void Update()
    {
        if (isPress)
        {
            mPosDelta = (Input.mousePosition - mPrevPos) * speedRotate;
            // Rotation applies only while the model's up vector is not tilted below horizontal.
            if (Vector3.Dot(m_Transform.up, Vector3.up) >= 0f)
            {
                // Only the part of the drag along the camera's right axis turns the model, scaled
                // by speedRotate.
                m_Transform.Rotate(m_Transform.up, -Vector3.Dot(mPosDelta, cam_Transform.right), Space.World);
            }
            // The previous position is updated every frame, so each delta covers one frame of
            // movement.
            mPrevPos = Input.mousePosition;

            if (Input.GetMouseButtonUp(0))
            {
                isPress = false;
            }
        }
    }

    private void OnMouseDown()
    {
        // OnMouseDown fires only if this object has a collider.
        isPress = true;
        mPrevPos = Input.mousePosition;
    }

    public void UpdateSwordObj()
    {
        for (int i = 0; i < listSwordObj.Length; i++)
        {
            listSwordObj[i].gameObject.SetActive(false);
        }
        // The sword's color is used directly as an index, so it must be less than
        // listSwordObj.Length.
        listSwordObj[ItemsManager.instance.curSword.color].gameObject.SetActive(true);

    }

    public void UpdateArmorSet()
    {
        for (int i = 0; i < listSetMeshes.Length; i++)
        {
            for (int j = 0; j < listSetMeshes[i].meshs.Length; j++)
            {
                listSetMeshes[i].meshs[j].gameObject.SetActive(false);
            }
        }

        var armorColor = ItemsManager.instance.curArmor.color;
        int indexMesh;
        // Colors 0 to 5 share mesh set 0 and differ only by armor texture. Color 6 uses set 1 and
        // color 7 uses set 2, and for those the armor texture keeps its previous value.
        if (armorColor < 6)
        {
            armorMaterial.SetTexture(Shader.PropertyToID("_MainTex"), listTextureArmor[armorColor]);
            indexMesh = 0;
        }
        else
        {
            indexMesh = armorColor - 5;
        }
        for (int i = 0; i < listSetMeshes[indexMesh].meshs.Length; i++)
        {
            listSetMeshes[indexMesh].meshs[i].gameObject.SetActive(true);
        }
        // The eye texture follows the mesh set index, not the color.
        eyeMaterial.SetTexture(Shader.PropertyToID("_MainTex"), listTextureEyes[indexMesh]);
    }

}
