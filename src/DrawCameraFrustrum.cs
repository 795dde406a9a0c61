/*
 * Draws the camera's frustum in cyan in the Scene view; the gizmo matrix puts the origin at the
 * camera and rotates with it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DrawCameraFrustrum : MonoBehaviour
{
    public void OnDrawGizmos()
    {
        Camera cam = transform.GetComponent<Camera> ();
        
        Gizmos.color = Color.cyan;
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.DrawFrustum(Vector3.zero, cam.fieldOfView, cam.farClipPlane, cam.nearClipPlane, cam.aspect);        
    }
}
