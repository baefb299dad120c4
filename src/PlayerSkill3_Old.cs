/*
 * Moves a skill 3 effect each frame toward targetPos and switches to speedSlow once within
 * xSpeedSlow on x. It asks PlayerController to PlaySkill3 once when within xNextSkill, and
 * destroys itself on reaching the target x. Enemies it touches take skill-3 damage, and isRight
 * selects which way the x comparisons face and mirrors the shadow.
 */
using UnityEngine;

public class PlayerSkill3_Old : MonoBehaviour
{
    [SerializeField] Transform shadow;
    [SerializeField] float speedSkill, speedSlow, xSpeedSlow, xNextSkill;

    PlayerManager manager;
    Transform m_Transform;
    float curXPos;
    /// <summary>
    /// Limits the PlaySkill3 call to one per instance.
    /// </summary>
    bool canNextSkill = true;

    public Vector3 targetPos;
    public bool isRight;
    public int curSkill3;

    void Awake()
    {
        m_Transform = transform;
    }

    private void Start()
    {
        manager = PlayerManager.instance;
        if (!isRight)
        {
            // Only leftward moves flip the shadow on x, and rightward keeps the prefab scale.
            shadow.localScale = new Vector3(-1, 1, 1);
        }
    }

    private void Update()
    {
        // MoveTowards stops exactly at targetPos, so the x test against targetPos.x is met on
        // arrival.
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPos, speedSkill * Time.deltaTime);

        curXPos = m_Transform.position.x;
        if (isRight)
        {
            // Example: target x 10, xSpeedSlow 2 and xNextSkill 1 slow the effect from x 8,
            // trigger PlaySkill3 at x 9 and destroy it at x 10.
            if(curXPos >= targetPos.x - xSpeedSlow)
            {
                speedSkill = speedSlow;
            }

            if (curXPos >= targetPos.x - xNextSkill && canNextSkill)
            {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }
            if(curXPos >= targetPos.x)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // These are the mirrored thresholds for leftward travel, measured on the other side of
            // the target.
            if (curXPos <= targetPos.x + xSpeedSlow)
            {
                speedSkill = speedSlow;
            }

            if (curXPos <= targetPos.x + xNextSkill && canNextSkill)
            {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }
            if (curXPos <= targetPos.x)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            IEnemyDamagedBySkill enemyDame = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemyDame.DamagedBySkill(manager.CaculateDamageSKill(3), false);
        }
    }
}
