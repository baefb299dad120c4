/*
 * A fading afterimage of the player that is taken from a pool. OnEnable resets the countdown and
 * applies the half-transparent fill color through a MaterialPropertyBlock. Init places the
 * afterimage and plays the given clip from the given normalized time. Update lowers the alpha
 * every frame and calls Destroy once timeLife has run out.
 */
using UnityEngine;

public class PlayerGhost : PoolObject
{
    [SerializeField] private float timeLife;
    [SerializeField] private Animator animator;
    [SerializeField] Renderer m_Mat;
    int fillPhase;

    float timeOrg;
    [SerializeField] Color fillPhaseColor;
    Color orgColor;
    MaterialPropertyBlock block;
    float alpha = 0.5f;
    private void OnEnable()
    {
        // The countdown restarts from the serialized timeLife on each enable, so a reused pooled
        // instance gets its full lifetime again.
        timeOrg = timeLife;
        
        block = new MaterialPropertyBlock();
        alpha = 0.5f;
        // Only the alpha is forced to 0.5 here, and the RGB keep the inspector color.
        fillPhaseColor.a = alpha;
        fillPhase = Shader.PropertyToID("_Color");
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
    }

    public void Init(Vector3 pos, string curAnimation, float curTime)
    {
        // Only x and y come from pos, and z is always set to 2.
        transform.position = new Vector3(pos.x,pos.y,2);
        transform.rotation = PlayerController.instance.transform.rotation;
        animator.Play(curAnimation, 0, curTime);
    }

    private void Update()
    {
        timeOrg -= Time.deltaTime;
        // Alpha drops by 0.05 per frame, not per second, so starting from 0.5 it reaches zero
        // after ten frames at any frame rate.
        alpha -= 0.05f;
        fillPhaseColor = new Color(fillPhaseColor.r,fillPhaseColor.g,fillPhaseColor.b, alpha);
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
        if (timeOrg <= 0)
        {
            Destroy();
        }
    }

}
