/*
 * When OnXAnimComplete runs, it forwards the parent GameDC's current power-spin value and mode to
 * the WheelDC on its parent transform.
 */
using UnityEngine;
using Random = UnityEngine.Random;


namespace DC1
{
	public class InnerWheelDC : MonoBehaviour
	{
		GameDC gameS
		{
			get
			{
				return GetComponentInParent<GameDC>();
			}
		}
		void OnXAnimComplete()
		{
			transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(gameS.powerSpinValue, gameS.powerSpinMode);
		}
	}
}
