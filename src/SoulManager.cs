/*
 * A pooled soul effect that flies from where it was enabled to the player along a quadratic Bezier
 * curve, then deactivates itself back to the pool after timeDestroy seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoulManager : PoolObject
{
    [SerializeField]private float speedSoul;
    private Transform m_Transform;
    private Vector3 offset = new Vector3(0, 1, 0);
    bool isFlying = true;
    private Vector3 p0, p1;
    float time;
    [SerializeField] float timeDestroy;
    private void Awake()
    {
        m_Transform = transform;
        GetComponent<ParticleSystem>().Play();
    }
    private void OnEnable()
    {
        // The start point is read on enable, so the spawner must place the soul before activating
        // it. The control point sits 5 units above the start.
        p0 = m_Transform.position;
        p1 = p0 + new Vector3(0, 5, 0);
        time = 0;
        isFlying = true;
    }
    private void FixedUpdate()
    {
        // Inside FixedUpdate, deltaTime is the fixed step. With speedSoul 2 and a step of 0.02, t
        // grows by 0.04 each step and arrives after 25 steps.
        time += speedSoul * Time.deltaTime;
        if (time > 1)
        {
            time = 1;
        }
        // The end point follows the player each step, one unit above them.
        m_Transform.position = CalculateBezierPoint(time, p0, p1, PlayerController.instance.position + offset);
        // isFlying makes the disappear coroutine start only once per activation.
        if(isFlying && time == 1)
        {
            isFlying = false;
            StartCoroutine(DestroySoul());       
        }
    }

    IEnumerator DestroySoul()
    {
        yield return new WaitForSeconds(timeDestroy);
        Destroy();
    }
    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            
        }
    }

    Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1f - t;
        float tt = t * t;
        float uu = u * u;
        // At t = 0.5 this gives 0.25·p0 + 0.5·p1 + 0.25·p2.
        Vector3 p = uu * p0;
        p += 2f * u * t * p1;
        p += tt * p2;
        return p;
    }
}
