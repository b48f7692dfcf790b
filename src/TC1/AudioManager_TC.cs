/*
 * Plays game sounds through two sources. wheelSpinSound carries the wheel spin clip and is started
 * and stopped as a whole. effectsAudioSource plays one-shot clips chosen by GameUtil.Music.
 * Instance returns the static field and fills it with an AudioManager_TC found in the scene while
 * the field is null.
 */
using UnityEngine;

namespace TC1
{
	public class AudioManager_TC : MonoBehaviour {

        /// <summary>
        /// Filled by Instance; a search runs on each read while it is null.
        /// </summary>
        public static AudioManager_TC audioManager;

        public AudioSource wheelSpinSound;

        [Space]
        public AudioClip wheel1Clip;
        public AudioClip wheel2Stop;

        [Space]
        public AudioClip chipClip;
        public AudioClip lastChanceClip;
        public AudioClip winClip;
        public AudioClip undoClip;
        public AudioClip buttonClip;
        public AudioClip coinClip;
        public AudioClip noMoreBetClip;
        public AudioClip placeYourBet;

        [Space]
        public AudioSource effectsAudioSource;

        public static AudioManager_TC Instance
        {
            get
            {
                if (audioManager == null)
                {
                    audioManager = FindObjectOfType<AudioManager_TC>();

                }
                return audioManager;
            }
        }

        public void StartWheelSpin()
        {
            // Plays wheel1Clip on its own source, so StopWheelSpin can cut it off.
            wheelSpinSound.clip = wheel1Clip;
            wheelSpinSound.Play();
        }
        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();

        }

      public void PlayMusic(GameUtil.Music music)
        {
            // PlayOneShot lets clips overlap on one source without replacing its clip. A value
            // with no case plays nothing.
            switch (music)
            {
                case GameUtil.Music.WHEEL_STOP:
                    effectsAudioSource.PlayOneShot(wheel2Stop);
                    break;
                case GameUtil.Music.BUTTON:
                    effectsAudioSource.PlayOneShot(buttonClip);
                    break;
                case GameUtil.Music.CHIPS:
                    effectsAudioSource.PlayOneShot(chipClip);
                    break;
                case GameUtil.Music.UNDO:
                    effectsAudioSource.PlayOneShot(undoClip);
                    break;
                // This one-shot copy of the spin clip does not use wheelSpinSound, so
                // StopWheelSpin does not stop it.
                case GameUtil.Music.WHEEL_SPIN:
                    effectsAudioSource.PlayOneShot(wheel1Clip);
                    break;
                case GameUtil.Music.FINAL_CHANCE:
                    effectsAudioSource.PlayOneShot(lastChanceClip);
                    break;
                case GameUtil.Music.WIN:
                    effectsAudioSource.PlayOneShot(winClip);
                    break;
                case GameUtil.Music.COIN_ANIMATION:
                    effectsAudioSource.PlayOneShot(coinClip);
                    break;
				case GameUtil.Music.NO_MORE_BET:
					effectsAudioSource.PlayOneShot(noMoreBetClip);
					break;
                case GameUtil.Music.PLACE_BETS:
                    effectsAudioSource.PlayOneShot(placeYourBet);
                    break;
            }
        }

        public void Mute(bool mute)
        {
            // The flag is inverted: true unmutes both sources and false mutes them. In either case
            // the spin sound stops.
            effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            wheelSpinSound.Stop();
        }
	}
}
