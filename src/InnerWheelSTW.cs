/*
 * When OnXAnimComplete is called, it passes the power spin value and mode from the parent
 * GameSpinPrint to the WheelSTW two transforms up.
 */
using UnityEngine;
using STW1;

public class InnerWheelSTW : MonoBehaviour
{

    GameSpinPrint gameS
    {
        get { return this.GetComponentInParent<GameSpinPrint>(); }
    }

    void OnXAnimComplete()
    {
        this.transform.parent.parent.GetComponent<WheelSTW>().ShowPowerModeOnSpin(gameS.powerSpinValue, gameS.powerSpinMode);
    }



}
