using UnityEngine;

/// <summary>
/// This class defines a point in the camera journey , the class defines attributes such as the target lookAt , target position
/// and parameters for the camera behavior at this point (i.e zoom, orbit etc)
/// </summary>
[System.Serializable]
public class CameraNode
{


	/// <summary>
	/// Members take implicit values 0, 1, 2 and so on, and Unity saves enum fields as those
	/// numbers, so reordering or inserting members changes what existing saved nodes mean.
	/// </summary>
	public enum CameraNodeType { TargetPosition, TargetLookAt, TargetPositionAndLookAt, OrbitHorizontal };
	public enum IterateMode { Timed, Proximity , WaitForInput , LookingAt };

    public CameraNodeType type;
    public IterateMode mode;
    public float orbitDistanceSpeed;
    public float orbitY;
    public float orbitX;
    public float cameraTempDistance;
    public float cameraTempHeight;
    public bool cameraAirLock;
    public bool cameraTargetVisibilityCheck;


    // The camera target position transform for this node of the camera journey
    public Transform targetPosition;

    // The camera target lookAt transform for this node of the camera journey
    public Transform targetLookAt;

	// How fast the camera transitions the position to the next journey node
    public float speedPosition;

	// How fast the camera direction transitions the direction to lookAt the target of the next journey node
    public float speedLookAt;

	/// <summary>
	/// This camera journey node is iterated after iimeSpent has reached this value (when iterate mode is set to iterate by time)
    /// When iterate mode is set to iterate by proximity , this is the distance treashold which enables Iteration to the next node
	/// </summary>
    public float time;


    /// <summary>
    /// These initializers only set defaults; because the class is serializable, values saved by
    /// Unity replace them on load.
    /// </summary>
    public float orbitDistance = 10;
    public float orbitXSpeed = 15;
    public float orbitYSpeed = 15;


    public float cameraDistance = 5.5f;
    public float cameraHeight = 3f;
    public float cameraHeightDamping = 5;
    public float cameraRotationDamping = 13;

    public Vector3 targetLookAtOffset = Vector3.zero;
    public Vector3 cameraOffset = Vector3.zero;

    public int id;
    public bool hasBegan;
    public float proximityThreasholdForPosition = 1; // Is the camera close enough to its target position to count as "iterate"
    public bool shouldClampX = true;
    
    public float xClampMin = -90;
    public float xClampMax = 90;
    

    /// <summary>
    /// MemberwiseClone makes a shallow copy: numbers, flags and enums are duplicated, but
    /// targetPosition and targetLookAt still reference the same Transform objects, and id and
    /// hasBegan are copied as they stand.
    /// </summary>
    public CameraNode Copy() { 
		return (CameraNode)this.MemberwiseClone();
	}

   


}
