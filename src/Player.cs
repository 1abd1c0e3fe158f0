using System.Collections;
using UnityEngine;

/// <summary>
/// The party's body in the world: its transform, its four sound sources and the clips they play,
/// the points where dropped items land, and the pressure plate it stands on.
/// </summary>
public class Player : MonoBehaviour
{
    private static Player privInstance;

    public AudioSource asSfx;
    public AudioSource asTheme;
    public AudioSource asNarration;
    public AudioSource asAmbient;
    public AudioClip soundGameOver;
    public AudioClip soundHurtFemale1;
    public AudioClip soundHurtFemale2;
    public AudioClip soundHurtMale1;
    public AudioClip soundHurtMale2;
    public AudioClip soundLevelUp;
    public AudioClip soundPlayerEating;
    public AudioClip soundPlayerExhausted;
    public AudioClip soundPlayerTeleport;
    public AudioClip soundSave;
    public AudioClip soundSpellBuff;
    public AudioClip soundSpellDebuff;
    public AudioClip soundSpellHeal;
    public AudioClip soundSpellPoison;
    public AudioClip soundSpellResurrect;
    public AudioClip soundSpellSparks;
    public GameObject dropPoint1;
    public GameObject dropPoint2;
    public GameObject dropPoint3;
    public GameObject dropPoint4;
    public GameObject dropPoint5;
    public GameObject dropPoint6;
    public GameObject dropPoint7;
    public GameObject dropPoint8;
    public GameObject dropPoint9;
    public float themeFadeDuration = 1f;
    public string standingOnPressurePlate = string.Empty;

    public static Player instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(Player)) as Player;
            }
            if (privInstance == null)
            {
                GameObject playerObject = new GameObject("_Player");
                privInstance = playerObject.AddComponent(typeof(Player)) as Player;
            }
            return privInstance;
        }
    }

    public Transform MyTransform
    {
        get { return transform; }
    }

    /// <summary>
    /// Fades the theme out over themeFadeDuration, then stops it.
    /// </summary>
    public void FadeTheme()
    {
        StartCoroutine(FadeThemeOut());
    }

    /// <summary>
    /// Shows the spell's effect, on the party (onParty) or in front of it.
    /// </summary>
    public void InvokeEffect(string effectName, bool onParty)
    {
        Object effect = Resources.Load("Effect_" + effectName, typeof(GameObject));
        if (effect != null)
        {
            Vector3 position = onParty ? MyTransform.position : MyTransform.position + MyTransform.forward * Movement.instance.gridSize;
            Instantiate(effect, position, Quaternion.identity);
        }
    }

    private IEnumerator FadeThemeOut()
    {
        float startVolume = asTheme.volume;
        float time = 0f;
        while (time < themeFadeDuration)
        {
            time += Time.deltaTime;
            asTheme.volume = startVolume * (1f - Mathf.Clamp01(time / themeFadeDuration));
            yield return null;
        }
        asTheme.Stop();
        asTheme.volume = startVolume;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
