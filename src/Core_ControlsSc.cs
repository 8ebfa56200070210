/*
 * Reads player input each frame in one of three modes chosen by ActiveInput (keyboard keys, tablet
 * tilt plus swipes, or a gamepad through Moga_Input) and turns it into a target lateral offset,
 * TrgZPos, and one-frame action flags that other scripts read. Each mode clears its flags before
 * testing input, so a flag stays true only for the frame its action is detected. In gamepad mode,
 * Start must run before Update so the keys and axes that Update queries are registered with
 * Moga_Input.
 */
using System;
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219

/// <summary>
/// This script handles user input across all platforms.
/// Setting up input to keys/gamepad/Moga GamePad is also done here.
/// </summary>
[Serializable]
public class Core_ControlsSc : MonoBehaviour
{
    public ControlInput ActiveInput;
    public float ZWidth = 0.08f;
    public float ZSpeed = 0.0075f;
    public float ZTabletSensitivity = 0.1f;
    public float TurnDistance = 0;
    public float SlidingTime = 0;

    Moga_Input Input;
    /// <summary>
    /// Latch for the vertical stick: it must be true for a flick to count, and it starts false, so
    /// the stick has to rest in the dead zone once before the first jump or slide.
    /// </summary>
    bool JoystickSwitch;
    [NonSerialized]
    public float TrgZPos = 0;
    [NonSerialized]
    public bool JumpInput = false;
    [NonSerialized]
    public bool PowerTurn = false;
    [NonSerialized]
    public bool TurnLInput = false;
    [NonSerialized]
    public bool TurnRInput = false;
    [NonSerialized]
    public bool SlideInput = false;
    public AnimationCurve ZSmooth = null;
    Vector2 TouchStartPos = new Vector2();
    Touch ActiveTouch;
    /// <summary>
    /// Set once a swipe has produced an action, so each touch yields at most one action until a new
    /// touch begins.
    /// </summary>
    bool TouchConsumed = false;
    float DubleTapTimer = 0;
    int DubleTapCount = 0;

    public void  Start ()
    {
        if (ActiveInput == ControlInput.Gamepad)
        {
            //Setup Moga GamePad. This registers the joystick keys and look axes used for input
            gameObject.AddComponent(typeof(Moga_Input));
            Input = ((Moga_Input) gameObject.GetComponent(typeof(Moga_Input)));
            Moga_Input.RegisterInputKey(KeyCode.JoystickButton1, 102);
            Moga_Input.RegisterInputKey(KeyCode.JoystickButton3, 103);
            Moga_Input.RegisterInputKey(KeyCode.JoystickButton2, 104);
            Moga_Input.RegisterInputKey(KeyCode.JoystickButton4, 105);

            Moga_Input.RegisterInputAxis("LookHorizontal", 11);
            Moga_Input.RegisterInputAxis("LookVertical", 14);
        }
    }


