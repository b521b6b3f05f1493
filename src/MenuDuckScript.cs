using UnityEngine;

/// <summary>
/// Handles the "garbage patch", moving menu gameobjects back above the screen and giving them a new x position.
/// </summary>
public class MenuDuckScript : MonoBehaviour {

    private void Start()
    {
        setPos();
    }

    // Update is called once per frame
    void Update ()
	{
		// When an object falls below y -12, it is moved back to y 10 at a random x between -5 and
		// 4, since the int Range excludes 5.
		if (transform.position.y < -12)
		{
			setPos();	
		}
	    
	}

    private void setPos()
    {
        transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), 10, transform.position.z);
    }


}
