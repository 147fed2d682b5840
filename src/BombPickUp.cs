using UnityEngine;
using BombPlanting;

/// <summary>
/// Pickup that marks the player as carrying the bomb and, when removed, releases any projectiles
/// and decals stuck to it first.
/// </summary>
public class BombPickUp : MonoBehaviour
{
    GameObject playerObj;

    // <summary>
    // Cached reference of the transform component of this GameObject.
    // </summary>
    Transform myTransform;

    // <summary>
    // Sound to play when picking up this item.
    // </summary>
    [Tooltip("Sound to play when picking up this item.")]
    public AudioClip pickupSound;

    // <summary>
    // Sound to play when hunger is zero and item cannot be used.
    // </summary>
    [Tooltip("Sound to play when hunger is zero and item cannot be used.")]
    public AudioClip fullSound;

    // <summary>
    // Custom reticle icon for bombPickUp item.
    // </summary>
    public Sprite bombPickupReticle;

    // <summary>
    // Reference to the main player's FPSPlayer component.
    // </summary>
    FPSPlayer FPSPlayerComponent;

    // <summary>
    // True if this pickup should disappear when used/activated by player.
    // </summary>
    [Tooltip("True if this pickup should disappear when used/activated by player.")]
    public bool removeOnUse = true;

    // <summary>
    // Get references and physics setup this pickup.
    // </summary>
    void Start()
    {
        // Cache reference to the myTransform component.
        myTransform = transform;

        // Find mainCamera and find player, get the player component.
        playerObj = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
        // Keeps this pickup's collider from blocking or pushing the player's capsule. Requires
        // Camera.main to carry CameraControl with playerObj set.
        Physics.IgnoreCollision(GetComponent<Collider>(), FPSPlayerComponent.FPSWalkerComponent.capsule, true);
    }

    // <summary>
    // Adds this pickup to the player inventory.
    // </summary>
    public void PickUpItem()
    {

        // Add bomb to the player inventory.
        if (!BombPlantingController.Instance.hasBomb)
        {
            // Only ever sets the flag, so a second pickup leaves the player with one bomb.
            BombPlantingController.Instance.hasBomb = true;
        }

        // Play pickup sound effect.
        if (pickupSound)
        {
            PlayAudioAtPos.PlayClipAt(pickupSound, myTransform.position, 0.75f, 1f, 1f, 1f, 500f);
        }

        // Free child objects that should remain and remove this pickup if removeOnUse is set to true.
        if (removeOnUse)
        {
            // Must run before Destroy, which would otherwise destroy the pooled children along
            // with this object.
            FreePooledObjects();

            // Destroy this object.
            Destroy(gameObject);
        }
        else
        {
            // Play full sound effect.
            if (fullSound)
            {
                PlayAudioAtPos.PlayClipAt(fullSound, myTransform.position, 0.75f, 1f, 1f, 1f, 500f);
            }
        }
    }

    void FreePooledObjects()
    {
        // Return child decals to the object pool and deactivate them.
        FadeOutDecals[] decals = gameObject.GetComponentsInChildren<FadeOutDecals>(true);
        // Includes inactive children, so decals already hidden are also returned to the pool.
        foreach (FadeOutDecals decal in decals)
        {
            decal.parentObjTransform.parent = AzuObjectPool.instance.transform;
            decal.parentObj.SetActive(false);
        }

        // Un-parent ArrowObjects and lets thems all fall to the ground.
        ArrowObject[] arrowObjects = gameObject.GetComponentsInChildren<ArrowObject>(true);
        foreach (ArrowObject arrow in arrowObjects)
        {
            // Detached and made physical so stuck arrows survive the Destroy and drop as
            // collidable objects.
            arrow.transform.parent = null;
            arrow.myRigidbody.isKinematic = false;
            arrow.myBoxCol.isTrigger = false;
            arrow.gameObject.tag = "Usable";
            arrow.falling = true;
        }
    }
}
