/*
 * Each frame, poses this visual wheel from the WheelCollider's rotation, steering angle and
 * accumulated spin, and when hasSkids is set, turns particle emission on or off according to the
 * ground hit's sideways slip.
 */
using UnityEngine;

public class WheelControl : MonoBehaviour {
            
public WheelCollider rueda;
public bool hasSkids;
public ParticleSystem slipemision;
private float RotationValue = 0.0f;
private float gradoskids = 2;

// Use this for initialization
void Start () {
     
    }
    // Update is called once per frame
    void Update () {
	        transform.rotation = rueda.transform.rotation * Quaternion.Euler( RotationValue, rueda.steerAngle, 0 );
	        // Spin grows by rpm times 10 degrees per second: at 60 rpm and a 0.02 s frame, that is
	        // 12 degrees.
	        RotationValue += rueda.rpm * 2 * Time.deltaTime * 5;

    if (hasSkids)
    {
        WheelHit CorrectCollider;
        CorrectCollider = new WheelHit();
        rueda.GetGroundHit(out CorrectCollider);
        // Taking the absolute value makes slip to either side count once it passes gradoskids (2).
        if (Mathf.Abs(CorrectCollider.sidewaysSlip) > gradoskids)
        {

            if (slipemision)
            {
                slipemision.enableEmission = true;
            }
        }
        else
        {

            if (slipemision)
            {
                slipemision.enableEmission = false;
            }
        }

    }
        
    
}
}
