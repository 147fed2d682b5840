using UnityEngine;

namespace BombPlanting
{
    /// <summary>
    /// Whether the player carries the bomb, and the bomb model shown once it is planted.
    /// </summary>
    public class BombPlantingController : Singleton<BombPlantingController>
    {
        public bool hasBomb;
        public GameObject bomb;

        public void ShowBomb()
        {
            bomb.SetActive(true);
            // Planting is the bomb level's objective.
            GameController.instance.isObjectiveCompleted = true;
        }
    }
}
