/*
 * Applies the equipped sword and armor looks when the hero starts. The sword's color index picks
 * one sword object, one slash texture that is set on every slash material, and one hit color for
 * every hit particle system. The armor's color index picks one mesh set to show. PlaySlash plays
 * the slash animation for a given attack index.
 */
using UnityEngine;
[System.Serializable]
public class ListSetMesh{
    public Transform[] meshs;
}
public class PlayerEffect : MonoBehaviour
{
    [SerializeField] private Animator[] attackAnim;
    [SerializeField] private Texture[] listTextureSlash;
    [SerializeField] private Material[] listSlashMaterial;
    [SerializeField] private Color[] listColorHitSlash;
    [SerializeField] private ParticleSystem[] listParticleHitSlash;
    [SerializeField] private Transform[] listSwordObj;
    [SerializeField] private ListSetMesh[] listSetMeshes;
    
    void Start()
    {
        UpdateArmorSet();
        
        // One index drives all three arrays below, so listSwordObj, listTextureSlash and
        // listColorHitSlash must each have an entry at this index.
        int indexColor = ItemsManager.instance.curSword.color;
        for(int i=0;i<listSwordObj.Length;i++){
            listSwordObj[i].gameObject.SetActive(false);
        }
        listSwordObj[indexColor].gameObject.SetActive(true);
        for(int i=0;i<listSlashMaterial.Length;i++){
            // Writes into the material assets themselves, so the change applies to every renderer
            // that uses them.
            listSlashMaterial[i].SetTexture(Shader.PropertyToID("_MainTex"),listTextureSlash[indexColor]);
            
        }
        for(int i=0;i<listParticleHitSlash.Length;i++){
            // MainModule is a struct, but its setters write through to the particle system, so
            // changing the local copy is enough.
            ParticleSystem.MainModule particleHitSlash= listParticleHitSlash[i].main;
            particleHitSlash.startColor= listColorHitSlash[indexColor];
            

        }
    }
    public void PlaySlash(int index){
        // Plays state "Slash" plus the index on the animator at that same index, from time 0.
        attackAnim[index].Play("Slash"+index,0,0f);
    }
    public void UpdateArmorSet(){
        for(int i=0;i<listSetMeshes.Length;i++){
            for(int j=0;j<listSetMeshes[i].meshs.Length;j++){
                listSetMeshes[i].meshs[j].gameObject.SetActive(false);
            }  
        }
        int armorColor = ItemsManager.instance.curArmor.color;
        int indexMesh;
        // Colors 0 to 5 share mesh set 0. Higher colors map one-to-one, so 6 gives set 1 and 8
        // gives set 3.
        if(armorColor<6) indexMesh = 0;
        else indexMesh = armorColor-5;
        for(int i=0;i<listSetMeshes[indexMesh].meshs.Length;i++){
            listSetMeshes[indexMesh].meshs[i].gameObject.SetActive(true);
        } 
    }
}
