/*
 * Pans the assigned camera in LateUpdate by one twelfth of the Horizontal and Vertical axis values
 * per frame, then clamps it to x ±12.15 and y ±20 with z fixed at -10.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour

{
 
public Camera camera;  

void LateUpdate()  
{  
 
if (camera != null)  
  
{  
    float hor = Input.GetAxis("Horizontal");  
    float ver = Input.GetAxis("Vertical");  
    camera.transform.Translate(new Vector3(hor/12,ver/12,0));  
    camera.transform.position = new Vector3(Mathf.Clamp(camera.transform.position.x,-12.15f,12.15f),
                                            Mathf.Clamp(camera.transform.position.y, -20f , 20f), 
                                            -10);
}  
  
}  
}
