/*
 * Sells one item per press for cost coins and drops it at one of three scene markers found by
 * name. A press is delayed half a second, then PerformButtonAction checks the party's gold, picks
 * a prefab by itemName, deducts the coins and instantiates it at the marker chosen by Core's
 * shared vendorSpawnIndex, which cycles 1, 2, 3. For two of the item kinds the spawned object's
 * collider is switched off, and SetSpawnedItemStates runs half a second later through the
 * spawnedItem field to set its ownership flags, ground it and turn the collider back on.
 */
using System;
using UnityEngine;

public class GUI_Vendor_Purchase : MonoBehaviour
{
    /// <summary>
    /// Set on press and cleared when the delayed action starts, so presses inside the half-second
    /// wait are dropped.
    /// </summary>
    private bool buttonEngaged;
    /// <summary>
    /// Markers for the drop positions, looked up by name in Start and again on purchase if still
    /// unassigned.
    /// </summary>
    private GameObject _dropPoint1;
    private GameObject _dropPoint2;
    private GameObject _dropPoint3;
    public int cost;
    /// <summary>
    /// Selects the branch in PerformButtonAction; a value matching none of the compared strings
    /// charges nothing and spawns nothing.
    /// </summary>
    public string itemName;
    public AudioClip soundPurchase;
    /// <summary>
    /// Handed from PerformButtonAction to SetSpawnedItemStates, which reads it half a second later.
    /// </summary>
    private Item spawnedItem;

    public GUI_Vendor_Purchase()
    {
        this.itemName = string.Empty;
    }

