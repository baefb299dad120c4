/*
 * Drives the hero as a singleton state machine. Update turns keyboard keys (only when isBuild is
 * false) and the UI axis into guarded CheckCan* calls, and UI buttons call the same guards.
 * FixedUpdate moves the rigidbody only in Move and Dash. Once an action starts, its canX flag
 * stays false until the matching public Can* method is called from outside, and combo, skill-ghost
 * and end-of-skill transitions depend on public or private methods called from elsewhere. Awake
 * caches components and publishes instance, and Start then reads other managers' instance fields,
 * so those must already be set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if more than one controller wakes, the last one wins.
    /// </summary>
    public static PlayerController instance;
    /// <summary>
    /// When true, the keyboard branch of PlayerInput is skipped and only the UI buttons and the UI
    /// axis drive the hero.
    /// </summary>
    public bool isBuild;
    public Player data;
    public float damage;
    /// <summary>
    /// Combo step. SetStateAttack increments it before building the animation name, so values 1 to
    /// 6 select Attack1 to Attack6.
    /// </summary>
    [HideInInspector] public int curAttack;
    [HideInInspector] public int curSkill1;
    /// <summary>
    /// The action flags below are cleared when their action starts and reset by Init.
    /// </summary>
    private bool canSkill1 = true;
    private bool canSkill2 = true;
    private bool canSkill3 = true;
    private bool canNextAttack = true;
    private bool canDash = true;
    private bool canGhost = true;
    private bool canGhostSkill2 = true;
    /// <summary>
    /// Time.time of the last attack start, compared with data.timeResetCombo to decide whether the
    /// combo restarts.
    /// </summary>
    private float timePending;
    /// <summary>
    /// Overwritten from uiMovement at the start of every PlayerInput, so a value from SetValueMove
    /// lasts only until the next Update.
    /// </summary>
    private float horizontal;
    /// <summary>
    /// Set to +1 or -1 once when a dash starts and kept for the whole dash.
    /// </summary>
    private int dashDirection;
    public MoveState moveState;
    public PlayerState playerState;
    public SkillState skillState;
    [SerializeField] private GameObject playerGhost;
    [SerializeField] private float time2Ghost;
    /// <summary>
    /// Name of the last animation started through PlayAnimation, handed to each spawned ghost.
    /// </summary>
    private string curAnimation;
    [SerializeField] private GameObject mesh1, mesh2;
    [SerializeField] private GameObject skill3;
    //anim
    private Animator m_Animator;

    //ref
    
    private Transform m_Transform;
    
    //application comp
    private Rigidbody m_Rigidbody;
    
    //comp
    private AudioSource m_AudioSource;

    //ui
    private UIPlayerController uiControl;
    private UIPlayerMovement uiMovement;
    
    //Manager
    private GamePlayManager gameManager;
    private SoundManager soundManager;
    private CameraFollow cam;
    /// <summary>
    /// Horizontal movement bounds. Init forces the left bound to -10, and the right bound keeps its
    /// inspector value until SetClampMove copies both from the camera.
    /// </summary>
    public float clampXLeft,clampXRight;

    /// <summary>
    /// Cached x position that every move computes from. Each method that calls MovePosition copies
    /// m_Rigidbody.position back into it.
    /// </summary>
    [HideInInspector] public Vector3 position;
    void Awake(){
        instance = this;
        CacheComponent();
    }
    void Start(){
        Init();
    }
    /// <summary>
    /// Entrance blocks all input processing, including facing changes and ghost spawning.
    /// </summary>
    void Update(){
        if(playerState!=PlayerState.Entrance) PlayerInput();
    }
    /// <summary>
    /// Attack movement is not handled here. It happens only through MoveFowardAttack.
    /// </summary>
    private void FixedUpdate() {
        switch(playerState){
            case PlayerState.Move:
                PlayerMove();
            break;
            case PlayerState.Dash:
                PlayerDash();
            break;
        }
    }
    /// <summary>
    /// Action keys are checked before CheckCanMove, so an action started this frame has already
    /// left Idle and the hero does not also switch to Move.
    /// </summary>
    private void PlayerInput(){
        horizontal = uiMovement.Horizontal();
        if(!isBuild){
            // GetKey rather than GetKeyDown, so holding C retries every frame, but canNextAttack
            // blocks each retry until the current attack unlocks it.
            if(Input.GetKey(KeyCode.C)){
                CheckCanAttack();   
            }
            if(Input.GetKeyDown(KeyCode.W)){
                CheckCanSkill1();
            }
            if(Input.GetKeyDown(KeyCode.E)){
                CheckCanSkill2();
            }
            if(Input.GetKeyDown(KeyCode.R)){
                CheckCanSkill3();
            }
            if(Input.GetKeyDown(KeyCode.Q)){
                CheckCanDash();
            }
        }
        CheckCanChangeDirection();
        CheckCanMove();
        CheckCanInitGhost();
    }
    public void SetValueMove(float value){
        horizontal = value;
    }
    //button
    public void ButtonAttack(){
        CheckCanAttack();  
    }
    public void ButtonDash(){
        CheckCanDash();
    }
    public void ButtonSkill1(){
        CheckCanSkill1();
    }
    public void ButtonSkill2(){
        CheckCanSkill2(); 
    }
    public void ButtonSkill3(){
        CheckCanSkill3();
    }
    /// <summary>
    /// Also unlocks the next attack, so every return to Idle clears a pending combo lock.
    /// </summary>
    private void SetStateIdle(){
        playerState = PlayerState.Idle;
        PlayAnimation("Idle");
        CanNextAttack();
    }
    public void OutAnimToIdle(){
        SetStateIdle();
    }
    //move
    private void PlayerMove(){
        // With no input the hero drops to Idle, and CheckCanMove re-enters Move on a later frame
        // once input returns.
        if(horizontal==0){
            SetStateIdle();
            return;
        }
        // Example: x 9.95, horizontal 1, speedMove 5, deltaTime 0.02 gives 10.05, clamped to a
        // right bound of 10. Z is always forced to 0.
        Vector3 newPosition = new Vector3(Mathf.Clamp(position.x+horizontal*data.speedMove*Time.deltaTime,clampXLeft,clampXRight),m_Rigidbody.position.y,0);
        m_Rigidbody.MovePosition(newPosition);
        position = m_Rigidbody.position;
    }
    private void SetStateMove(MoveState state){
        playerState = PlayerState.Move;
        moveState = state;
        PlayAnimation("Move");
    }
    private void CheckCanMove(){
        // Only Idle starts a move. While already moving, facing is updated by ChangeDirection
        // instead.
        if(playerState==PlayerState.Idle &&Mathf.Abs(horizontal)>0){
            if(horizontal>0){
                SetStateMove(MoveState.Right);
            }
            else{
                SetStateMove(MoveState.Left);
            }
        }
    }
    private void CheckCanChangeDirection(){
        // SetStateAttack and SetStateDash call ChangeDirection directly, so facing is still taken
        // from input at the moment those actions start.
        if(!playerState.In(PlayerState.Dash,PlayerState.Skill,PlayerState.KnockDown,PlayerState.Death,PlayerState.KnockUp,PlayerState.Binding,PlayerState.Attack)){
            ChangeDirection();
        }
    }
    private void ChangeDirection(){
        // Zero input keeps the previous facing. Right uses yaw -90 and Left uses yaw 90.
        if(horizontal>0){
            moveState = MoveState.Right;
            m_Transform.eulerAngles = new Vector3(0,-90,0);
        }
        else if(horizontal<0){
            moveState = MoveState.Left;
            m_Transform.eulerAngles = new Vector3(0,90,0);
        }
    }
    //attack
    private void CheckCanAttack(){
        if(canNextAttack && !playerState.In(PlayerState.Behit,PlayerState.Skill,PlayerState.KnockDown,PlayerState.KnockUp,PlayerState.Death,PlayerState.Binding)){
            // Example with timeResetCombo 1: an attack at t=3 and a press at t=4.2 resets the step
            // to 0, so Attack1 plays. The >5 check runs before the increment, so step 5 still
            // plays Attack6 and the press after that starts over at Attack1.
            if((curAttack>0 && Time.time - timePending >= data.timeResetCombo) ||curAttack>5){
                curAttack = 0;
            }
            SetStateAttack();
        } 
    }
    public void CanNextAttack(){
        canNextAttack = true;
    }
    private void IncCurAttack(){
        curAttack++;
    }
    private void SetStateAttack(){
        // Stays false until CanNextAttack, SetStateIdle or SetStateDash runs.
        canNextAttack = false;
        ChangeDirection();
        curAttack++;
        playerState = PlayerState.Attack;
        timePending = Time.time;
        PlayAnimation("Attack"+curAttack);
    }
    /// <summary>
    /// Shifts the hero distanceFowardAttack along its facing in a single clamped MovePosition
    /// rather than over several physics steps.
    /// </summary>
    public void MoveFowardAttack(){
        if(moveState==MoveState.Right){
            Vector3 newPosition = new Vector3(Mathf.Clamp(position.x+data.distanceFowardAttack,clampXLeft,clampXRight),m_Rigidbody.position.y,0);
            m_Rigidbody.MovePosition(newPosition);
        }   
        else{
            Vector3 newPosition = new Vector3(Mathf.Clamp(position.x-data.distanceFowardAttack,clampXLeft,clampXRight),m_Rigidbody.position.y,0);
            m_Rigidbody.MovePosition(newPosition);
        }  
        position = m_Rigidbody.position;
    }
    //dash
    private void CheckCanDash(){
        // Dash is allowed from Attack, so it can cancel a combo.
        if(playerState.In(PlayerState.Move,PlayerState.Idle,PlayerState.Attack) && canDash){
            SetStateDash();
        }
    }
    private void SetStateDash(){
        ChangeDirection();
        playerState = PlayerState.Dash;
        if(moveState == MoveState.Right) dashDirection = 1;
        else dashDirection = -1;
        PlayAnimation("Dash");
        // After 0.5 s the UI cooldown is started, but canDash stays false until CanDash is called.
        StartCoroutine(CountDownDash());
        // Dashing resets the combo to its first step and unlocks the next attack.
        curAttack = 0;
        CanNextAttack();
        canDash = false;
        gameManager.IncDash();
    }
    private IEnumerator CountDownDash(){
        yield return new WaitForSeconds(0.5f);
        uiControl.CoolDownDash();
    }
    /// <summary>
    /// Nothing here ends a dash. It continues every physics step until another method changes
    /// playerState.
    /// </summary>
    private void PlayerDash(){
        Vector3 newPosition = new Vector3(Mathf.Clamp(position.x+dashDirection*data.speedDash*Time.deltaTime,clampXLeft,clampXRight),m_Rigidbody.position.y,0);
        m_Rigidbody.MovePosition(newPosition);
        position = m_Rigidbody.position;
    }
    public void CanDash(){
        canDash = true;
    }
    private void InitGhost(){
        // Both flags must be true. The second one is toggled only by CannotGhostSkill2 and
        // CanGhostSkill2.
        if(canGhost && canGhostSkill2){
            StartCoroutine(InitGhostCountDown());
        }    
    }
    /// <summary>
    /// canGhost is cleared before spawning. If the pool returns null, the flag is restored in the
    /// same frame without waiting, and the spawn is retried on the next Update.
    /// </summary>
    private IEnumerator InitGhostCountDown(){
        canGhost = false;
        GameObject ghost = PoolManager.instance.ReuseActive(playerGhost);
        if(ghost!= null){
            // The ghost receives the current position, the animation name and layer 0's normalized
            // time.
            ghost.GetComponent<PlayerGhost>().Init(position,curAnimation,m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
            yield return new WaitForSeconds(time2Ghost);
        }
        canGhost = true;
    }
    private void CheckCanInitGhost(){
        if(playerState.In(PlayerState.Dash,PlayerState.Skill)){
            InitGhost();
        }
    }

    private void CannotGhostSkill2(){
        canGhostSkill2 = false;
    }
    private void CanGhostSkill2(){
        canGhostSkill2 = true;
    }
    //skill
    #region Skill1
    private void CheckCanSkill1(){
        // A skill can start from Idle, Move, Attack or Dash. While any skill runs, all three skill
        // guards reject new skills.
        if(!playerState.In(PlayerState.Behit,PlayerState.Skill,PlayerState.KnockDown,PlayerState.KnockUp,PlayerState.Death,PlayerState.Binding)  && canSkill1){
            SetStateSkill1();
        }
    }
    private void SetStateSkill1(){
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill1;
        PlayAnimation("Skill1");
        canSkill1 = false;
        // After 2 s the UI cooldown starts. canSkill1 itself is restored only by CanSkill1.
        StartCoroutine(CountDownSkill1());
        gameManager.IncSkill();
    }
    private IEnumerator CountDownSkill1(){
        yield return new WaitForSeconds(2f);
        uiControl.CoolDownSkill1();
    }
    public void CanSkill1(){
        canSkill1 = true;
    }
    public void IncCurSkill1(){
        // Cycles the counter 1, 2, 3, 1 and so on. Starting from 0, the first call gives 1.
        if(curSkill1==3){
            curSkill1 = 0;
        }
        curSkill1++;
    }
    #endregion

    #region Skill2
    private void CheckCanSkill2(){
        if(!playerState.In(PlayerState.Behit,PlayerState.Skill,PlayerState.KnockDown,PlayerState.KnockUp,PlayerState.Death,PlayerState.Binding) && canSkill2){
            SetStateSkill2();
        }
    }
    private void SetStateSkill2(){
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill2;
        PlayAnimation("Skill2");
        canSkill2 = false;
        StartCoroutine(CountDownSkill2());
        gameManager.IncSkill();
    }
    private IEnumerator CountDownSkill2(){
        // Same pattern as Skill1, with a 1.5 s delay before the UI cooldown.
        yield return new WaitForSeconds(1.5f);
        uiControl.CoolDownSkill2();
    }
    public void CanSkill2(){
        canSkill2 = true;
    }
    #endregion
    
    #region Skill3
    private void CheckCanSkill3(){
        if(!playerState.In(PlayerState.Behit,PlayerState.Skill,PlayerState.KnockDown,PlayerState.KnockUp,PlayerState.Death,PlayerState.Binding) && canSkill3){
            SetStateSkill3();
        }
    }
    /// <summary>
    /// No timer starts here. The Skill3 cooldown begins only when EndSkill3 calls
    /// StartCountDownSkill3.
    /// </summary>
    private void SetStateSkill3(){
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill3;
        PlayAnimation("Skill3");
        canSkill3 = false;
        gameManager.IncSkill();
    }

    private void StartCountDownSkill3(){
        uiControl.CoolDownSkill3();
    }
    /// <summary>
    /// Hides both hero meshes and shows the skill3 object. StateEndSkill3 reverses this and plays
    /// Skill3End, and EndSkill3 then starts the cooldown and returns to Idle.
    /// </summary>
    public void PlaySkill3(){
        mesh1.SetActive(false);
        mesh2.SetActive(false);
        skill3.SetActive(true);
    }
    public void StateEndSkill3(){
        PlayAnimation("Skill3End");
        mesh1.SetActive(true);
        mesh2.SetActive(true);
        skill3.SetActive(false);
    }
    private void EndSkill3(){
        StartCountDownSkill3();
        SetStateIdle();
    }
    public void CanSkill3(){
        canSkill3 = true;
    }
    #endregion
    //damage
    public void DamagedByAttack(){
        // Hits are ignored during Skill and Binding. Behit, KnockDown and KnockUp have no exit in
        // this class other than OutAnimToIdle or other public setters.
        if(!playerState.In(PlayerState.Skill,PlayerState.Binding) ){
            SetStateBehit();
        }
    }
    public void DamagedBySkill(){
        if(!playerState.In(PlayerState.Skill,PlayerState.Binding) ){
            SetStateKnockDown();
        }
    }
    /// <summary>
    /// Binding is ignored only during Skill, so it can interrupt Behit, Dash or Attack.
    /// </summary>
    public void DamagedBySilk(float timeBinding){
        if(!playerState.In(PlayerState.Skill) ){
            SetStateBinding(timeBinding);
        }
    }
    /// <summary>
    /// Applies in any state and starts the game manager's failure coroutine.
    /// </summary>
    public void Death(){
        playerState = PlayerState.Death;
        PlayAnimation("Death");
        StartCoroutine(gameManager.FailedGame());
    }
    /// <summary>
    /// While already bound, a new binding is dropped, so the timer is not restarted or extended.
    /// </summary>
    private void SetStateBinding(float timeBinding){
        if(playerState!= PlayerState.Binding){
            StartCoroutine(ReleaseBindingSpider(timeBinding));
        }
    }
    private IEnumerator ReleaseBindingSpider(float timeBinding){
        playerState = PlayerState.Binding;
        // Toggles the first child of this transform's fifth child, so the hierarchy must have at
        // least five children.
        m_Transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
        PlayAnimation("Idle");
        yield return new WaitForSeconds(timeBinding);
        m_Transform.GetChild(4).GetChild(0).gameObject.SetActive(false);
        // Returns to Idle after the wait even if another state was set in the meantime, unless the
        // hero died.
        if(playerState!=PlayerState.Death) SetStateIdle();
    }
    public void SetStateBehit(){
        playerState = PlayerState.Behit;
        PlayAnimation("Behit");
        
    }
    public void SetStateKnockDown(){
        playerState = PlayerState.KnockDown;
        PlayAnimation("KnockDown");
    }
    public void SetStateKnockUp(){
        playerState = PlayerState.KnockUp;
        PlayAnimation("KnockUp");
    }
    /// <summary>
    /// Always restarts the state from time 0 on layer 0, even when the same animation is already
    /// playing.
    /// </summary>
    private void PlayAnimation(string name){
        curAnimation = name;
        m_Animator.Play(name,0,0f);
    } 
    private void CameraShakeOnce(float duration){
        StartCoroutine(CameraShake.instance.Shake(duration));
    }
    private void AudioPlayMove(){
        soundManager.PlayerMove();
    }
    private void AudioPlayAttack(){
        soundManager.PlayerAttack();
    }
    private void AudioPlayStartSkill1(){
        soundManager.PlayerStartSkill1();
    }
    private void AudioPlaySkill1(){
        soundManager.PlayerPlaySkill1();
    }
    private void AudioPlaySkill2(){
        soundManager.PlayerSkill2();
    }
    private void AudioStartSkill3(){
        soundManager.PlayerStartSkill3();
    }
    private void AudioPlayHit(){
        soundManager.PlayerBehit();
    }
    private void AudioAttack4(){
        soundManager.PlayerAttack4();
    }
    private void AudioDash(){
        soundManager.PlayerDash();
    }
    private void AudioEntrance(){
        soundManager.PlayerEntrance();
    }
    //init
    private void Init(){
        // Reads other singletons' instance fields and the rigidbody cached in Awake.
        position = m_Rigidbody.position;
        uiControl = UIPlayerController.instance;
        cam = CameraFollow.instance;
        gameManager = GamePlayManager.instance;
        uiMovement = UIPlayerMovement.instance;
        soundManager = SoundManager.instance;
        clampXLeft = -10f;
        canSkill1 = true;
        canSkill2 = true;
        canSkill3 = true;
        canNextAttack = true;
        canDash = true;
    }
    /// <summary>
    /// Needs cam from Init, so it must not be called before Start.
    /// </summary>
    public void SetClampMove(){
        clampXLeft = cam.xLeft;
        clampXRight = cam.xRight;
    }
    //cache
    private void CacheComponent(){
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Transform = transform;
    }
}
