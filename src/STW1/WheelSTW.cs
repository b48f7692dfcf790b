/*
 * Controls the wheel's center: an animated inner child (child 0 of centerWheel) shown while the
 * wheel spins, a coin particle burst, and a power spin image next to the GameSpinPrint result. The
 * power image shows powerValSprite[value - 1] when playerBonus is on and powerValSprite[0]
 * otherwise, so values start at 1. ShowPowerModeOnSpin stores the spin's mode and value for
 * ShowPowerModeOnReset. It also starts ping-pong tweens that run until cancelled.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.UI;

namespace STW1
{
    public class WheelSTW : MonoBehaviour
    {
        public GameObject centerWheel;

        public Sprite[] powerValSprite;
        public Image powerSpinImg;
        /// <summary>
        /// Set true in Awake and false by the first StartCenterWheelRotation.
        /// </summary>
        public bool firstRun;
        public GameObject coinPSPrefab;

        public ParticleSystem coinPS { get; set; }

        GameSpinPrint gameS
        {
            get { return this.GetComponentInParent<GameSpinPrint>(); }
        }

        /// <summary>
        /// Saved by ShowPowerModeOnSpin so ShowPowerModeOnReset can repeat the last spin's display.
        /// </summary>
        bool previousPowerSpin;
        int previousPowerValue;


        void Awake()
        {
            firstRun = true;
            Animator animator = centerWheel.GetComponent<Animator>();
            // Creates the coin burst once per wheel, hidden, parented at centerWheel's center at
            // 0.66 scale. ThrowCoins later shows and plays it.
            coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
            coinPS.gameObject.SetActive(false);
            coinPS.transform.SetParent(centerWheel.transform);
            coinPS.transform.localPosition = new Vector3(0, 0, 0);
            coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);


            // The spinning inner child stays disabled and hidden until StartCenterWheelRotation.
            centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        }



        public void StartCenterWheelRotation(string clip)
        {

            firstRun = false;
            // Cancels tweens on the power image's game object and sets the image fully opaque
            // before the spin starts.
            LeanTween.cancel(powerSpinImg.gameObject);
            powerSpinImg.color = new Color32(255, 255, 255, 255);
            centerWheel.transform.GetChild(0).gameObject.SetActive(true);
            Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
            animator.enabled = true;
            // A zero transition starts the given clip at once.
            animator.CrossFade(clip, 0);

        }

        public void StopCenterWheelRotation(string clip)
        {

            Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();

            // Disabling the animator freezes the inner child before it is hidden.
            animator.enabled = false;
            centerWheel.transform.GetChild(0).gameObject.SetActive(false);

        }



        public void Reset()
        {
        }

        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
        }

        public void CancelTweens()
        {
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            gameS.audioManager.PlayMusic(GameUtil.Music.COIN_ANIMATION);
        }


        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {

            // Puts the power image small and low, the same end point ScalePowerModeOnSpin tweens
            // to, and raises the result text above it.
            powerSpinImg.gameObject.transform.localPosition =new Vector3(-7.5f,-45.0f,0);
            powerSpinImg.gameObject.transform.localScale=new Vector3(0.3f,0.3f,0.3f);
            powerSpinImg.gameObject.SetActive(true);
            gameS.Result.transform.localPosition = new Vector3(-7.5f, 7.5f, 0);

            // Example: powerSpinValue 3 in power mode with playerBonus on shows powerValSprite[2].
            // Any other case shows the first sprite.
            if (powerSpinMode&&GameController.Instance.playerBonus) {
                powerSpinImg.sprite = powerValSprite [powerSpinValue - 1];
            } else {
                powerSpinImg.sprite = powerValSprite [0];

            }

        }
        public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
        {

            // Acts only when the spin stored by ShowPowerModeOnSpin was in power mode. It restores
            // the full-size centered layout and restarts both pulses.
            if (previousPowerSpin && GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.transform.localPosition =new Vector3(-7.5f,-5.0f,0);
                powerSpinImg.gameObject.transform.localScale=new Vector3(1f,1f,1f);
                powerSpinImg.color =new Color(255,255,255,0);
                gameS.Result.transform.localPosition = new Vector3(-7.5f, -5.0f, 0);
                LeanTween.cancel (powerSpinImg.GetComponent<RectTransform>());
                LeanTween.cancel (gameS.Result.gameObject);
                LeanTween.scale (gameS.Result.gameObject,new Vector3(0.0f,0.0f,0.0f),1).setLoopPingPong(int.MaxValue);
                LeanTween.alpha ( powerSpinImg.GetComponent<RectTransform>(),1,1).setLoopPingPong(int.MaxValue);
            }
        }

        public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            previousPowerSpin = powerSpinMode;
            previousPowerValue = powerSpinValue;
            powerSpinImg.gameObject.transform.localPosition =new Vector3(-7.5f,-5,0);
            powerSpinImg.gameObject.transform.localScale=new Vector3(1f,1f,1f);
            centerWheel.transform.GetChild(0).gameObject.SetActive(false);

            // Here the sprite depends only on playerBonus, not on powerSpinMode.
            if (GameController.Instance.playerBonus)
            {

                powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.sprite = powerValSprite[0];
                powerSpinImg.gameObject.SetActive(true);

            }
             powerSpinImg.color = new Color32(255, 255, 255, 255);
            Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
            animator.StopPlayback();
            // Looping int.MaxValue times means these pulses run until cancelled, so the last
            // spin's pulse is cancelled first.
            LeanTween.cancel (gameS.Result.gameObject);
            // The result text shrinks to zero scale over one second and grows back, again and
            // again.
            LeanTween.scale (gameS.Result.gameObject,new Vector3(0.0f,0.0f,0.0f),1).setLoopPingPong(int.MaxValue);
            LeanTween.alpha ( powerSpinImg.GetComponent<RectTransform>(),1,1).setLoopPingPong(int.MaxValue);

        }

        public void ScalePowerModeOnSpin (int powerSpinValue, bool powerSpinMode)
        {
            if (gameS == null)
                Debug.Log("gameS is null");
            // Raises the result text, then over one second shrinks the power image to 0.3 scale
            // and moves it to the low spot.
            gameS.Result.transform.localPosition = new Vector3(-7.5f,7.5f,0);
            Image innertext = centerWheel.transform.GetChild (0).GetComponent<Image> ();

            if (GameController.Instance.playerBonus)
            {
                powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];

            } else
                powerSpinImg.sprite = powerValSprite[0];
            // Stops the alpha pulse started by ShowPowerModeOnSpin before these tweens begin.
            LeanTween.cancel (powerSpinImg.GetComponent<RectTransform>());
            LeanTween.scale (powerSpinImg.gameObject, new Vector3 (0.3f, 0.3f, 0.3f), 1f);
            LeanTween.moveLocal (powerSpinImg.gameObject, new Vector3(-7.5f,-45,0), 1f);

        }
        void OnDestroy()
        {
        }
    }
}
