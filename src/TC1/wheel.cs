/*
 * Drives the center wheel's Animator and a power-spin image shown with the result. Awake hides the
 * coin particles and starts the center Animator. StartCenterWheelRotation and
 * StopCenterWheelRotation both cross-fade to whatever clip the caller names. ShowPowerModeOnSpin
 * reads the power mode and value from the parent Game, keeps the mode for ShowPowerModeOnReset,
 * picks a sprite and tweens the image in. ScalePowerModeOnSpin then shrinks and lowers it, and
 * CancelTweens hides it and fades the wheel's first child. The power methods cancel tweens on
 * their targets before starting new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace TC1
{
    public class Wheel : MonoBehaviour
    {
        public GameObject centerWheel;
        public Sprite[] powerValSprite;
        public Image powerSpinImg;
        public ParticleSystem coinPS;

        /// <summary>
        /// Searched for on every access, so the wheel must sit on or under a Game.
        /// </summary>
        Game gameS { get { return GetComponentInParent<Game>(); } }

        /// <summary>
        /// Written by ShowPowerModeOnSpin; ShowPowerModeOnReset redraws the image only when this is
        /// true.
        /// </summary>
        bool prevSpinMode = false;
        int prevSpinValue = 0;

        void Awake()
        {
            Animator animator = centerWheel.GetComponent<Animator>();
            // The coins stay hidden until ThrowCoins activates them and plays them.
            coinPS.gameObject.SetActive(false);
            animator.Play("TripleChanceTimer");
        }

        public void StartCenterWheelRotation(string clip)
        {
            Animator animator = centerWheel.GetComponent<Animator>();
            // A transition time of 0 makes the clip change instant.
            animator.CrossFade(clip, 0);
        }

        public void StopCenterWheelRotation(string clip)
        {
            Animator animator = centerWheel.GetComponent<Animator>();
            animator.CrossFade(clip, 0);
        }

        public void Reset()
        {
        }

        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
        }

        public void CancelTweens()
        {
            powerSpinImg.gameObject.SetActive(false);
            Image comp = centerWheel.transform.GetChild(0).GetComponent<Image>();
            // Cancelling first stops any running tween on the first child before the 0.3 second
            // fade to transparent starts.
            LeanTween.cancel(comp.GetComponent<RectTransform>());
            LeanTween.alpha(comp.GetComponent<RectTransform>(), 0f, 0.3f);
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            gameS.PlayMusic(GameUtil.Music.COIN_ANIMATION);
        }

        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {
            // Stops tweens on the image and on Game.Result, then shows Result at local y 30
            // together with the image.
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
            LeanTween.cancel(gameS.Result.gameObject);
            gameS.Result.gameObject.SetActive(true);
            if (Aptitude.GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
                gameS.Result.transform.localPosition = new Vector3(0f, 30f, 0);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(true);
                gameS.Result.transform.localPosition = new Vector3(0f, 30f, 0);
            }
        }
        public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
        {
            // Runs only when the last spin was in power mode and GameController reports
            // playerBonus. It then starts two tweens that repeat back and forth int.MaxValue
            // times: Result scales between its size and zero, and the image fades in and out.
            if (prevSpinMode && Aptitude.GameController.Instance.playerBonus)
            {
                Debug.Log("Showing  power mode on Reset");
                powerSpinImg.gameObject.SetActive(true);
                powerSpinImg.transform.localPosition = new Vector3(0, 24, 0);
                gameS.Result.transform.localPosition = new Vector3(0, 24, 0);
                // The alpha starts at 0, so the repeating alpha tween fades the image in from
                // transparent.
                powerSpinImg.color = new Color(255, 255, 255, 0f);
                powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                LeanTween.cancel(gameS.Result.gameObject);
                LeanTween.scale(gameS.Result.gameObject, new Vector3(0f, 0f, 0), 1f).setLoopPingPong(int.MaxValue);
                LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1f).setLoopPingPong(int.MaxValue);
            }
        }

        public void ShowPowerModeOnSpin()
        {
            bool powerSpinMode = gameS.powerSpinMode;
            int powerSpinValue = gameS.powerSpinValue;
            prevSpinMode = powerSpinMode;
            prevSpinValue = powerSpinValue;
            LeanTween.cancel(powerSpinImg.rectTransform);
            // The image is hidden while its tweens, colour and sprite are reset, then shown again
            // at the end.
            powerSpinImg.gameObject.SetActive(false);
            powerSpinImg.color = new Color32(255, 255, 255, 255);
            if (powerSpinMode && Aptitude.GameController.Instance.playerBonus)
            {
                // The sprite for power value v sits at index v - 1, so value 3 uses index 2; a
                // value of 0 or one above the array length falls outside it. Outside power mode,
                // index 0 is used.
                powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];
            }
            else
            {
                powerSpinImg.sprite = powerValSprite[0];
            }
            // Over 0.1 seconds the image returns to scale 1, local y 24 and full alpha, which
            // undoes ScalePowerModeOnSpin.
            LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1, 1, 1), 0.1f);
            LeanTween.moveLocalY(powerSpinImg.gameObject, 24f, 0.1f);
            LeanTween.alpha(powerSpinImg.gameObject, 1, 0.1f);
            if (Aptitude.GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(true);
            }
        }

        public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            LeanTween.cancel(powerSpinImg.rectTransform);
            if (powerSpinMode && Aptitude.GameController.Instance.playerBonus)
            {
                powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];
            }
            else
            {
                powerSpinImg.sprite = powerValSprite[0];
            }
            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.color = new Color(255, 255, 255, 255f);
            // Over 0.3 seconds the image shrinks to 0.4 scale and moves to local (0, -7.5, 0).
            LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.4f, 0.4f, 0.4f), 0.3f);
            LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0, -7.5f, 0), 0.3f);
        }


        /// <summary>
        /// Destroys the coin particle object along with the wheel; Unity's null check also skips an
        /// object that is already destroyed.
        /// </summary>
        void OnDestroy()
        {
            Debug.Log("wheel ps destroyed");
            if (coinPS != null)
            {
                Destroy(coinPS.gameObject);
            }
        }
    }
}
