using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thing the party can find, carry, equip, use or drop. While a character owns it, it stays out
/// of sight under "_GlobalManagers", which outlives scene loads; with owner -1 it lies in the
/// world, where a touch offers it for pickup.
/// </summary>
public class Item : MonoBehaviour
{
    private string globalId = string.Empty;
    private int ownerIndex = -1;

    public string caption = string.Empty;
    public string description = string.Empty;
    public string image = string.Empty;
    public string item3DPrefab = string.Empty;
    public Core.ItemType itemType;
    public Core.KeyType keyType;
    public List<string> UseableBy = new List<string>();
    public List<Core.Effect> Effects = new List<Core.Effect>();
    public float weight;
    public bool isTwoHanded;
    public bool isInventoryUseable;
    public bool isEquipped;
    public bool isOriginal = true;
    public bool isTaken;
    public string baseDamageDice = string.Empty;
    public int damageBonus;
    public int hitBonus;
    public int acBonus;
    public int acMaxAgilityBonus = 100;
    public int reach = 1;
    public int agilityBonus;
    public int brawnBonus;
    public int intellectBonus;
    public int vitalityBonus;
    public string addHpDice = string.Empty;
    public string addMpDice = string.Empty;
    public int applicationFrequency;
    public int applicationElapsed;

    /// <summary>
    /// The index of the character who carries it, or -1 when it lies in the world.
    /// </summary>
    public int owner
    {
        get { return ownerIndex; }
        set
        {
            ownerIndex = value;
            GameObject rallyPoint = GameObject.Find("_GlobalManagers");
            transform.parent = value >= 0 && rallyPoint != null ? rallyPoint.transform : null;
        }
    }

    /// <summary>
    /// Floating text over the item with its name, removed by Core.DestroyHudTextManagers.
    /// </summary>
    public void CallCreateHUDTextManager()
    {
        GameObject hudText = new GameObject("HUDText");
        hudText.tag = "HUDTextManager";
        hudText.transform.parent = transform;
        hudText.transform.position = transform.position + new Vector3(0f, 1f, 0f);
        hudText.AddComponent<UILabel>().text = caption;
    }

    public void EmitSparkles(bool emit)
    {
        ParticleSystem sparkles = GetComponent<ParticleSystem>();
        if (sparkles != null)
        {
            sparkles.enableEmission = emit;
        }
    }

    public string GetGlobalId()
    {
        return globalId;
    }

    /// <summary>
    /// Lays the item on the floor, seen, touchable and no longer equipped.
    /// </summary>
    public void GroundItem()
    {
        isEquipped = false;
        transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        if (renderer != null)
        {
            renderer.enabled = true;
        }
        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    public void SetGlobalId(string newGlobalId)
    {
        globalId = newGlobalId;
    }

    /// <summary>
    /// The character takes the engaged item into their inventory.
    /// </summary>
    public void StartPickup(int characterIndex)
    {
        gameObject.tag = "Untagged";
        EmitSparkles(false);
        if (renderer != null)
        {
            renderer.enabled = false;
        }
        if (collider != null)
        {
            collider.enabled = false;
        }
        foreach (Transform child in transform)
        {
            if (child.gameObject.tag == "HUDTextManager")
            {
                Destroy(child.gameObject);
            }
        }
        owner = characterIndex;
        isTaken = true;
        Party.instance.Characters[characterIndex].Inventory.Add(this);
        Party.instance.CalculateCharacterStats();
        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] prend [FFCC00]{1}[FFFFFF].", Party.instance.Characters[characterIndex].caption, caption), false, false);
    }

    /// <summary>
    /// An item lying where the dungeon placed it is gone if the party already carries it.
    /// </summary>
    private void Start()
    {
        if (owner < 0 && globalId.Length > 0 && Party.instance.Characters.Exists(character => character.Inventory.Exists(item => item != this && item.globalId == globalId)))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A touch on the item in the world engages it and opens the pickup panel.
    /// </summary>
    private void Touched()
    {
        if (owner < 0)
        {
            gameObject.tag = "EngagedItem";
            Core.instance.SetInterfaceMode("playingFocused");
            NGUITools.SetActive(Core.instance.UIItemPickupCollection, true);
            Core.instance.worldInteractionEnabled = false;
        }
    }
}
