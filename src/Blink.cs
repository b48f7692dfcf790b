/*
 * Deactivates this game object whenever OnStop is called.
 */
using UnityEngine;

public class Blink : MonoBehaviour {

	public void OnStop()
	{
		this.gameObject.SetActive (false);
	}
}
