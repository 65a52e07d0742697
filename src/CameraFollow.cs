using UnityEngine;

/// <summary>
/// Eases the camera's x toward the target and leaves y and z unchanged.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Camera camera;
    [SerializeField] private GameObject target;
    [SerializeField] private float easeFactor = 0.98f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newPos = camera.transform.position;
        // Moves a fraction of the gap each second; with easeFactor 0.98 at 60 fps that is about
        // 1.6% of the gap per frame.
        newPos.x = newPos.x + ((target.transform.position.x - newPos.x) * easeFactor * Time.deltaTime);

        camera.transform.position = newPos;
    }
}
