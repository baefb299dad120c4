/*
 * Hides the object that carries this component when Close is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIShopClose : MonoBehaviour {

  public void Close () {
    gameObject.SetActive (false);
  }
}
