/*
 * A work station that holds one item and processes it over time. PutItem snaps the item onto the
 * holder and hides the zone icon, and ReleaseItem drops the reference and shows the icon again.
 * During play, in WAIT mode, FixedUpdate advances a RAW item whose type matches the zone; in HOLD
 * mode it leaves the item alone.
 */
using UnityEngine;

public class Zone : MonoBehaviour {
    public enum ItemMode {
        HOLD,
        WAIT
    }

    public float speedProgress;
    public Item.ItemType itemType;
    public ItemMode itemMode;

    public Transform iconGeo;
    public SpriteRenderer icon;
    public Transform geoItem;

    public Item item;

    public ParticleSystem completeItemFX;

    private void FixedUpdate()
    {
        if (GameManager.instance.gameDirector.gameState == GameDirector.GameState.Game && item != null && itemMode == ItemMode.WAIT)
        {
            ProgressItem();
        }
    }

    public void ProgressItem() {
        if (item.itemState == Item.State.RAW && item.itemType == itemType) {
            // Progress per physics step is fixedDeltaTime times speedProgress. For example, at
            // 0.02 s and a speed of 0.5 the bar fills in 100 steps, or two seconds.
            item.ProgressItem(Time.fixedDeltaTime * speedProgress, completeItemFX);
        }
    }

    public void PutItem(Item item) {
        this.item = item;
        this.item.transform.parent = geoItem.transform;
        this.item.transform.localPosition = Vector3.zero;
        this.item.transform.localEulerAngles = Vector3.zero;
        this.item.transform.localScale = Vector3.one;
        this.item.SetInZone();

        icon.enabled = false;
    }

    public void ReleaseItem() {
        // Only clears the reference; the item's parent and collider are left for the caller to
        // handle.
        item = null;
        icon.enabled = true;
    }

}
