/*
 * Plays sound effects and background music through SoundManager and is found as a scene singleton
 * on first access. Start picks one of two music tracks at random. Gun, rocket and thunder shots
 * are throttled: each method sets a flag, plays its clip and starts a coroutine that clears the
 * flag 0.8 seconds later, and calls made while the flag is set are dropped. Death sounds pick a
 * random clip from a per-enemy array for two enemy types, play one clip for aircraft and play
 * nothing for the rest. The remaining methods each play one fixed clip at a fixed volume.
 */
using UnityEngine;
using System.Collections;
using Rooster;

public class TowerSound : MonoBehaviour
{
    private static TowerSound instance;

    //@sound
    private bool IsPlayGunMachine = false;

    public static TowerSound Instance
    {
        get
        {
            // Searches only while the cached reference is null; if no TowerSound exists, null is
            // returned and the next access searches again.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<TowerSound>();
            }

            return instance;
        }
    }

    #region enemy deads
    /// <summary>
    /// Field initializers decode these clip names once per component instance.
    /// </summary>
    string[] superTroopDeads = new string[]
    {
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0Vf"),
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0Vc"),
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0Vd"),
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0Va"),
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0Vb"),
        EncryptManager.decode("ARwIGnEFBA8eVzcGAQsQGwQccQkEDxxGN0VY")
    };

    string[] theRunnerDeads = new string[]
    {
        EncryptManager.decode("ARwIGnEeDgIMRw0HMQMRExUGcV1T"),
        EncryptManager.decode("ARwIGnEeDgIMRw0HMQMRExUGcV1S"),
        EncryptManager.decode("ARwIGnEeDgIMRw0HMQMRExUGcV1V"),
        EncryptManager.decode("ARwIGnEeDgIMRw0HMQMRExUGcV1U"),
        EncryptManager.decode("ARwIGnEeDgIMRw0HMQMRExUGcV1X")
    };

    #endregion
    void Start()
    {
        PlayMusic();
    }

    public void PlayMusic()
    {
        // Random.Range with int arguments excludes the upper bound, so value is 0 or 1 and each
        // track has an even chance.
        int value = UnityEngine.Random.Range(0, 2);
		if (value == 2 || value == 0)
		{
			SoundManager.Instance.PlayMusic(Constants.MAP1_MUSIC);
		}
		else if (value == 1)
		{
            SoundManager.Instance.PlayMusic(Constants.MAP2_MUSIC);
        }
    }

    public void PlayGunMachineShoot()
    {
        if (IsPlayGunMachine)
            return;
        // The flag is set before the clip plays, so only the first call in each 0.8-second window
        // is heard.
        IsPlayGunMachine = true;
        SoundManager.Instance.PlaySound(EncryptManager.decode("AB0WC1wyBg8cQgEbCTgSGxMLcQEOARhxWEQ="), 0.32f);
        StartCoroutine(GunMachineSound());
    }

    IEnumerator GunMachineSound()
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the flag stays set until
        // time resumes.
        yield return new WaitForSeconds(0.8f);
        IsPlayGunMachine = false;
    }

    bool IsPlayRocket = false;
    public void PlayRocketShoot()
    {
        if (IsPlayRocket)
            return;
        IsPlayRocket = true;
        SoundManager.Instance.PlaySound(EncryptManager.decode("AB0WC1wyEwELRQ0BMQEdAAQxHlw="), 0.3f);
        StartCoroutine(RocketSound());
    }

    IEnumerator RocketSound()
    {
        yield return new WaitForSeconds(0.8f);
        IsPlayRocket = false;
    }

    bool IsThunder = false;
    public void PlayThunderShoot()
    {
        if (IsThunder)
            return;
        IsThunder = true;
        SoundManager.Instance.PlaySound(EncryptManager.decode("GBsGBloDCAAPcRIUHjhEQA=="), 0.4f);
        StartCoroutine(ThunderSound());
    }

    IEnumerator ThunderSound()
    {
        yield return new WaitForSeconds(0.8f);
        IsThunder = false;
    }
    public void PlayExplosionRocket()
    {
        // Not throttled, so every call plays the explosion clip.
        SoundManager.Instance.PlaySound(EncryptManager.decode("EQoRAkEeCAEGcVhE"), 0.9f);
    }

    /// <summary>
    /// Nguoi loai SuperTrooper se phat ra sound khi chet
    /// </summary>
    public void PLaySoliderDead(EnemySoundType type)
    {
        switch (type)
        {
            case EnemySoundType.SuperTrooper:
                // The int overload excludes Length, so the index is 0 to 5 for six clips.
                SoundManager.Instance.PlaySound(superTroopDeads[UnityEngine.Random.Range(0,superTroopDeads.Length)], 0.8f);
                break;
            case EnemySoundType.TheRunner:
                SoundManager.Instance.PlaySound(theRunnerDeads[UnityEngine.Random.Range(0,theRunnerDeads.Length)], 0.8f);
                break;
            // JammedJeep and SideHacker deaths play no sound.
            case EnemySoundType.JammedJeep:

                break;
            case EnemySoundType.SideHacker:

                break;
            case EnemySoundType.AirPlane:
                SoundManager.Instance.PlaySound(EncryptManager.decode("ARwIGnEFBAIBTQcFGgIGLQULTxkJ"), 1f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Khi chọn tower, sound lựa chọn
    /// </summary>
    public void PlayTowerSelect()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("AB0WC1wyEgsESwsB"), 1f);
    }

    /// <summary>
    /// Khi đặt tower lên bản đồ, sound triển khai tower
    /// </summary>
    public void PlayPutTowerToMap()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("AB0WC1wyEQIJTQ1H"), 1f);
    }

    /// <summary>
    /// Khi bỏ đặt tower từ bản đồ, sound bỏ chọn tower
    /// </summary>
    public void PlayTowerDeselect()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("AB0WC1wyBQsbSwQQDRM="), 1f);
    }

    /// <summary>
    /// Khi nổ super tập đoàn
    /// </summary>
    public void PlayExplosionAtomBomb()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("EQoRAkEeCAEGcQQUHAARLVFf"), 1f);
    }
}
