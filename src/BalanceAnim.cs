/*
 * Hides its own GameObject whenever OnAnimEnds is called, such as from an animation event.
 */
using UnityEngine;

public class BalanceAnim : MonoBehaviour {



    public void OnAnimEnds()
    {
        gameObject.SetActive(false);
    }
}
