/*
 * Removes a floating score popup by destroying its parent object one second after it starts.
 */
using UnityEngine;

public class LocalScoreTextScript : MonoBehaviour
{
    private void Start()
    {
        Invoke("Remove", 1);
    }

    private void Update()
    {
    }

    private void Remove()
    {
        Destroy(transform.parent.gameObject);
    }
}
