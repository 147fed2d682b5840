// Stand-ins for the first-person controller asset that the scripts call (FPSPlayer, its walker and
// weapons, CameraControl, PlayAudioAtPos, decals, the object pool and stuck arrows): only the members
// that src/ uses, written from those calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public FPSWalker FPSWalkerComponent;
    public PlayerWeapons PlayerWeaponsComponent;

    // Bullet time: the game runs at the given speed.
    public IEnumerator ActivateBulletTime(float timeScale)
    {
        Time.timeScale = timeScale;
        yield break;
    }
}

public class FPSWalker : MonoBehaviour
{
    public CapsuleCollider capsule;
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int firstWeapon;

    void Start()
    {
        StartCoroutine(SelectWeapon(firstWeapon, false, false));
    }

    // Activates the owned weapon of that slot, deactivates the others and makes it the current weapon.
    public IEnumerator SelectWeapon(int weapon, bool noSwitchAnimation, bool sprintSwitch)
    {
        WeaponBehavior selected = weaponOrder[weapon].GetComponent<WeaponBehavior>();
        if (selected.haveWeapon)
        {
            for (int i = 0; i < weaponOrder.Length; i++) weaponOrder[i].SetActive(i == weapon);
            GameManager.Instance.SetCurrentWeapon(selected);
        }
        yield break;
    }
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
    public bool isSniper;
    public GameObject weaponMesh;
    public float zoomFOV;
    public List<float> arr_zoomFOV = new List<float>();
}

public class CameraControl : MonoBehaviour
{
    public GameObject playerObj;
}

public class PlayAudioAtPos
{
    // A one-shot AudioSource made at the position, playing the clip.
    public static void PlayClipAt(AudioClip clip, Vector3 position, float volume, float spatialBlend, float pitch, float minDistance, float maxDistance)
    {
        GameObject oneShot = new GameObject("OneShotAudio " + clip.name);
        oneShot.transform.position = position;
        AudioSource source = oneShot.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }
}

public class FadeOutDecals : MonoBehaviour
{
    public GameObject parentObj;
    public Transform parentObjTransform;
}

public class AzuObjectPool : MonoBehaviour
{
    public static AzuObjectPool instance;

    void Awake()
    {
        instance = this;
    }
}

public class ArrowObject : MonoBehaviour
{
    public Rigidbody myRigidbody;
    public BoxCollider myBoxCol;
    public bool falling;
}
