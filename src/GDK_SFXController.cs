/*
 * Plays sounds through one persistent controller. The first instance survives scene loads, and
 * later copies destroy their own object. Clips are indexed by the SoundType value, so the array
 * needs five entries in enum order.
 */
using UnityEngine;

public enum SoundType { GameSplash, MenusMusic, ButtonPressed, VirtualItemPurchased, CurrencyItemPurchase }

public class GDK_SFXController : MonoBehaviour
{
    public static GDK_SFXController Instance { get; private set; }

    public AudioSource Source;
    public AudioClip[] Clips;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySingleSFX(SoundType sound)
    {
        Source.PlayOneShot(Clips[(int)sound]);
    }

    public void PlayMusicLoop(SoundType sound)
    {
        // Replaces whatever clip is looping; one-shot sounds from PlaySingleSFX play over it on
        // the same source.
        Source.clip = Clips[(int)sound];
        Source.loop = true;
        Source.Play();
    }
}
