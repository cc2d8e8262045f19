/*
 * Moves an orthographic camera between rooms and puzzle close-ups, and turns the view in 90-degree
 * steps. SwitchRoom and ToggleDetailView record the current pose and zero switchTime. Update then
 * blends from that pose toward the room's cameraMount or the puzzle's detailMount while switchTime
 * rises to 1. RotateLeft and RotateRight change targetRotation, which Update eases the pivot
 * toward, and roomAngle, which ShowWalls maps to wall heights that UpdateWalls eases toward. Init
 * must run before Update, which reads currentRoom and cameraPivot.
 */
using Game;
using UnityEngine;

public class IsoCam : MonoBehaviour
{
    public float rotateSpeed = 5f;
    public float switchDuration = 0.300f;
    public bool Switching => switchTime < 1f;
    public bool doUpdate = true;
    public Room currentRoom;
    public Puzzle currentPuzzle;

    public Quaternion targetRotation;
    public int roomAngle = 0;

    Transform cameraPivot;
    Transform cameraMount;
    float switchTime;
    Vector3 startPos;
    Quaternion startRot;
    float startOrtho;
    /// <summary>
    /// Target local Y per wall, indexed like currentRoom.walls, so a room can have at most four
    /// walls.
    /// </summary>
    public float[] wallTargetHeights = new float[4];
    
    public void SwitchRoom(Room room)
    {
        if (isInDetail)
        {
            StopDetail();
        }

        currentRoom = room;
        startPos = transform.position;
        startRot = transform.rotation;
        startOrtho = cam.orthographicSize;

        cameraPivot = currentRoom.cameraPivot;
        // Applies the current roomAngle to the new room's pivot so the view angle carries over
        // between rooms.
        cameraPivot.rotation = Quaternion.Euler(0, roomAngle, 0);
        cameraMount = currentRoom.cameraMount;

        targetRotation = cameraPivot.rotation;
        // Parenting to the pivot makes the camera turn with it, and SetParent keeps the world
        // pose, so the blend starts where the camera was.
        transform.SetParent(cameraPivot);
        switchTime = 0;
        ShowWalls();
    }

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    public void Init(Room room)
    {
        SwitchRoom(room);
        // Setting switchTime to 1 places the camera on the mount at once instead of blending from
        // its previous spot.
        switchTime = 1;
        UpdateCamSwitch();
    }

    void Update()
    {
        if (!doUpdate) return;
        UpdateCamSwitch();
        UpdateWalls();
        if (switchTime < 1)
            switchTime += Time.deltaTime / switchDuration;
        if (isInDetail == false)
        {
            // Eases a fixed fraction of the remaining turn each frame: at 60 fps and rotateSpeed 5
            // that is about 8 percent.
            cameraPivot.rotation = Quaternion.Lerp(cameraPivot.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        }
    }

    void UpdateWalls()
    {
        for (int i = 0; i < currentRoom.walls.Count; i++)
        {
            currentRoom.walls[i].transform.localPosition = new Vector3(
                currentRoom.walls[i].transform.localPosition.x,
                Mathf.Lerp(currentRoom.walls[i].transform.localPosition.y, wallTargetHeights[i], Time.deltaTime * rotateSpeed),
                currentRoom.walls[i].transform.localPosition.z);
        }
    }

    void UpdateCamSwitch()
    {
        if (!isInDetail)
        {
            // After switchTime reaches 1 this still runs every frame, keeping the camera pinned to
            // the mount pose.
            transform.position = Vector3.Lerp(startPos, cameraMount.position, switchTime);
            transform.rotation = Quaternion.Lerp(startRot, cameraMount.rotation, switchTime);
            cam.orthographicSize = Mathf.Lerp(startOrtho, currentRoom.cameraSize, switchTime);
        }
        else
        {
            transform.position = Vector3.Lerp(startPos, detailMount.position, switchTime);
            transform.rotation = Quaternion.Lerp(startRot, detailMount.rotation, switchTime);
            cam.orthographicSize = Mathf.Lerp(startOrtho, currentPuzzle.cameraSize, switchTime);
        }
    }

    public void RotateLeft()
    {
        targetRotation = targetRotation * Quaternion.AngleAxis(90, Vector3.up);
        roomAngle = (roomAngle + 90) % 360;
        ShowWalls();
    }

    public void RotateRight()
    {
        targetRotation = targetRotation * Quaternion.AngleAxis(-90, Vector3.up);
        roomAngle = (roomAngle - 90) % 360;
        // From 0, (0 - 90) % 360 is -90 in C#, so it wraps to 270.
        if (roomAngle < 0) roomAngle = 270;
        ShowWalls();
    }

    public Transform detailMount;
    public bool isInDetail;
    public void ToggleDetailView(Puzzle riddle)
    {
        switchTime = 0;
        startPos = transform.position;
        startRot = transform.rotation;
        startOrtho = cam.orthographicSize;
        // Leaving detail view also resets the start pose, so the camera blends back to the room
        // mount.
        if (isInDetail || riddle == null)
        {
            StopDetail();
        }
        else
        {
            detailMount = riddle.cameraMount;
            currentPuzzle = riddle;
            isInDetail = true;
        }
    }
    private void StopDetail()
    {
        detailMount = null;
        isInDetail = false;
        currentPuzzle = null;
    }

    void ShowWalls()
    {
        // Each quarter turn raises two adjacent walls by wallOffset and sets the other two to
        // zero; any other angle leaves the targets unchanged.
        switch (roomAngle)
        {
            case 90:
                wallTargetHeights[0] = 0;
                wallTargetHeights[1] = currentRoom.wallOffset;
                wallTargetHeights[2] = currentRoom.wallOffset;
                wallTargetHeights[3] = 0;
                break;
            case 180:
                wallTargetHeights[0] = 0;
                wallTargetHeights[1] = 0;
                wallTargetHeights[2] = currentRoom.wallOffset;
                wallTargetHeights[3] = currentRoom.wallOffset;
                break;
            case 270:
                wallTargetHeights[0] = currentRoom.wallOffset;
                wallTargetHeights[1] = 0;
                wallTargetHeights[2] = 0;
                wallTargetHeights[3] = currentRoom.wallOffset;
                break;
            case 0:
                wallTargetHeights[0] = currentRoom.wallOffset;
                wallTargetHeights[1] = currentRoom.wallOffset;
                wallTargetHeights[2] = 0;
                wallTargetHeights[3] = 0;
                break;
        }
    }

    public Camera cam;
}
