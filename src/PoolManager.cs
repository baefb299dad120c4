/*
 * Keeps reusable pools of game objects keyed by the prefab's instance ID, so spawning switches
 * objects on and off instead of instantiating and destroying them. Awake publishes the static
 * instance, Start prebuilds the coin, soul, ghost and hit-slash pools, and other scripts call the
 * CreatePool wrappers for the remaining serialized prefabs. Callers then pass the same prefab to
 * ReuseActive or ReuseNotActive to take a free member. An object goes back to its pool by being
 * deactivated, as DisableGo and PoolObject.Destroy do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;
    [SerializeField]private GameObject[] coinPref;
    [SerializeField]private GameObject soulPref;
    [SerializeField] private GameObject playerGhost;
    [SerializeField]private GameObject hitSlash;
    [SerializeField] private GameObject arrow;
    [SerializeField] private GameObject attackEnemy5;
    [SerializeField] private GameObject skillEnemy5;
    [SerializeField] private GameObject maokaiChild;
    [SerializeField] private GameObject silkPref;
    [SerializeField] private GameObject spiderChild;
    [SerializeField] private GameObject bossStone;

    //của bảng
    private Dictionary<int, List<GameObject>> poolDictionary = new Dictionary<int, List<GameObject>>();
    private void Awake()
    {
        // Set in Awake so scripts that use PoolManager.instance in their own Start find it. The
        // pools only exist after this Start runs, and Unity does not fix its order against other
        // Start methods, so an earlier reuse call gets null.
        instance = this;
        
    }

    private void Start()
    {
        // coinPref must hold at least three prefabs, or this indexing throws.
        CreatePool(coinPref[0], 30);
        CreatePool(coinPref[1], 20);
        CreatePool(coinPref[2], 15);
        CreatePool(soulPref, 10);
        CreatePool(playerGhost, 7);
        CreatePool(hitSlash, 10);
    }

    //tạo pool
    public void CreatePool(GameObject prefab, int poolSize)
    {
        int poolKey = prefab.GetInstanceID();
        // A second call for the same prefab does nothing, even with a larger size, so the first
        // size wins. A size of zero gives an empty pool whose reuse calls return null.
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new List<GameObject>());
            // Each pool gets its own parent object under the manager, named after the prefab plus
            // " pool".
            GameObject parentObj = new GameObject(prefab.name + " pool");
            parentObj.transform.parent = transform;
            for (int i = 0; i < poolSize; i++)
            {
                GameObject pooledObject = Instantiate(prefab);
                // Deactivated at once so it counts as free.
                pooledObject.SetActive(false);
                poolDictionary[poolKey].Add(pooledObject);
                pooledObject.transform.parent = parentObj.transform;
            }
        }
    }
    /// <summary>
    /// Builds a pool like CreatePool, but its members are instantiated under the given canvas so UI
    /// elements render inside it. These pools share the dictionary with world pools through the
    /// prefab ID.
    /// </summary>
    public void CreatePoolUI(GameObject prefab, int poolSize,Transform canvas)
    {
        int poolKey = prefab.GetInstanceID();
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new List<GameObject>());
            GameObject parentObj = new GameObject(prefab.name + " pool");
            parentObj.transform.parent = canvas;
            for (int i = 0; i < poolSize; i++)
            {
                GameObject pooledObject = Instantiate(prefab,canvas);
                pooledObject.SetActive(false);
                poolDictionary[poolKey].Add(pooledObject);
                parentObj.transform.parent = transform;
            }
        }
    }
    /// <summary>
    /// Thin wrappers let other scripts build pools for prefabs serialized on this manager, sized on
    /// demand; a repeated call is ignored by CreatePool.
    /// </summary>
    public void CreatePoolArrow(int poolSize)
    {
        CreatePool(arrow, poolSize);
    }
    public void CreatePoolAttackEnemy5(int poolSize)
    {
        CreatePool(attackEnemy5, poolSize);
    }
    public void CreatePoolSkillEnemy5(int poolSize)
    {
        CreatePool(skillEnemy5, poolSize);
    }
    public void CreatePoolMaokaiChild(int poolSize)
    {
        CreatePool(maokaiChild, poolSize);
    }

    public void CreatePoolSpiderChild(int poolSize)
    {
        CreatePool(spiderChild, poolSize);
    }
    public void CreatePoolSpiderSilk(int poolSize)
    {
        CreatePool(silkPref, poolSize);
    }
    public void CreatePoolBossStone(int poolSize)
    {
        CreatePool(bossStone, poolSize);
    }
    public GameObject ReuseActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        // The key is the prefab asset's ID, so passing a spawned copy instead of the prefab finds
        // no pool.
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            List<GameObject> poolList = poolDictionary[poolKey];
            for (int i = 0; i < poolList.Count; i++)
            {
                if (!poolList[i].gameObject.activeSelf)
                {
                    // The transform is set before SetActive(true) so OnEnable handlers see the new
                    // spot; SoulManager reads its position there.
                    poolList[i].transform.rotation = rotation;
                    poolList[i].transform.position = position;
                    poolList[i].SetActive(true);
                    return poolList[i];
                }
            }
            // The pool never grows here. If every member is active, for example 10 hit slashes
            // alive at once, the caller gets null.
            return null;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Activates the first free member wherever it was last left, without moving it.
    /// </summary>
    public GameObject ReuseActive(GameObject prefab)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            List<GameObject> poolList = poolDictionary[poolKey];
            for (int i = 0; i < poolList.Count; i++)
            {
                if (!poolList[i].gameObject.activeSelf)
                {
                    poolList[i].SetActive(true);
                    return poolList[i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }
    //hàm dùng pool
    public GameObject ReuseNotActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            List<GameObject> poolList = poolDictionary[poolKey];
            for (int i = 0; i < poolList.Count; i++)
            {
                if (!poolList[i].gameObject.activeSelf)
                {
                    // The object stays inactive and is not marked as taken, so a second call
                    // before the caller activates it returns the same object.
                    poolList[i].transform.rotation = rotation;
                    poolList[i].transform.position = position;
                    return poolList[i];
                }
            }
            //nếu không có thì tạo thêm theo prefab
            GameObject newObject = Instantiate(prefab, position, rotation);
            newObject.SetActive(false);
            poolDictionary[poolKey].Add(newObject);
            return newObject;
        }
        // A prefab with no pool gives null; no pool is created on the fly.
        return null;
    }

    public void ReuseHitSlash(Vector3 pos)
    {
        // Shown 1.5 units above pos with z forced to 0; nothing appears if the pool is used up.
        GameObject go = ReuseActive(hitSlash, new Vector3(pos.x, pos.y + 1.5f, 0),Quaternion.identity);
        if (go != null)
        {
            StartCoroutine(DisableGo(go));
        }
    }
    IEnumerator DisableGo(GameObject go)
    {
        // After half a second the slash is deactivated, which returns it to the pool. The
        // coroutine runs on the manager, so deactivating the slash does not stop it.
        yield return new WaitForSeconds(0.5f);
        go.SetActive(false);
    }
   
}
