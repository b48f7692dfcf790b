/*
 * Runs a highlight overlay. Start takes the Animator from frame, puts it in its idle state and
 * hides sparkle. Reset empties and hides the three highlight layers, the frame and this object.
 * The two play methods cross-fade the frame Animator between its spinning and idle states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    public class Highlight : MonoBehaviour 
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
            // frame must be assigned here, and PlayHighlightAnim needs an Animator on it.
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
            // The first child of each layer must carry a Text.
            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            midHighlight.SetActive(false);
            midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            innerHighlight.SetActive(false);
            innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            frame.SetActive(false);
            this.gameObject.SetActive(false);

            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }

        public void PlayHighlightAnim()
        {
            animator.speed = 1;
            // A transition time of 0 switches the state at once.
            animator.CrossFade("wheelframeanim", 0);
        }

        public void StopHighlightAnim()
        {
            if (animator != null)
            {
                animator.speed = 1;
                animator.CrossFade("wheelframeanimidle", 0);
            }
        }
    }
}
