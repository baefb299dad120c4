/*
 * A skill 3 hitbox that rolls skill-3 damage for each entering Enemy-tagged collider. EndSkill3
 * hands control back to PlayerController, and AudioPlaySkill3 plays the skill sound through
 * SoundManager.
 */
using UnityEngine;

public class PlayerSkill3 : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            IEnemyDamagedBySkill enemyDame = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemyDame.DamagedBySkill(PlayerManager.instance.CaculateDamageSKill(3), false);
        }
    }

    public void EndSkill3()
    {
        PlayerController.instance.StateEndSkill3();
    }

    void AudioPlaySkill3()
    {
        SoundManager.instance.PlayerPlaySkill3();
    }
}
