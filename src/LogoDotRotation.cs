using UnityEngine;

/// <summary>
/// Spins 5 degrees per frame, so speed depends on frame rate.
/// </summary>
public class LogoDotRotation : MonoBehaviour
{
	
	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(Vector3.forward * 5);
	}
}
