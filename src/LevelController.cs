/*
 * Holds one level's spawn point, enemy objects, bomb-level flag and objective text.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelController : MonoBehaviour
{
    public Transform spawnPoint;

    public GameObject[] enemies;

    public bool isBombLevel;

    public string ObjectiveText;
}
