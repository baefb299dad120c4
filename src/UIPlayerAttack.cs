/*
 * A hold-to-attack button. Pointer down sets a flag and plays the pressed animation, and pointer
 * up clears it and plays the release animation. While the flag is set, Update calls ButtonAttack
 * on the player controller every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerAttack : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    Animator m_Animator;
    PlayerController player;
    bool isPressing;

    // Start is called before the first frame update
    void Start()
    {
        m_Animator = GetComponent<Animator>();
        player = PlayerController.instance;
    }

    private void Update()
    {
        if (isPressing)
        {
            // Nothing here limits the call rate: it fires once per frame for as long as the button
            // is held.
            player.ButtonAttack();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;
        m_Animator.Play("UIAttackDown", 0, 0);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
        m_Animator.Play("UIAttackUp", 0, 0);
    }
}
