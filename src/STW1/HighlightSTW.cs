/*
 * Drives a frame highlight. PlayHighlightAnim enables the frame's Animator and plays WheelFrame,
 * and StopHighlightAnim disables it and restores frameImage. Start caches the Animator, so playing
 * requires Start to have run first.
 */
using UnityEngine;

namespace STW1
{
    public class HighlightSTW : MonoBehaviour
    {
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
        HighLightBG.SetActive(false);
    }

    public void PlayHighlightAnim()
    {
        animator.enabled = true;
        animator.speed = 1;
        // A transition time of 0 switches to the state at once.
        animator.CrossFade("WheelFrame", 0);

    }

    public void StopHighlightAnim()
    {
        // Does nothing until Start has cached the animator.
        if (animator != null)
        {
            animator.speed = 1;
            animator.enabled = false;
            frame.GetComponent<UnityEngine.UI.Image>().sprite = frameImage;
        }
    }


}
}
