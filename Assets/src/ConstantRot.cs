using UnityEngine;

public class ConstantRot : MonoBehaviour {
    public enum rotType {
        localEulerAngles,
        rotate,
    }

    public enum rotateForce {
        forward,
        right,
        up,
    }

    public rotType rType;
    public rotateForce rForce;
    public float rotX = 30;
    public float rotY = 30;
    public float rotZ = 30;
    public float rotateSpeed = 1;
    public bool lockX;
    public bool lockY;
    public bool lockZ;
    private bool _CanRotate = true;
    public bool CanRotate {
        get { return _CanRotate; }
        set { _CanRotate = value; }
    }
    /// <summary>
    /// In localEulerAngles mode each unlocked axis is decreased by rotateSpeed degrees per second
    /// and the whole rotation is rewritten each frame. A locked axis keeps the transform's current
    /// local angle. Example: with rotateSpeed 1 and a start of 30, the angle is 20 after 10 s.
    /// </summary>
    void Update() {
        if (_CanRotate && rType == rotType.localEulerAngles) {
            if (lockX) { rotX = transform.localEulerAngles.x; }
            else {
                rotX -= rotateSpeed * Time.deltaTime;
            }
            if (lockY) { rotY = transform.localEulerAngles.y; }
            else {
                rotY -= rotateSpeed * Time.deltaTime;
            }
            if (lockZ) { rotZ = transform.localEulerAngles.z; }
            else {
                rotZ -= rotateSpeed * Time.deltaTime;
            }
            transform.localEulerAngles = new Vector3(rotX, rotY, rotZ);
        }
        else if (_CanRotate && rType == rotType.rotate) {
            if (rForce == rotateForce.forward) {
                transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.right) {
                transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.up) {
                transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
            }
        }
    }
}