    public void  Update ()
    {
        // Takes input from user and sets the input flags read by the character control script.
        if (ActiveInput == ControlInput.Keyboard)
        {
            JumpInput = false;
            TurnLInput = false;
            TurnRInput = false;
            SlideInput = false;
            PowerTurn = false;
            // The raw axis runs from -1 to 1 and is negated, so holding right (+1) gives TrgZPos =
            // -ZWidth, which is -0.08 by default.
            TrgZPos = ZWidth * -Moga_Input.GetAxisRaw("Horizontal");
            JumpInput = Moga_Input.GetKeyDown(KeyCode.W);
            TurnRInput = Moga_Input.GetKeyDown(KeyCode.E);
            SlideInput = Moga_Input.GetKeyDown(KeyCode.S);
            if (Moga_Input.GetKeyDown(KeyCode.Q))
                TurnLInput = true;
            // Number keys 1 to 3 call the boost methods on GameInfo.PlayerSc with 5, and C calls
            // ActivateBoost.
            if (Moga_Input.GetKeyDown(KeyCode.Alpha1))
                GameInfo.PlayerSc.Boost_AddShield(5);
            if (Moga_Input.GetKeyDown(KeyCode.Alpha2))
                GameInfo.PlayerSc.Boost_AddInviRun(5);
            if (Moga_Input.GetKeyDown(KeyCode.Alpha3))
                GameInfo.PlayerSc.Boost_AddMagnet(5);
            if (Moga_Input.GetKeyDown(KeyCode.C))
                GameInfo.PlayerSc.ActivateBoost();
        }

        if (ActiveInput == ControlInput.Tablet)
        {
            Vector3 Accel = Moga_Input.acceleration;
            // Tilt is scaled and clamped to ±ZWidth: with the default values, Accel.x = 0.5 gives
            // -0.05, and any tilt above 0.8 is held at ±0.08.
            TrgZPos = Mathf.Clamp(-Accel.x * ZTabletSensitivity, -ZWidth, ZWidth);
            JumpInput = false;
            TurnLInput = false;
            TurnRInput = false;
            SlideInput = false;
            PowerTurn = false;
            if (Moga_Input.touchCount > 0)
            {
                // Only the first touch is read.
                ActiveTouch = Moga_Input.GetTouch(0);
                if (ActiveTouch.phase == TouchPhase.Began)
                {
                    TouchStartPos = ActiveTouch.position;
                    TouchConsumed = false;
                }
                // The offset is start minus current, so a positive x means the finger moved left
                // and a negative y means it moved up.
                Vector2 OffPos = TouchStartPos - ActiveTouch.position;
                // Converts the pixel offset to hundredths of an inch: 160 px on a 320 dpi screen
                // gives 50.
                Vector2 Scale = new Vector2(100 * (OffPos.x / Screen.dpi), 100 * (OffPos.y / Screen.dpi));
                if (ActiveTouch.phase == TouchPhase.Moved && !TouchConsumed)
                {
                    // A swipe counts once it passes a quarter inch sideways or 0.16 inch
                    // vertically and is also more than about 11 px long (sqrMagnitude > 120).
                    if ((Mathf.Abs(Scale.x) > 25 || Mathf.Abs(Scale.y) > 16) && (TouchStartPos - ActiveTouch.position).sqrMagnitude > 120)
                    {
                        TouchConsumed = true;
                        // The two direction tests overlap, so a diagonal swipe can fire both a
                        // turn and a jump or slide: x = 30 and y = 28 passes 42 > 28 here and 30 <
                        // 33.6 below.
                        if (Mathf.Abs(Scale.x) * 1.4f > Mathf.Abs(Scale.y))
                        {
                            // Every branch of this chain comes down to the sign of x: a leftward
                            // swipe (positive x) turns left and a rightward one turns right.
                            if (Scale.x > 35)
                                TurnLInput = true;
                            else
                                if (Scale.x < -35)
                                    TurnRInput = true;
                                else
                                    if (Scale.x < 0)
                                        TurnRInput = true;
                                    else
                                        TurnLInput = true;
                        }
                        if (Mathf.Abs(Scale.x) < Mathf.Abs(Scale.y) * 1.2f)
                        {
                            // An upward swipe (negative y) jumps and a downward swipe slides.
                            if (Scale.y < 0)
                                JumpInput = true;
                            else
                                SlideInput = true;
                        }
                    }
                }
                if (ActiveTouch.phase == TouchPhase.Ended)
                {
                    DubleTapCount++;
                    DubleTapTimer = Time.time + 0.2f;
                }
            }
        }
        
        if (ActiveInput == ControlInput.Gamepad)
        {
            JumpInput = false;
            TurnLInput = false;
            TurnRInput = false;
            SlideInput = false;
            TrgZPos = ZWidth * -Moga_Input.GetAxis("LookHorizontal");
            // A flick below -0.7 jumps once and drops the latch. Holding the stick there does
            // nothing more until it comes back within ±0.25 and the latch is re-armed.
            if (JoystickSwitch && !(Moga_Input.GetAxis("LookVertical") >= -0.7f))
            {
                JumpInput = true;
                JoystickSwitch = false;
            }
            if (JoystickSwitch && !(Moga_Input.GetAxis("LookVertical") <= 0.7f))
            {
                SlideInput = true;
                JoystickSwitch = false;
            }
            if (!JoystickSwitch && !(Math.Abs(Moga_Input.GetAxis("LookVertical")) >= 0.25f))
                JoystickSwitch = true;
            // Buttons 1 or 2 turn left, and buttons 3 or 4 turn right.
            if (Moga_Input.GetKeyDown(KeyCode.JoystickButton1) || Moga_Input.GetKeyDown(KeyCode.JoystickButton2))
                TurnLInput = true;
            if (Moga_Input.GetKeyDown(KeyCode.JoystickButton3) || Moga_Input.GetKeyDown(KeyCode.JoystickButton4))
                TurnRInput = true;
        }
    }
}
