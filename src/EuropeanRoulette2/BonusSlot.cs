/*
 * Animates one reel strip of a bonus slot. While spin is set, Update moves the strip each frame
 * and jumps it back to endPos once it passes startPos, which makes it loop. Setting stop ends the
 * loop and tweens the strip to pos[luckyNum]. Reset cancels tweens and restores defaultpos.
 */
using UnityEngine;
using UnityEngine.UI;


namespace EuropeanRoulette2
{
	public class BonusSlot : MonoBehaviour
	{
		/// <summary>
		/// Stop heights indexed by luckyNum, so luckyNum must be between 0 and 8; for example, 6
		/// stops the strip at y 0.
		/// </summary>
		public int[] pos = {400,-500, -400, -300, -200, -100, 0, 100, 200 };
		public bool spin;
		public bool stop;
		public bool Down;
		public int speed;
		public int luckyNum;
        public float endPos;
        public float startPos;
        public float defaultpos;
        int stopIndex;

		void Start()
		{
            spin = false;

        }
        public void Init()
        {
            // Places the strip at y -250 without touching the spin or stop flags.
            transform.localPosition = new Vector3(transform.localPosition.x, -250, transform.localPosition.z);
        }
		void Update()
		{
			if (spin)
			{
				if (Down)
				{
					// Speed is in units per second, because it is scaled by smoothDeltaTime.
					transform.Translate(Vector3.down * speed * Time.smoothDeltaTime);
					if (transform.GetComponent<RectTransform>().localPosition.y <= startPos)
					{
						// Once the strip passes startPos moving down, it jumps to endPos and keeps
						// scrolling, so the strip loops.
						transform.GetComponent<RectTransform>().localPosition = new Vector3(transform.GetComponent<RectTransform>().localPosition.x, endPos, transform.GetComponent<RectTransform>().localPosition.z);

					}
				}
				else
				{		
						transform.Translate(Vector3.up * speed * Time.smoothDeltaTime); 
					if (transform.GetComponent<RectTransform>().localPosition.y >= startPos)
					{						
						transform.GetComponent<RectTransform>().localPosition = new Vector3(transform.GetComponent<RectTransform>().localPosition.x, endPos, transform.GetComponent<RectTransform>().localPosition.z);
					}
				}
			}

			// stop is cleared as the tween starts, so one moveY runs for each stop.
			if (stop)
			{
				stopIndex = luckyNum;
				if (transform.localPosition.y > pos[stopIndex])
				{
					stopIndex = luckyNum;
				}

                // Clearing spin first stops the per-frame movement from fighting the stop tween.
                spin = false;
                stop = false;
                LeanTween.moveY(transform.GetComponent<RectTransform>(), pos[stopIndex], 0.75f);
            }
		}
        public void Reset()
        {
            // Cancels the stop tween first, so it cannot move the strip away from defaultpos
            // afterwards.
            LeanTween.cancel(this.gameObject);
            this.transform.localPosition = new Vector3(transform.localPosition.x, defaultpos, transform.localPosition.z);
        }

        public void EnablePanle(bool enable)
        {
            this.gameObject.SetActive(enable);
        }
	}
}
