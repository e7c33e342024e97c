/*
 * Moves the camera one screen at a time. The arrow keys or GameController shift targetPosition by
 * a full view height or width, and Update eases toward it each frame. Awake works out the view
 * size that GameController also uses to place screens.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    
    private Camera _camera;
    public float aspectRatio;
    public float height;
    public float width;
    public float transitionSpeed;

    public Vector3 targetPosition;

    private void Awake()
    {
        instance = this;
        _camera = GetComponent<Camera>();
        aspectRatio = (float)Screen.width / Screen.height;
        height = _camera.orthographicSize * 2;
        width = height * aspectRatio;
    }

    private void Start()
    {
        targetPosition = transform.position;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
            MoveUp();
        if (Input.GetKeyDown(KeyCode.DownArrow))
            MoveDown();
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            MoveLeft();
        if (Input.GetKeyDown(KeyCode.RightArrow))
            MoveRight();

        // Each frame covers a transitionSpeed fraction of the remaining gap. It stops once within
        // about 0.03 units, which is a squared distance of 0.001.
        if ((transform.position - targetPosition).sqrMagnitude > .001f)
            transform.position = Vector3.Lerp(transform.position, targetPosition, transitionSpeed);
    }

    public void MoveUp()
    {
        targetPosition += new Vector3(0, _camera.orthographicSize * 2, 0);
    }

    public void MoveDown()
    {
        targetPosition -= new Vector3(0, _camera.orthographicSize * 2, 0);
    }
    
    public void MoveLeft()
    {
        // A horizontal step is the view height times aspectRatio. For example, orthographicSize 5
        // at 16:9 steps about 17.78 units.
        targetPosition -= new Vector3(_camera.orthographicSize * 2 * aspectRatio, 0, 0);
    }
    
    public void MoveRight()
    {
        targetPosition += new Vector3(_camera.orthographicSize * 2 * aspectRatio, 0, 0);
    }
}
