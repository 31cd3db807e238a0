/*
 * Plays the game's sound effects and looping tracks through one AudioSource taken from the object
 * tagged MainCamera, picking each clip by a fixed index into the clips array set in the Inspector.
 * The first instance to run Start becomes the one Instance returns. Every method swaps the clip on
 * that single source, so starting any sound cuts off whatever was playing, looping or not.
 */
using UnityEngine;

[DoNotSerialize]
public class AudioManager : MonoBehaviour 
{
    public AudioClip[] clips;

    private AudioSource mAudio;
    /// <summary>
    /// Stays null until some AudioManager has run Start, so Instance returns null before then.
    /// </summary>
    private static AudioManager mInst;

    public static AudioManager Instance()
    {
        return mInst;
    }

	void Start ()
    {
        if (!mInst)
            mInst = this;
        // Every Play and Stop method works on this source, so none of them works before Start has
        // run.
        mAudio = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
	}

    public void PlayPartySound()
    {
        mAudio.loop = true;
        mAudio.clip = clips[0];
        mAudio.Play();
    }

    public void StopPartySound()
    {
        // Stops the shared source whatever clip it holds, so this also silences a one-shot effect
        // that is playing.
        mAudio.loop = false;
        mAudio.Stop();
    }

    public void PlaySocialSound()
    {
        mAudio.loop = true;
        mAudio.clip = clips[1];
        mAudio.Play();
    }

    public void StopSocialSound()
    {
        mAudio.loop = false;
        mAudio.Stop();
    }

    public void PlayEnterSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[2];
        mAudio.Play();
    }

    public void PlayPopupSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[3];
        mAudio.Play();
    }

    public void PlayClickSound()
    {
        mAudio.loop = false;
        // Integer Random.Range excludes its upper bound, so this picks clip 4 or clip 5 with equal
        // chance.
        int randomClip = Random.Range(4, 6);
        mAudio.clip = clips[randomClip];
        mAudio.Play();
    }

    public void PlayCompletedSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[6];
        mAudio.Play();
    }

    public void PlayConfirmSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[7];
        mAudio.Play();
    }

    public void PlayFailSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[8];
        mAudio.Play();
    }

    public void PlayEnterMenuSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[9];
        mAudio.Play();
    }

    public void PlayExitMenuSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[10];
        mAudio.Play();
    }

    public void PlayNegativeSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[11];
        mAudio.Play();
    }

    public void PlaySuccessSound()
    {
        mAudio.loop = false;
        mAudio.clip = clips[12];
        mAudio.Play();
    }
}
