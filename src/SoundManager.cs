/*
 * Acts as a central audio switchboard: each method picks a clip and the AudioSource to play it on,
 * and PlayAudio swaps that clip in and starts it. Player, coin, UI and background sounds use this
 * object's own sources. The Enemy, Hec and Buf calls mostly take the caller's source, so each
 * creature plays through its own speaker. Awake publishes the static instance that other scripts
 * call through.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    /// <summary>
    /// These are static, so the values are shared by every SoundManager and survive scene loads.
    /// </summary>
    public static bool isSoundOn = true;
    public static bool isMusicOn = true;
    public static float loudnessMusic = 1;
    public static float loudnessSound = 1;
    /// <summary>
    /// The background source is public, unlike the others. Win and lose clips replace whatever
    /// music is playing on it.
    /// </summary>
    public AudioSource audio_BG;

    /// <summary>
    /// Sounds on different sources overlap, while two sounds on the same source cut each other off.
    /// </summary>
    [SerializeField]
    private AudioSource audio_PlayerSkill, audio_PlayerMain, audio_Coin, audio_Enemy, audio_UI;

    [SerializeField]
    private AudioClip bg_Music, bg_Win, bg_Lose, p_Move, p_LevelUp, p_Attack, p_Attack4, p_StartSkill1, p_PlaySkill1, p_Skill2, p_StartSkill3, p_PlaySkill3, p_Behit, p_Dash, p_Entrance,
                     e_Arrow, e_Hit, e_Die, e_Shield, e_Explosion,
                     buf_Dash, buf_Die, buf_StartMagic, buf_ThrowStone, buf_Attack, buf_StartSkill2, buf_PlaySkill2, buf_StoneGrounded,
                     hec_Born, hec_Die, hec_StartJump, hec_EndJump, hec_Attack,
                     coin, btn_Press, btn_Fight,
                     e_dropItem, e_getItem;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A null clip is skipped silently and leaves the source as it is. Assigning a new clip and
    /// calling Play restarts the source, so PlayerBehit on audio_PlayerMain stops an attack sound
    /// still playing there.
    /// </summary>
    void PlayAudio(AudioSource source, AudioClip audio)
    {
        if (audio != null)
        {
            source.clip = audio;
            source.Play();
        }
    }

   public void PlayBGMusic()
    {
        PlayAudio(audio_BG, bg_Music);
    }
    public void PlayBGWin()
    {
        PlayAudio(audio_BG, bg_Win);
    }

    public void PlayBGLose()
    {
        PlayAudio(audio_BG, bg_Lose);
    }

    public void PlayerAttack()
    {
        PlayAudio(audio_PlayerMain, p_Attack);
    }
    public void PlayerAttack4()
    {
        PlayAudio(audio_PlayerMain, p_Attack4);
    }
    public void PlayerLevelUp()
    {
        PlayAudio(audio_PlayerMain, p_LevelUp);
    }


    public void PlayerStartSkill1()
    {
        PlayAudio(audio_PlayerSkill, p_StartSkill1);
    }
    public void PlayerPlaySkill1()
    {
        PlayAudio(audio_PlayerSkill, p_PlaySkill1);
    }

    public void PlayerSkill2()
    {
        PlayAudio(audio_PlayerSkill, p_Skill2);
    }

    public void PlayerStartSkill3()
    {
        PlayAudio(audio_PlayerSkill, p_StartSkill3);
    }
    public void PlayerPlaySkill3()
    {
        PlayAudio(audio_PlayerSkill, p_PlaySkill3);
    }

    public void PlayerBehit()
    {
        PlayAudio(audio_PlayerMain, p_Behit);
    }

    public void PlayerMove()
    {
        PlayAudio(audio_PlayerMain, p_Move);
    }
    public void PlayerDash()
    {
        PlayAudio(audio_PlayerMain, p_Dash);
    }
    public void PlayerEntrance()
    {
        PlayAudio(audio_PlayerMain, p_Entrance);
    }

    /// <summary>
    /// Uses the shared audio_Enemy source, so rapid hits restart one another.
    /// </summary>
    public void EnemyPlayHit()
    {
        PlayAudio(audio_Enemy, e_Hit);
    }
    /// <summary>
    /// Takes the enemy's own source, so several enemies dying at once each play fully instead of
    /// cutting one another off.
    /// </summary>
    public void EnemyPlayDie(AudioSource source)
    {
        PlayAudio(source, e_Die);
    }
    public void EnemyPlayArrow(AudioSource source)
    {
        PlayAudio(source, e_Arrow);
    }
    public void EnemyPlayShield(AudioSource source)
    {
        PlayAudio(source, e_Shield);
    }
    public void EnemyPlayExplosion(AudioSource source)
    {
        PlayAudio(source, e_Explosion);
    }

    public void HecPlayAttack(AudioSource source)
    {
        PlayAudio(source, hec_Attack);
    }
    public void HecPlayBorn(AudioSource source)
    {
        PlayAudio(source, hec_Born);
    }
    public void HecPlayStartJump(AudioSource source)
    {
        PlayAudio(source, hec_StartJump);
    }
    public void HecPlayEndJump(AudioSource source)
    {
        PlayAudio(source, hec_EndJump);
    }
    public void HecPlayDie(AudioSource source)
    {
        PlayAudio(source, hec_Die);
    }

    public void BufPlayDie(AudioSource source)
    {
        PlayAudio(source, buf_Die);
    }
    public void BufPlayAttack(AudioSource source)
    {
        PlayAudio(source, buf_Attack);
    }
    public void BufPlayThrow(AudioSource source)
    {
        PlayAudio(source, buf_ThrowStone);
    }
    public void BufPlayStartThrow(AudioSource source)
    {
        PlayAudio(source, buf_StartMagic);
    }
    public void BufPlayDash(AudioSource source)
    {
        PlayAudio(source, buf_Dash);
    }
    public void BufPlayStartSkill2(AudioSource source)
    {
        PlayAudio(source, buf_StartSkill2);
    }
    public void BufPlaySkill2(AudioSource source)
    {
        PlayAudio(source, buf_PlaySkill2);
    }
    public void BufStoneGrounded(AudioSource source)
    {
        PlayAudio(source, buf_StoneGrounded);
    }
    /// <summary>
    /// Plays on whatever source the caller passes in.
    /// </summary>
    public void Button(AudioSource source)
    {
        PlayAudio(source, btn_Press);
    }

    public void PlayCoin()
    {
        PlayAudio(audio_Coin, coin);
    }
    /// <summary>
    /// Plays the same clip as PlayerLevelUp, but on audio_UI, so it does not interrupt player
    /// sounds.
    /// </summary>
    public void PlayLevelUp()
    {
        PlayAudio(audio_UI, p_LevelUp);
    }
    /// <summary>
    /// Drop and pickup share audio_Coin with PlayCoin, so each one interrupts the others.
    /// </summary>
    public void PlayDropItem()
    {
        PlayAudio(audio_Coin, e_dropItem);
    }
    public void PlayGetItem()
    {
        PlayAudio(audio_Coin, e_getItem);
    }
}
