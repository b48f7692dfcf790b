/*
 * Plays roulette sounds through two sources. wheelSpinSound carries the stoppable wheel clip, and
 * effectsAudioSource plays overlapping one-shots. PlayMusic maps a Music value to its clip, and
 * values without a case play nothing. PlayNumberSounds picks an announcer clip by index into
 * numberClips.
 */
using UnityEngine;
using GameUtil;

namespace EuropeanRoulette2
{
    public class AudioManager_RT : MonoBehaviour
    {
        public AudioSource wheelSpinSound;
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

        public AudioClip wheelR;
        public AudioClip[] numberClips;

        public AudioClip red;
        public AudioClip black;
        public AudioClip green;

        public AudioClip winClipR, noWinClipR;

        public void StartWheelSpin()
        {
            // Only this source can be stopped by StopWheelSpin. The WHEEL_SPIN one-shot on the
            // effects source plays to its end.
            wheelSpinSound.clip = wheelR;
            wheelSpinSound.Play();
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }

        public void PlayMusic(Music music)
        {
            switch (music)
            {
                case Music.BUTTON:
                    effectsAudioSource.PlayOneShot(buttonClip);
                    break;
                case Music.CHIPS:
                    effectsAudioSource.PlayOneShot(chipClip);
                    break;
                case Music.UNDO:
                    effectsAudioSource.PlayOneShot(undoClip);
                    break;
                case Music.WHEEL_SPIN:
                    effectsAudioSource.PlayOneShot(wheelR);
                    break;
                case Music.FINAL_CHANCE:
                    effectsAudioSource.PlayOneShot(lastChanceClip);
                    break;
                // WIN and NO_WIN use winClipR and noWinClipR; winClip itself is not played here.
                case Music.WIN:
                    effectsAudioSource.PlayOneShot(winClipR);
                    break;
                case Music.NO_WIN:
                    effectsAudioSource.PlayOneShot(noWinClipR);
                    break;
                case Music.COIN_ANIMATION:
                    effectsAudioSource.PlayOneShot(coinClip);
                    break;
                case Music.NO_MORE_BET:
                    effectsAudioSource.PlayOneShot(noMoreBetClip);
                    break;
                case Music.PLACE_BETS:
                    effectsAudioSource.PlayOneShot(placeYourBet);
                    break;
                case Music.RED:
                    effectsAudioSource.PlayOneShot(red);
                    break;
                case Music.BLACK:
                    effectsAudioSource.PlayOneShot(black);
                    break;
                case Music.GREEN:
                    effectsAudioSource.PlayOneShot(green);
                    break;
            }
        }

        public void PlayNumberSounds(int index)
        {
            // The index must be within numberClips; for example, 17 plays numberClips[17].
            effectsAudioSource.PlayOneShot(numberClips[index]);
        }

		public void Mute(bool mute)
		{
			effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            // The wheel sound is stopped on every call, whatever the argument.
            wheelSpinSound.Stop();
        }
	}
}
