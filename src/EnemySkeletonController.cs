using UnityEngine;

public class EnemySkeletonController : MonoBehaviour
{
    public EnemySkeleton data;
    public EnemyState enemyState;
    protected float direction;
    protected Transform m_Transform;
    private Animator m_Animator;
    private Entity entity;
    private float speed;

    protected void Awake()
    {
        m_Transform = transform;
        m_Animator = GetComponent<Animator>();
        entity = GetComponent<Entity>();
    }

    protected void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Only a standing or walking enemy picks what to do; every other state is ended by an
    /// animation event or by the ground.
    /// </summary>
    protected void Update()
    {
        if (enemyState == EnemyState.Idle || enemyState == EnemyState.Move)
        {
            SetDirection();
            if (Mathf.Abs(GetDistanceToPlayer().x) <= data.rangeAttack)
            {
                SetStateAttack();
            }
            else
            {
                if (enemyState == EnemyState.Idle)
                {
                    SetStateMove();
                }
                m_Transform.position += new Vector3(direction * speed * Time.deltaTime, 0, 0);
            }
        }
    }

    protected virtual void Init()
    {
        speed = data.speed * entity.scaleSpeed;
        SetStateIdle();
    }

    protected Vector3 GetDistanceToPlayer()
    {
        return PlayerController.instance.position - m_Transform.position;
    }

    protected void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0f);
    }

    protected virtual void SetDirection()
    {
        // Faces the hero the way the hero's own model turns: -90 yaw looks right.
        if (GetDistanceToPlayer().x > 0)
        {
            direction = 1;
            m_Transform.eulerAngles = new Vector3(0, -90, 0);
        }
        else
        {
            direction = -1;
            m_Transform.eulerAngles = new Vector3(0, 90, 0);
        }
    }

    private void SetStateIdle()
    {
        enemyState = EnemyState.Idle;
        PlayAnimation("Idle");
    }

    private void SetStateMove()
    {
        enemyState = EnemyState.Move;
        PlayAnimation("Move");
    }

    protected virtual void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

    protected void SetStateBehit()
    {
        enemyState = EnemyState.Behit;
        PlayAnimation("Behit");
    }

    public void SetStateDeath()
    {
        enemyState = EnemyState.Death;
        PlayAnimation("Death");
    }

    /// <summary>
    /// A hit staggers the enemy unless it is knocked down, getting up, or not yet landed.
    /// </summary>
    public virtual void DamagedByAttack()
    {
        if (enemyState != EnemyState.KnockDown && enemyState != EnemyState.KnockUp && enemyState != EnemyState.Borning)
        {
            SetStateBehit();
        }
    }

    public virtual void DamagedBySkill(bool isSkill2)
    {
        if (enemyState != EnemyState.Borning)
        {
            enemyState = EnemyState.KnockDown;
            PlayAnimation("KnockDown");
        }
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground" && enemyState == EnemyState.KnockDown)
        {
            enemyState = EnemyState.KnockUp;
            PlayAnimation("KnockUp");
        }
    }

    /// <summary>
    /// Animation event at the end of Attack, Behit and KnockUp.
    /// </summary>
    public void OutAnimToIdle()
    {
        SetStateIdle();
    }

    /// <summary>
    /// Animation event at the end of Death: the enemy goes back to its pool.
    /// </summary>
    public void EndDeath()
    {
        gameObject.SetActive(false);
    }
}
