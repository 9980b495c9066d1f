/// <summary>
/// Names pad buttons and analog axes, and ControllerPacket holds one frame's reading of a pad, with
/// 13 bools and 6 floats to match the two enums' 13 and 6 members.
/// </summary>
public enum ControllerButtons { BUTX, BUTY, BUTA, BUTB, LEFT, RIGHT, UP, DOWN, LEFTTOP, RIGHTTOP, LAS_BUTTON, RAS_BUTTON, PAUSE };

public enum ControllerAnalogs { LEFTX, LEFTY, RIGHTX, RIGHTY, LEFTTRIGGER, RIGHTTRIGGER };

// One pad's buttons and analogs as read in one frame
public class ControllerPacket
{
    public bool butX, butY, butA, butB;
    public bool left, right, up, down;
    public bool leftTop, rightTop, leftAsDown, rightAsDown, pause;
    public float leftStickX, leftStickY, rightStickX, rightStickY;
    public float leftTrigger, rightTrigger;

    /// <summary>
    /// Overwrites every field of another packet with this one's values, leaving the target the same
    /// object.
    /// </summary>
    public void CopyTo(ControllerPacket other)
    {
        other.butX = butX; other.butY = butY; other.butA = butA; other.butB = butB;
        other.left = left; other.right = right; other.up = up; other.down = down;
        other.leftTop = leftTop; other.rightTop = rightTop;
        other.leftAsDown = leftAsDown; other.rightAsDown = rightAsDown; other.pause = pause;
        other.leftStickX = leftStickX; other.leftStickY = leftStickY;
        other.rightStickX = rightStickX; other.rightStickY = rightStickY;
        other.leftTrigger = leftTrigger; other.rightTrigger = rightTrigger;
    }
}
