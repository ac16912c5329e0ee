/*
 * Drives the main camera: a two-finger pinch or the scroll wheel changes its field of view,
 * clamped between zoomOutMin and zoomOutMax, and UI buttons spin camOrigin about its own up axis.
 * RotateLeft and RotateRight set flags that Update reads every frame, so rotation goes on until
 * the matching Cancel method clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraPan : MonoBehaviour
{
    Vector3 touchStart;

    public float zoomOutMin = 1;
    public float zoomOutMax = 8;
    public float multi = 10;

    [SerializeField] float rotSpeed = 10;
    [SerializeField] GameObject camOrigin;

    [SerializeField] Button leftBtn;
    [SerializeField] Button rightBtn;

    bool rotLeft;
    bool rotRight;

    float startingPos;

    void Start()
    {
    }

    Vector3 FirstPoint;
    Vector3 SecondPoint;
    float xAngle;
    float yAngle;
    float xAngleTemp;
    float yAngleTemp;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.touchCount == 2)
        {
            Touch finger0 = Input.GetTouch(0);
            Touch finger1 = Input.GetTouch(1);

            //find the previous finger positions
            Vector3 finger0Pos = finger0.position - finger0.deltaPosition;
            Vector3 finger1Pos = finger1.position - finger1.deltaPosition;


            //find the distance between the previous finger positions, then between the current ones
            Vector2 difference = finger0Pos - finger1Pos;
            float prevMagnitude = difference.magnitude;
            Vector2 currentDeltas = finger0.position - finger1.position;
            float currentMagnitude = currentDeltas.magnitude;

            // Example: fingers spreading from 200 to 300 pixels apart give 1.0, which with multi
            // 10 narrows the field of view by 10 degrees, zooming in.
            Zoom((currentMagnitude - prevMagnitude) * 0.01f);
        }

        else if (Input.GetMouseButton(0))
        {
            if (rotLeft)
            {

            }
        }

        // Runs every frame, pinch or not; a still wheel adds zero.
        Zoom(Input.GetAxis("Mouse ScrollWheel"));

        if(rotLeft){
            // With both flags set the two equal and opposite rotations cancel out.
            camOrigin.transform.Rotate(camOrigin.transform.up * +rotSpeed * Time.deltaTime);
        } 
        if(rotRight){
            camOrigin.transform.Rotate(camOrigin.transform.up * -rotSpeed * Time.deltaTime);
        }
    }

    void Zoom(float increment)
    {
        // With the default limits the field of view stays within 1 to 8 degrees.
        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView - increment * multi, zoomOutMin, zoomOutMax);
    }

    public void RotateLeft()
    {
        rotLeft = true;
    }
    public void RotateRight()
    {
        rotRight = true;
    }

    public void CancelLeft()
    {
        rotLeft = false;
    }

    public void CancelRight()
    {
        rotRight = false;
    }

   
}
