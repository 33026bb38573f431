/*
 * Calls SetCamera on CM with this instance's IDCam.
 */
using UnityEngine;

public class TeleportCamera : MonoBehaviour
{
    public CameraManager CM;
    public int IDCam;

    public void TeleportCameraID()
    {
        CM.SetCamera(IDCam);
    }
}
