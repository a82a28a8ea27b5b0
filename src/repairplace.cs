using UnityEngine;

public class repairplace : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Repair restores lives to 6 rather than adding to them.
            col.gameObject.GetComponent<Playermovement>().lives = 6;
            col.gameObject.GetComponent<Playermovement>().textchanged();
        }
    }
}
