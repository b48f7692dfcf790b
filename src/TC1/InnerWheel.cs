/*
 * Passes the call on to the Wheel on its parent, which must exist.
 */
using UnityEngine;

namespace TC1
{
    public class InnerWheel : MonoBehaviour
    {
        void OnXAnimComplete()
        {
            transform.parent.GetComponent<Wheel>().ShowPowerModeOnSpin();
        }
    }
}
