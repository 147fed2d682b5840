using UnityEngine;
using BombPlanting;

public class BombPlantDiffuseHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs every physics step while overlapping. Disabling the site stops further calls, so the
    /// bomb is shown once per site.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("BombPlant"))
        {
            if (BombPlantingController.Instance.hasBomb)
            {
                BombPlantingController.Instance.ShowBomb(); // Show full bomb model
                // The site must have a MapMarker, or this throws.
                other.GetComponent<MapMarker>().isActive = false; // Deactivate map marker for bomb plant
                other.gameObject.SetActive(false); // Deactivate bomb plant prefab
            }
        }
    }
}
