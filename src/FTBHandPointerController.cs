/*
 * Places a pointer-hand sprite at a target position and turns it to face one of four sides,
 * nudging it by an offset along the matching axis.
 */
using UnityEngine;

public class FTBHandPointerController : MonoBehaviour {

    public FTBHandPointerController()
    {
        
    }
    public void Init(Vector3 targetPos, HandOrientation handOrientation,float offset = 10)
    {
        this.transform.position = targetPos;
        RotateHand(handOrientation, offset);

        
    }

    /// <summary>
    /// Rotate is relative, so a second Init adds to the earlier turn even though the position is
    /// reset. Example: Left with the default offset at (100, 50, 0) turns the hand 90 degrees about
    /// z and moves it to (110, 50, 0). Bot turns it 180 degrees and raises y by the offset.
    /// </summary>
    private void RotateHand(HandOrientation orientation, float offset)
    {
        switch(orientation)
        {
            case HandOrientation.Left:
                transform.Rotate(new Vector3(0,0,90));
                transform.position =new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
                break;
            case HandOrientation.Right:
                transform.Rotate(new Vector3(0,0,270));
                transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
                break;
            case HandOrientation.Top:
                transform.Rotate(new Vector3(0, 0, 0));
                transform.position = new Vector3(transform.position.x, transform.position.y - offset, transform.position.z);
                break;
            case HandOrientation.Bot:
                transform.Rotate(new Vector3(0, 0, 180));
                transform.position = new Vector3(transform.position.x, transform.position.y + offset, transform.position.z);
                break;
            default:
                break;
        }


    }

}
