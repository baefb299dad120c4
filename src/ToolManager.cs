/*
 * Spawns a chosen enemy prefab at a random x position and reloads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolManager : MonoBehaviour
{
    public GameObject[] enemies;
   
    public void InitEnemy(int type)
    {
        // The integer overload of Random.Range gives a whole number from -10 to 9.
        float pos = Random.Range(-10, 10);
        Instantiate(enemies[type], new Vector3(pos, 0, 0), enemies[type].transform.rotation);
    }

    public void Replay()
    {
        SceneManager.LoadScene("GamePlay");
    }
}
