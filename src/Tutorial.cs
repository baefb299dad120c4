/*
 * Component holding a tutorial step's order and explanation; the check method is an empty
 * overridable hook.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int order;
    [TextArea(1, 3)] public string explanation;

    public virtual void CheckIfHappening()
    {

    }
}