    private void OnPress(bool isDown)
    {
        if (isDown && !this.buttonEngaged)
        {
            this.buttonEngaged = true;
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        this.buttonEngaged = false;
        // ReferenceEquals skips Unity's overloaded null check, so only a reference that was never
        // assigned triggers a new lookup; a destroyed marker object does not.
        if (object.ReferenceEquals(this.dropPoint1, null))
        {
            this.dropPoint1 = GameObject.Find("_VendorSpawn1");
        }
        if (object.ReferenceEquals(this.dropPoint2, null))
        {
            this.dropPoint2 = GameObject.Find("_VendorSpawn2");
        }
        if (object.ReferenceEquals(this.dropPoint3, null))
        {
            this.dropPoint3 = GameObject.Find("_VendorSpawn3");
        }
        // The gold check happens once here; each branch then deducts cost itself, and the fishing
        // branch can still return before deducting.
        if (Party.instance.coins >= this.cost)
        {
            if (this.soundPurchase)
            {
                Player.instance.asSfx.PlayOneShot(this.soundPurchase);
            }
            GameObject spawnedObject = null;
            if (this.itemName == "Fl\x00e8che")
            {
                Party.instance.coins -= this.cost;
                Feedback.instance.ShowFeedback("Vous achetez des [FFCC00]Fl\x00e8ches[FFFFFF].>Il vous reste [FFCC00]" + Party.instance.coins.ToString() + "[FFFFFF] pi\x00e8ces d'or.", false);
                // vendorSpawnIndex picks the marker and then advances with wraparound, e.g. 3
                // spawns at dropPoint3, becomes 4, and is reset to 1 so the next purchase lands at
                // dropPoint1.
                if (Core.instance.vendorSpawnIndex == 1)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Arrows", typeof(GameObject)), this.dropPoint1.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 2)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Arrows", typeof(GameObject)), this.dropPoint2.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 3)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Arrows", typeof(GameObject)), this.dropPoint3.transform.position, Quaternion.identity) as GameObject;
                }
                Core.instance.vendorSpawnIndex++;
                if (Core.instance.vendorSpawnIndex > 3)
                {
                    Core.instance.vendorSpawnIndex = 1;
                }
                // Arrows are set up immediately, with no collider toggle and no delayed state
                // call: SetGlobalId gets string.Empty and the stack quantity is set to 10.
                Arrows arrows = spawnedObject.GetComponent<Arrows>();
                arrows.SetGlobalId(string.Empty);
                arrows.quantity = 10;
            }
            else if (this.itemName == "Canne à Pêche")
            {
                // Refuses a second copy before any coins are taken.
                if (Party.instance.PartyHasItem("Canne à pêche"))
                {
                    Feedback.instance.ShowFeedback("Vous avez déjà une [FFCC00]Canne à pêche[FFFFFF].", false, false);
                    return;
                }
                Party.instance.coins -= this.cost;
                Feedback.instance.ShowFeedback("Vous achetez une [FFCC00]Canne à pêche[FFFFFF].>Il vous reste [FFCC00]" + Party.instance.coins.ToString() + "[FFFFFF] pi\x00e8ces d'or.", false);
                if (Core.instance.vendorSpawnIndex == 1)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_FishingTackle", typeof(GameObject)), this.dropPoint1.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 2)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_FishingTackle", typeof(GameObject)), this.dropPoint2.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 3)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_FishingTackle", typeof(GameObject)), this.dropPoint3.transform.position, Quaternion.identity) as GameObject;
                }
                // The collider stays off until SetSpawnedItemStates has set the item's fields and
                // grounded it.
                spawnedObject.collider.enabled = false;
                Core.instance.vendorSpawnIndex++;
                if (Core.instance.vendorSpawnIndex > 3)
                {
                    Core.instance.vendorSpawnIndex = 1;
                }
                this.spawnedItem = spawnedObject.GetComponent<Item>();
                // Invoke takes the method name as a string, so renaming SetSpawnedItemStates
                // breaks the call without a compile error.
                this.Invoke("SetSpawnedItemStates", 0.5f);
            }
            else if (this.itemName == "Ration")
            {
                Party.instance.coins -= this.cost;
                Feedback.instance.ShowFeedback("Vous achetez une [FFCC00]Ration[FFFFFF].>Il vous reste [FFCC00]" + Party.instance.coins.ToString() + "[FFFFFF] pi\x00e8ces d'or.", false);
                if (Core.instance.vendorSpawnIndex == 1)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Ration", typeof(GameObject)), this.dropPoint1.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 2)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Ration", typeof(GameObject)), this.dropPoint2.transform.position, Quaternion.identity) as GameObject;
                }
                if (Core.instance.vendorSpawnIndex == 3)
                {
                    spawnedObject = UnityEngine.Object.Instantiate(Resources.Load("Itm_Ration", typeof(GameObject)), this.dropPoint3.transform.position, Quaternion.identity) as GameObject;
                }
                spawnedObject.collider.enabled = false;
                Core.instance.vendorSpawnIndex++;
                if (Core.instance.vendorSpawnIndex > 3)
                {
                    Core.instance.vendorSpawnIndex = 1;
                }
                this.spawnedItem = spawnedObject.GetComponent<Item>();
                this.Invoke("SetSpawnedItemStates", 0.5f);
            }
        }
        else
        {
            Feedback.instance.ShowFeedback("Vous n'avez pas assez d'or.", false, false);
        }
    }

    /// <summary>
    /// Finishes a delayed spawn: owner -1, not original, taken, HUD text manager created and item
    /// grounded; the collider switched off at spawn comes back last, after GroundItem.
    /// </summary>
    private void SetSpawnedItemStates()
    {
        this.spawnedItem.owner = -1;
        this.spawnedItem.isOriginal = false;
        this.spawnedItem.isTaken = true;
        this.spawnedItem.CallCreateHUDTextManager();
        this.spawnedItem.GroundItem();
        this.spawnedItem.gameObject.collider.enabled = true;
        this.buttonEngaged = false;
    }

    /// <summary>
    /// Caches the three markers at scene start; PerformButtonAction repeats the lookup for any that
    /// are still null.
    /// </summary>
    private void Start()
    {
        this.dropPoint1 = GameObject.Find("_VendorSpawn1");
        this.dropPoint2 = GameObject.Find("_VendorSpawn2");
        this.dropPoint3 = GameObject.Find("_VendorSpawn3");
    }

    /// <summary>
    /// Plain pass-through properties over the private marker fields.
    /// </summary>
    public GameObject dropPoint1
    {
        get
        {
            return this._dropPoint1;
        }
        set
        {
            this._dropPoint1 = value;
        }
    }

    public GameObject dropPoint2
    {
        get
        {
            return this._dropPoint2;
        }
        set
        {
            this._dropPoint2 = value;
        }
    }

    public GameObject dropPoint3
    {
        get
        {
            return this._dropPoint3;
        }
        set
        {
            this._dropPoint3 = value;
        }
    }
}
