/*
 * Turns pointer drags on a UI image into a horizontal joystick value. Pointer down and drag map
 * the pointer into the background rect, scale x to at most ±1 and move the first child knob;
 * pointer up resets both. Horizontal reports only the sign of that value, using the raw input axis
 * when it is zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// Only the first instance to wake is stored; later ones leave it unchanged.
    /// </summary>
    public static UIPlayerMovement instance;

    private RectTransform bgImg;
    private RectTransform joystickImg;
    private Vector3 inputVector;
    public Canvas myCanvas;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        
        if (TutorialManager.Instance != null) 
        {
            Invoke("EnableTutorial", 2.2f);
        }

    }

    private void EnableTutorial()
    {
        TutorialManager.Instance.SetCanvasGamePlay();
    }

    private void Start()
    {
        this.bgImg = this.GetComponent<RectTransform>();
        this.joystickImg = this.transform.GetChild(0).GetComponent<RectTransform>();
    }

    public virtual void OnDrag(PointerEventData ped) 
    {
        Vector2 local_point = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.bgImg, ped.position, ped.pressEventCamera, out local_point)) 
        {
            // With a centred pivot, a point at the right edge (x = width/2) becomes 0.5, then 1
            // after doubling.
            local_point.x = local_point.x / bgImg.sizeDelta.x;
            this.inputVector = new Vector3(local_point.x * 2f, 0, 0);
            this.inputVector = (this.inputVector.magnitude > 1f) ? this.inputVector.normalized : this.inputVector;
            // Knob travel is capped at a third of the background width.
            this.joystickImg.anchoredPosition = new Vector3(this.inputVector.x * (this.bgImg.sizeDelta.x / 3f), 0f);
        }
    }

    public virtual void OnPointerDown(PointerEventData ped) 
    {
        this.OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped) 
    {
        this.inputVector = Vector3.zero;
        this.joystickImg.anchoredPosition = Vector3.zero;
    }

    public float Horizontal() 
    {
        if (inputVector.x > 0) 
        {
            return 1;
        }

        else if (inputVector.x < 0) 
        {
            return -1;
        }

        else 
        {
            return Input.GetAxisRaw("Horizontal");
        }
    }
}
