/*
 * Copies the gun index chosen in the menu into currentGunIndexCustom on Awake. It also exposes
 * itself through the static __Instance, alongside per-gun inspector arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunsSelection : MonoBehaviour
{
    public GameObject thirdPersonGun;
    [HideInInspector]
    public int currentGunIndexCustom;
    public GameObject[] Guns;
    public float[] NoiseCustom;
    public int[] GunsDamage;

    public static GunsSelection __Instance;
    // Use this for initialization
    void Awake()
    {
        __Instance = this;

        currentGunIndexCustom = GunSelectionScript.SelectedGunIndex;
    }
}
