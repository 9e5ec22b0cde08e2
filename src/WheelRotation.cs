using UnityEngine;

/// <summary>
/// On-screen touch steering wheel drawn with OnGUI; the angle is clamped to plus or minus
/// maximumAngle.
/// </summary>
public class WheelRotation : MonoBehaviour
{
    public float maximumAngle;
    public float wheelSize;
    public Texture2D wheelTexture;

    private Vector2 deltaPivot = Vector2.zero;
    private float wheelAngle;
    public float wheelFreeSpeed = 200;
    private float originalWidth = 1024;
    private float originalHeight = 768;
    private int touchId = -1;
    private bool wheelBeingHeld;
    private Rect wheelPosition;
    private Vector2 wheelCenter;
    private float wheelTempAngle;
    public static float SendVariable;
    private Vector2 touchPosition;
    public float vSliderValue;   
    public bool  hand_side;
    public float num_to_send;

    void Start()
    {
		wheelBeingHeld = false;
		// Sized to a quarter of the screen width: a 1024 px wide screen gives a 256 px wheel.
		wheelSize = Screen.width/4;
		if(hand_side ){
		wheelPosition = new Rect(Screen.width - wheelSize - 45, Screen.height - wheelSize - 50, wheelSize, wheelSize); // gui texture position and size
		}else{
		wheelPosition = new Rect(20, Screen.height - wheelSize - 50, wheelSize, wheelSize); // gui texture position and size
		}
		// The rect uses GUI coordinates with y counted from the top, so y is flipped to give the
		// centre in touch coordinates, which count from the bottom.
		wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f); // calculate wheel center
		wheelAngle = 0; // start wheel angle
    }
	
	public float GetAngle()
	{
		return wheelAngle;
	}

    void Update()
    {
		// For example an angle of 45 gives SendVariable 0.45 and, with maximumAngle 90,
		// num_to_send 0.5.
		SendVariable = wheelAngle / 100;
		num_to_send = wheelAngle / maximumAngle;
		
		if (wheelBeingHeld)
        {
			foreach (Touch tempTouch in Input.touches) { // check every touch
				if (tempTouch.fingerId == touchId) { // check if this touch belongs to wheel
					touchPosition = tempTouch.position; // save touch position
				if (tempTouch.phase == TouchPhase.Ended || tempTouch.phase == TouchPhase.Canceled) { // check if phase of this touch is either ended or canceled
						wheelBeingHeld = false; // release the wheel
					}
				}
			}

			// Vector2.Angle is unsigned (0 to 180), so the side of the centre picks the direction
			// of rotation.
			float tempAngle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter); // get the angle between the center wheel and the touch position

			// Touches within 20 px of the centre are ignored, since the angle swings wildly there.
			if (Vector2.Distance(touchPosition, wheelCenter) > 20)
            {
				if (touchPosition.x > wheelCenter.x) { // if the touch position is bigger that wheel center position on x axis
					// Rotates by the change in angle since the last frame, not by the absolute
					// angle.
					wheelAngle += tempAngle - wheelTempAngle; // rotate wheel clockwise
				} else { // else if the touch position is smaller that wheel center position on x axis
					wheelAngle -= tempAngle - wheelTempAngle; // rotate wheel counter clockwise
				}
			}

			if (wheelAngle > maximumAngle) { // if rotation angle is bigger than the maximum angle
				wheelAngle = maximumAngle; // set rotation angle to maximum angle
			} else if (wheelAngle < -maximumAngle) { // else if rotation angle is smaller than the negative of maximum angle
				wheelAngle = -maximumAngle; // set rotation angle to negative of maximum angle
			}

			wheelTempAngle = tempAngle; // save current angle

        }
        else
        {
			foreach (Touch tempTouch in Input.touches) { // check every touch
					if (tempTouch.phase == TouchPhase.Began) { // check if it began
						// Touch y is flipped to GUI space before testing against the wheel rect.
						if (wheelPosition.Contains (new Vector2(tempTouch.position.x, Screen.height - tempTouch.position.y))) { // check if it began on the wheel
							wheelBeingHeld = true; // move the wheel
							wheelTempAngle = Vector2.Angle (Vector2.up, tempTouch.position - wheelCenter); // calculate current angle between wheel center and touch position
							touchId = tempTouch.fingerId; // memorize touch identification
				}
			}
			}


			// When released, the wheel returns towards zero at wheelFreeSpeed degrees per second,
			// snapping to zero rather than overshooting.
			if (!Mathf.Approximately(0, wheelAngle)) { // if the wheel is not back at its rest angle
				float decceleration = wheelFreeSpeed * Time.deltaTime; // calculate decceleration depending on time

				if (Mathf.Abs(decceleration) > Mathf.Abs(wheelAngle)) // if decceleration is higher than current angle
					wheelAngle = 0; // set it to zero
				else if (wheelAngle > 0) // else if it's positive
					wheelAngle -= decceleration; // deccelerate it counter clockwise
				else // else
					wheelAngle += decceleration; // deccelerate it clockwise
			}
		}
    }

    void OnGUI()
    {
		Matrix4x4 svMat = GUI.matrix; // save current matrix
		// The rotation is applied to the whole GUI matrix, so it must be restored after drawing.
		GUIUtility.RotateAroundPivot (wheelAngle, wheelPosition.center + deltaPivot); // rotate around pivot depending on wheel angle
		GUI.DrawTexture (wheelPosition, wheelTexture); // draw the wheel
		GUI.matrix = svMat; // restore matrix
    }
}
