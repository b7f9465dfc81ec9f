/*
 * Turns off shadow receiving on every renderer in the assigned array once, at Start.
 */
using UnityEngine;

public class DisableReceiveShadows : MonoBehaviour {

    public Renderer[] objects;
	// Use this for initialization
	void Start ()
    {
        foreach (var item in objects)
        {
            item.receiveShadows = false;
        }
	}	
}
