/*
 * Turns the menu camera to a yaw chosen by ActCamState: 0 for BASE, 90 for CREDITS and -90 for
 * HIGHSCORE. Each frame it covers 10% of the remaining angle, with pitch fixed at 10 and no roll.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
    public CamState ActCamState;
    private float lerpTarget = 0;
    private float angleY;

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
	{
        CamStateHandler(ActCamState);
        // LerpAngle takes the shorter way around, so the -90 target shows up as an eulerAngles.y
        // near 270.
        angleY = Mathf.LerpAngle(transform.eulerAngles.y, lerpTarget, 0.1f);
	    transform.eulerAngles = new Vector3(10, angleY, 0);
    }

    void CamStateHandler(CamState theCamState)
    {
        switch (theCamState)
        {
            case CamState.BASE:
                lerpTarget = 0;
                break;
            case CamState.CREDITS:
                lerpTarget = 90;
                break;
            case CamState.HIGHSCORE:
                lerpTarget = -90;
                break;
            default:
                break;
        }

    }

}
