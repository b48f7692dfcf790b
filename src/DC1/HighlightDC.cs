/*
 * Controls a layered win highlight made of three ring objects, each with a Text as its first
 * child, a frame whose Animator is cached in Start, and an optional sparkle. Reset hides and
 * blanks all of them and deactivates this object itself, so the highlight must be reactivated
 * before reuse.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DC1
{
	public class HighlightDC : MonoBehaviour
	{
		public GameObject outerHighlight;
		public GameObject midHighlight;
		public GameObject innerHighlight;
		public GameObject frame;
		Animator animator;
		public GameObject sparkle;
		public GameObject HighLightBG;
		public Sprite frameImage;
		void Start()
		{
			animator = frame.GetComponent<Animator>();
			StopHighlightAnim();
			if (sparkle)
			{
				sparkle.SetActive(false);
			}
		}

		public void Reset()
		{
			outerHighlight.SetActive(false);
			outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
			midHighlight.SetActive(false);
			midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
			innerHighlight.SetActive(false);
			innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
			frame.SetActive(false);
			this.gameObject.SetActive(false);
			if (animator != null)
			{
				// The cached animator lives on the frame, so this deactivates the frame object
				// again.
				animator.gameObject.SetActive(false);
			}
		}


		public void PlayHighlightAnim()
		{
			{
				// A crossfade of 0 switches at once to SparkleAnim on this object's own Animator,
				// not on the frame's cached one.
				GetComponent<Animator>().CrossFade("SparkleAnim", 0);
			}
		}

		public void StopHighlightAnim()
		{


		}
	}
}
