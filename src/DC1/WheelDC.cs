/*
 * Drives the DC centre wheel's Animator, a coin particle burst, and the power-spin badge image
 * shown with the GameDC Result object. Awake builds the particle system once and plays the idle
 * DoubleChance state. During a round, ShowPowerModeOnSpin and ShowPowerModeAfterSpin record the
 * power mode in previousPowerSpin. ShowPowerModeOnReset later reads that flag to decide whether to
 * start the looping badge pulse. Most methods cancel the badge's LeanTweens before starting new
 * ones, so effects from a previous step don't fight the new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Aptitude;

namespace DC1
{
	public class WheelDC : MonoBehaviour
	{
		public ParticleSystem coinPS { get; set; }
		public GameObject centerWheel;
		public Sprite[] powerValSprite;
		public Image powerSpinImg;
		public GameObject coinPSPrefab;
		public bool firstRun;
		bool previousPowerSpin;
		int previousPowerValue;

		GameDC gameS
		{
			get
			{
				return GetComponentInParent<GameDC>();
			}
		}
	   
		/// <summary>
		/// The coin system is instantiated from the prefab, hidden, and parented at the wheel's
		/// centre at 0.66 scale, so ThrowCoins only needs to activate and play it.
		/// </summary>
		void Awake()
		{
			firstRun = true;
			Animator animator = centerWheel.GetComponent<Animator>();
			coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
			coinPS.gameObject.SetActive(false);
			coinPS.transform.SetParent(centerWheel.transform);
			coinPS.transform.localPosition = new Vector3(0f, 0f, 0f);
			coinPS.transform.localScale = new Vector3(0.66f, .66f, 0.66f);
			animator.Play("DoubleChance");
		}

		/// <summary>
		/// A zero-length crossfade jumps straight to the given state. Clearing firstRun marks that
		/// a real spin has started.
		/// </summary>
		public void StartCenterWheelRotation(string clip)
		{
			firstRun = false;
			centerWheel.SetActive(true);
			Animator animator = centerWheel.GetComponent<Animator>();
			animator.CrossFade(clip, 0f);
		}

		public void StopCenterWheelRotation(string clip)
		{
			Animator animator = centerWheel.GetComponent<Animator>();
			animator.CrossFade(clip, 0f);
		}
		public void Reset()
		{

		}

		/// <summary>
		/// Hides the badge, cancels its tweens, then queues a 0.3 s fade to transparent.
		/// </summary>
		public void CancelTweens()
		{
			powerSpinImg.gameObject.SetActive(false);
			LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
			LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 0f, .3f);
		}

		public void ThrowCoins()
		{
			coinPS.gameObject.SetActive(true);
			coinPS.Play();
			gameS.audioManager.PlayMusic(GameUtil.Music.COIN_ANIMATION);
		}

		public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
		{
			
		}

		public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
			LeanTween.cancel(gameS.Result.gameObject);
			previousPowerSpin = powerSpinMode;
			{
				if (GameController.Instance.playerBonus)
				{
					powerSpinImg.gameObject.SetActive(true);
				}
				else
				{
					powerSpinImg.gameObject.SetActive(true);
				}
				gameS.Result.gameObject.SetActive(true);
				powerSpinImg.color = new Color32(255, 255, 255, 255);

			}



		}

		/// <summary>
		/// The coin burst is always hidden. The pulse starts only if the last recorded spin was in
		/// power mode and the player has a bonus: Result scales to zero and back while the badge
		/// alpha ping-pongs to 1, looping effectively forever until cancelled.
		/// </summary>
		public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
		{
			coinPS.gameObject.SetActive(false);
			if (previousPowerSpin && GameController.Instance.playerBonus)
			{
				Debug.Log("if condition Entered");
				powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
				powerSpinImg.transform.localPosition = new Vector3(0, 0f, 0f);
				gameS.Result.transform.localPosition = new Vector3(0f,0f,0f);
				powerSpinImg.color = new Color32(255, 255, 255, 0);
				LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
				LeanTween.cancel(gameS.Result.gameObject);
				LeanTween.scale(gameS.Result.gameObject, new Vector3(0, 0, 0), 1f).setLoopPingPong(int.MaxValue);
				LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1f).setLoopPingPong(int.MaxValue);
			}   
		}
	
		/// <summary>
		/// A power spin with a bonus picks sprite powerSpinValue-1, so value 1 uses the first
		/// sprite and the value must stay between 1 and powerValSprite.Length. Any other case uses
		/// the first sprite. The badge then tweens to full scale, y 0 and full alpha over 0.1 s.
		/// </summary>
		public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
		{
			previousPowerSpin = powerSpinMode;
			previousPowerValue = powerSpinValue;
			LeanTween.cancel(powerSpinImg.rectTransform);        
			powerSpinImg.gameObject.SetActive(false);
			powerSpinImg.color = new Color32(255, 255, 255, 255);
			LeanTween.cancel(gameS.Result.gameObject);
			if (GameController.Instance.playerBonus)
			{
				gameS.Result.transform.localPosition = new Vector3(0f, 15f, 0f);
			}
			else
			{
				gameS.Result.transform.localPosition = new Vector3(0f, 15f, 0f);
			}
			if (powerSpinMode && GameController.Instance.playerBonus)
			{
				powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];
			}
			else
			{
				powerSpinImg.sprite = powerValSprite[0];
			}
			LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
			LeanTween.moveLocalY(powerSpinImg.gameObject, 0, 0.1f);
			LeanTween.alpha(powerSpinImg.gameObject,1f, 0.1f);
			powerSpinImg.gameObject.SetActive(true);
		}

		/// <summary>
		/// Shrinks the badge to 0.6 and slides it 30 units down over 0.3 s, cancelling its
		/// remaining tweens once the move finishes.
		/// </summary>
		public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel(powerSpinImg.rectTransform);



			powerSpinImg.color = new Color(255, 255, 255, 255);

			

			LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.6f, .6f, 0.65f), 0.3f);
			LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0f, -30f, 0f), 0.3f).setOnComplete(() =>
			{
				LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
			});

		}

		/// <summary>
		/// The coin particle object was instantiated separately, so it is destroyed here along with
		/// this component.
		/// </summary>
		private void OnDestroy()
		{
			Debug.Log("wheel ps destroyed");
			if(coinPS != null)
				Destroy(coinPS.gameObject);
		}
	}
}
