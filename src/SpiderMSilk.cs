/*
 * Silk projectile: Awake caches speed and binding time from shared enemy data, and each enable
 * sets damage, launches the silk along its right axis and faces it that way; it calls Destroy
 * after four seconds or on touching the Player.
 */
using UnityEngine;
using System.Collections;

public class SpiderMSilk : PoolObject {
    [SerializeField] private EnemySkeleton data;
    private float silkSpeed;
    [SerializeField]
    private float silkDmg;
    private float timeBindingPlayer;

    Rigidbody ri;
    public float scaleDamage;

    void Awake () {
        silkSpeed = data.silkSpeed;
        timeBindingPlayer = data.timeBindingPlayer;
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable () {
        silkDmg = data.damage * scaleDamage;
        ri.velocity = transform.right * silkSpeed;

        // Only an exact +x facing keeps zero rotation; anything else is flipped 180 degrees on y.
        if(transform.right.x == 1) {
            transform.localEulerAngles = new Vector3 (0, 0, 0);
        }
        else {
            transform.localEulerAngles = new Vector3 (0, 180, 0);
        }
        StartCoroutine (DestroyAttack ());
    }

    IEnumerator DestroyAttack () {
        yield return new WaitForSeconds(4);
        Destroy();
    }

    void OnTriggerEnter (Collider col) {
        if(col.gameObject.tag == "Player") {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedBySilk(silkDmg, timeBindingPlayer);
            Destroy();
        }
    }
}
