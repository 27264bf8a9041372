/*
 * While F2 has toggled it on, tilts camKoord to follow the mouse, from -90 to 90 degrees about x
 * and z.
 */
using UnityEngine;

public class rotation : MonoBehaviour
{
    public Camera cam;
    private bool enable;

    void Update()
    {
        if(Input.GetKeyDown("f2"))
        {
            enable = !enable;
        }
        if(enable)
        {
            GameObject.Find("camKoord").transform.localRotation = Quaternion.Euler((cam.ScreenToViewportPoint(Input.mousePosition).y - 0.5f) * -2 * 90, 0, (cam.ScreenToViewportPoint(Input.mousePosition).x - 0.5f) * -2 * 90);
        }
    }
}
