/*
 * Makes the main camera follow a target while keeping its view inside world limits taken from
 * GlobalConstantManager and widened by the inspector offsets. _updateCamera turns those limits
 * into bounds for the camera centre. LateUpdate then clamps the target position into those bounds,
 * after other objects have moved.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    #region Singleton
    public static CameraFollow _instance;
    #endregion

    #region Variables
    float m_OffsetX, m_OffsetZ;
    Vector3 m_CurrentVelocity;

    public Transform target;
    
    public float smoothTime = 0.45f;

    public float offsetLeft;
    public float offsetRight;
    public float offsetTop;
    public float offsetBottom;

    float camVertExtent;
    float camHorzExtent;

    float leftBound;
    float rightBound;
    float bottomBound;
    float topBound;

    float camX;
    float camY;

    float camOrto;
    float scaleDiff;

    #endregion

    #region Unity Controls

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }
    #endregion

    #region Member Functions
    void Initialize()
    {
        // Starts one step below zero, so the call in Initialize brings it to 0. Each later
        // _updateCamera call adds one CAM_INCREASE_VALUE.
        scaleDiff = -GlobalConstantManager._instance.CAM_INCREASE_VALUE;

        camOrto = Camera.main.orthographicSize;

        _updateCamera();
    }
    public void _updateCamera()
    {
        // camOrto is only read in Initialize, so recomputation is skipped when the size captured
        // at startup is 26 or more.
        if (camOrto >= 26f)
            return;

        scaleDiff += GlobalConstantManager._instance.CAM_INCREASE_VALUE;
       
        camVertExtent = Camera.main.orthographicSize;
        camHorzExtent = Camera.main.aspect * camVertExtent;

        // The bounds limit the camera centre, so each half-extent is pulled inward. With
        // MAX_NEGATIVE_X of -50, offsetLeft of 0, size 10 and aspect 1.5, leftBound is -50 + 15 =
        // -35.
        leftBound = GlobalConstantManager._instance.MAX_NEGATIVE_X - offsetLeft + camHorzExtent;
        rightBound = GlobalConstantManager._instance.MAX_POSITIVE_X + offsetRight - camHorzExtent;
        bottomBound = GlobalConstantManager._instance.MAX_NEGATIVE_Y - offsetBottom + camVertExtent;
        topBound = GlobalConstantManager._instance.MAX_POSITIVE_Y + offsetTop - camVertExtent;
    }
    #endregion

    #region Update
    void LateUpdate ()
    {
        camX = Mathf.Clamp(target.position.x, leftBound, rightBound);
        camY = Mathf.Clamp(target.position.y, bottomBound, topBound);

        transform.position = new Vector3(camX, camY, transform.position.z);
    }
    #endregion
}
