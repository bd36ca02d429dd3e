using UnityEngine;

/// <summary>
/// Orbit camera: moves Camera.main around OrbitTarget. One finger orbits, two fingers pan and
/// pinch-zoom; the manager locks all gestures while a touch is on the UI and the two-finger ones
/// in model move mode. The joint panel's camera sliders orbit (CameraMoveManual) and pan
/// (SetMenualPanVelocity) whatever the locks.
/// The camera is moved from where it stands, so a loaded camera placement is kept.
/// </summary>
public class PoserGestureCameraController : MonoBehaviour {
    public GameObject OrbitTarget;

    public float rotateSpeed = 0.3f;        // degrees per pixel of drag
    public float manualRotateSpeed = 90f;   // degrees per unit of CameraMoveManual
    public float panSpeed = 0.002f;         // per pixel of drag, times the distance
    public float manualPanSpeed = 0.5f;     // per unit of pan velocity and second, times the distance
    public float panDamping = 10f;
    public float minDistance = 2f;
    public float maxDistance = 100f;
    public float minPitch = -80f;           // height angle of the camera over the target
    public float maxPitch = 80f;

    public bool isLockAllGesture = false;
    public bool isLockTwoTouch = false;

    Vector3 panVelocity = Vector3.zero;

    int lastTouchCount = 0;
    Vector3 lastTouch0;
    Vector3 lastTouch1;

    Vector3 firstCameraPosition;
    Quaternion firstCameraRotation = Quaternion.identity;
    Vector3 firstTargetPosition;

    void Awake () {
        firstCameraPosition = Camera.main.transform.position;
        firstCameraRotation = Camera.main.transform.rotation;
        firstTargetPosition = OrbitTarget.transform.position;
    }

    // Update is called once per frame
    void Update () {
        UpdateGesture();

        if (panVelocity != Vector3.zero)
        {
            Pan(panVelocity.x * manualPanSpeed * Time.deltaTime, panVelocity.y * manualPanSpeed * Time.deltaTime);

            // The sliders hand the velocity over every frame they are off centre; once they stop,
            // the pan dies away.
            panVelocity = Vector3.Lerp(panVelocity, Vector3.zero, Mathf.Clamp01(panDamping * Time.deltaTime));
            if (panVelocity.sqrMagnitude < 0.0001f)
            {
                panVelocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Movement is measured from the last frame's positions, and only while the number of touches
    /// stays the same, so a finger added or lifted makes no jump.
    /// </summary>
    void UpdateGesture()
    {
        int count = Input.touchCount;
        Vector3 touch0 = Vector3.zero;
        Vector3 touch1 = Vector3.zero;
        if (count > 0)
        {
            touch0 = Input.touches[0].position;
            if (count > 1)
            {
                touch1 = Input.touches[1].position;
            }
        }

        if (!isLockAllGesture && count == lastTouchCount)
        {
            if (count == 1)
            {
                Vector3 move = touch0 - lastTouch0;
                Orbit(move.x * rotateSpeed, -move.y * rotateSpeed);
            }
            else if (count > 1 && !isLockTwoTouch)
            {
                float prevDistance = (lastTouch0 - lastTouch1).magnitude;
                float curDistance = (touch0 - touch1).magnitude;
                if (prevDistance > 0f && curDistance > 0f)
                {
                    Zoom(prevDistance / curDistance);
                }

                Vector3 move = ((touch0 - lastTouch0) + (touch1 - lastTouch1)) * 0.5f;
                Pan(-move.x * panSpeed, -move.y * panSpeed);
            }
        }

        lastTouchCount = count;
        lastTouch0 = touch0;
        lastTouch1 = touch1;
    }

    /// <summary>
    /// Turns the camera about the target: _yaw about the world up, _pitch about the camera's right,
    /// keeping the camera's height angle within minPitch..maxPitch.
    /// </summary>
    void Orbit(float _yaw, float _pitch)
    {
        if (_yaw == 0f && _pitch == 0f)
        {
            return;
        }

        Transform cam = Camera.main.transform;
        Vector3 target = OrbitTarget.transform.position;
        Vector3 offset = cam.position - target;
        if (offset == Vector3.zero)
        {
            return;
        }

        float curPitch = Mathf.Asin(Mathf.Clamp(offset.normalized.y, -1f, 1f)) * Mathf.Rad2Deg;
        _pitch = Mathf.Clamp(curPitch + _pitch, minPitch, maxPitch) - curPitch;

        Quaternion turn = Quaternion.AngleAxis(_yaw, Vector3.up) * Quaternion.AngleAxis(_pitch, cam.right);
        cam.position = target + turn * offset;
        cam.rotation = turn * cam.rotation;
    }

    /// <summary>
    /// Moves the camera and the target together in the camera's plane, scaled by the distance.
    /// </summary>
    void Pan(float _x, float _y)
    {
        Transform cam = Camera.main.transform;
        float distance = (cam.position - OrbitTarget.transform.position).magnitude;
        Vector3 move = (cam.right * _x + cam.up * _y) * distance;
        cam.position += move;
        OrbitTarget.transform.position += move;
    }

    void Zoom(float _factor)
    {
        Transform cam = Camera.main.transform;
        Vector3 target = OrbitTarget.transform.position;
        Vector3 offset = cam.position - target;
        if (offset == Vector3.zero)
        {
            return;
        }

        float distance = Mathf.Clamp(offset.magnitude * _factor, minDistance, maxDistance);
        cam.position = target + offset.normalized * distance;
    }

    /// <summary>
    /// Centres the orbit on _target and puts the camera _distance away: type 0 in front of it
    /// (figures face +Z), 1 on its left, 2 on its right, at the camera's current height angle.
    /// </summary>
    public void RefreshCameraPosition(Vector3 _target, int _type, float _distance)
    {
        OrbitTarget.transform.position = _target;

        Transform cam = Camera.main.transform;
        float pitch = cam.eulerAngles.x;
        if (pitch > 180f)
        {
            pitch -= 360f;
        }
        pitch = Mathf.Clamp(pitch, minPitch, maxPitch);

        float yaw = 180f;
        if (_type == 1)
        {
            yaw = 90f;
        }
        else if (_type == 2)
        {
            yaw = 270f;
        }

        cam.rotation = Quaternion.Euler(pitch, yaw, 0f);
        cam.position = _target - cam.forward * _distance;
        panVelocity = Vector3.zero;
    }

    /// <summary>
    /// Back to the placement the scene started with.
    /// </summary>
    public void ResetCameraFirst()
    {
        Camera.main.transform.position = firstCameraPosition;
        Camera.main.transform.rotation = firstCameraRotation;
        OrbitTarget.transform.position = firstTargetPosition;
        panVelocity = Vector3.zero;
    }

    public void SetAllGestureLock(bool _bLock)
    {
        isLockAllGesture = _bLock;
    }

    public void SetGetureLockTwoTouch(bool _bLock)
    {
        isLockTwoTouch = _bLock;
    }

    public void SetMenualPanVelocity(float _x, float _y)
    {
        panVelocity = new Vector3(_x, _y, 0f);
    }

    public void CameraMoveManual(float _x, float _y)
    {
        Orbit(_x * manualRotateSpeed, _y * manualRotateSpeed);
    }
}
