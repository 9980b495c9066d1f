/*
 * Turns player input into vehicle physics and UI actions. HandleVehicleOnGroundControls reads the
 * on-screen thumbs (according to selectedInputInterface), then the keyboard, then the active
 * InControl device, with later sources overwriting the steering and throttle values. It then ramps
 * valueGas, pushes at the rear wheel colliders, caps speed, adds downforce that grows with speed
 * and sets the front steer angles. HandleVehicleInFlightControls switches between parachute
 * lift/drag and extra gravity, steers and tilts the vehicle while the chute is open, and adds up
 * local rotation in rotationVehicleInAirTotals. GUIGamePadKeyboardNavigation maps key, D-pad and
 * stick-threshold presses to EventSystem move and submit events, or to presses of named Back and
 * Restart buttons chosen by stateInterface.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using InControl;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Applies one step of ground driving. valueGas and valueGasPedal are fields, so throttle
    /// carries over between calls and is ramped or decayed here. The steering values are locals
    /// rebuilt on every call.
    /// </summary>
    void HandleVehicleOnGroundControls()
    {
        // valLeftX feeds the front-wheel steer angle and valLeftY feeds the yaw torque. Both start
        // at 0, so with no input the wheels straighten and no torque is added.
        float valLeftX = 0;
        float valLeftY = 0;

        // Outside FixedJoystickSlider mode the pedal is cleared on every call, so keys and the
        // D-pad must set it again while held. In FixedJoystickSlider mode the value from earlier
        // is kept and drives the forces below.
        if (selectedInputInterface != (int)InputInterface.FixedJoystickSlider)
            valueGasPedal = 0;

        // Becomes right trigger minus left trigger. It stays 0 without a device, and when nonzero
        // it overrides the ramped gas further down.
        float valueTriggers = 0;

        // based on the user's controls selection
        switch(selectedInputInterface)
        {
            // buttons!!!    
            case (int)InputInterface.AnchoredJoystickSlider:
                // Each thumb acts like one side's track. Positive drives that side forward and
                // negative drives it back. The else-if chain picks exactly one combination per
                // call.
                float rawLeft = -sliderLeftThumb.value;
                float rawRight = -sliderRightThumb.value;

                if (Mathf.Abs(rawLeft) >= fInputDeadzone || Mathf.Abs(rawRight) >= fInputDeadzone)
                {
                    // Steering comes from the difference between the thumbs. For example, rawLeft
                    // 0.8 and rawRight 0.2 give -0.6. valLeftY is left at 0 in this mode, so the
                    // yaw torque at the end comes only from keyboard or gamepad.
                    valLeftX = -rawLeft + rawRight;

                    if (rawLeft > 0 && rawRight > 0)
                    {
                        // Force is scaled by the thumb value, the step time and the wheels'
                        // forceWheels. Applying it at each rear wheel's position means unequal
                        // thumbs also yaw the body.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawLeft * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_LEFT].transform.position);
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawRight * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_RIGHT].transform.position);
                    }
                    else if (rawLeft < 0 && rawRight > 0)
                    {
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawRight * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_RIGHT].transform.position);
                        // Left thumb back with right forward: the right rear pushes forward and a
                        // fixed torque of 20 per unit of the left thumb turns the body about its
                        // up axis.
                        goVehicle.rigidbody.AddTorque(goVehicle.transform.up * Mathf.Abs(rawLeft) * 20.0f * Time.fixedDeltaTime);

                    }
                    else if (rawRight < 0 && rawLeft > 0)
                    {
                        // Mirror of the case above: the left rear pushes and the torque sign is
                        // flipped.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawLeft * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_LEFT].transform.position);
                        goVehicle.rigidbody.AddTorque(goVehicle.transform.up * Mathf.Abs(rawRight) * -20.0f * Time.fixedDeltaTime);
                    }
                    else if (rawRight < -0.1f && rawLeft < -0.1f)
                    {
                        // Both thumbs past -0.1 reverse. Magnitudes are used with a negated
                        // forward vector, so both rear wheels push backwards.
                        goVehicle.rigidbody.AddForceAtPosition(-goVehicle.transform.forward * Mathf.Abs(rawLeft) * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_LEFT].transform.position);
                        goVehicle.rigidbody.AddForceAtPosition(-goVehicle.transform.forward * Mathf.Abs(rawRight) * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_RIGHT].transform.position);
                    }
                    else if (rawRight < -0.1f)
                    {
                        // Reached when only the right thumb is below -0.1. rawRight is negative,
                        // so this pushes backwards at the front-right wheel rather than the rear.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawRight * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[FRONT_RIGHT].transform.position);
                    }
                    else if (rawLeft < -0.1f)
                    {
                        // Same single-thumb reverse for the left side, applied at the front-left
                        // wheel.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawLeft * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[FRONT_LEFT].transform.position);
                    }
                    else if (rawRight > 0.1f)
                    {
                        
                        // Single positive thumb, for example rawLeft 0 and rawRight 0.5. The
                        // earlier branches need both values nonzero, so only the right rear is
                        // pushed. A lone thumb at 0.1 or less adds no force here even if it passes
                        // the deadzone.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawRight * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                colliderWheels[REAR_RIGHT].transform.position);
                    }
                    else if (rawLeft > 0.1f)
                    {
                        // Single positive left thumb, pushed at the left rear only.
                        goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * rawLeft * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels,
                                                                    colliderWheels[REAR_LEFT].transform.position);
                    }

                }
            break;
            case (int)InputInterface.FixedJoystickSlider:
                // In this mode the left thumb only steers; forward drive comes from valueGasPedal,
                // which this mode does not clear.
                valLeftY = -sliderLeftThumb.value;

                if (Mathf.Abs(valLeftY) < fInputDeadzone)
                    valLeftY = 0;

                // The same value steers the wheels and drives the yaw torque, so the two stay in
                // agreement.
                valLeftX = valLeftY;

                // Uses the raw pedal value, not the ramped valueGas, so the push follows the pedal
                // immediately.
                goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * valueGasPedal * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels, colliderWheels[REAR_LEFT].transform.position);
                goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * valueGasPedal * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels, colliderWheels[REAR_RIGHT].transform.position);
                // Negated so that the torque direction matches the sign used for the steer angle.
                goVehicle.rigidbody.AddTorque(goVehicle.transform.up * -valLeftY * 20.0f * Time.fixedDeltaTime);
            
                break;
           
        }

        // keyboard input
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            // Keyboard steering overrides the thumbs. Right is checked after left, so holding both
            // ends at -1.
            valLeftX = valLeftY = 1;
        }

        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            valLeftX = valLeftY = -1;
        }

        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            // GetKey sets the pedal on every held frame. The GetKeyUp checks below zero it on the
            // release frame.
            valueGasPedal = 1;
        }

        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
        {
            valueGasPedal = 0;
        }

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            // Checked after the up keys, so holding both ends in reverse.
            valueGasPedal = -1;
        }

        if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
        {
            valueGasPedal = 0;
        }

        // gamepad
        if (InputManager.ActiveDevice != null)
        {

            // Only a nonzero stick replaces earlier steering. The deadzone test comes after this
            // check, so a stick value that is nonzero but under fInputDeadzone resets keyboard or
            // thumb steering to 0.
            if (InputManager.ActiveDevice.LeftStickX != 0)
            {
                valLeftY = -InputManager.ActiveDevice.LeftStickX;

                if (Mathf.Abs(valLeftY) < fInputDeadzone)
                    valLeftY = 0;

                valLeftX = valLeftY;
            }

            if (InputManager.ActiveDevice.RightStickY != 0)
            {
                // Writes valueGas directly, skipping the pedal ramp. The value is still decayed or
                // ramped and then clamped below.
                valueGas = InputManager.ActiveDevice.RightStickY;
            }

            if (InputManager.ActiveDevice.DPadLeft.IsPressed)
            {
                // The D-pad is read after the stick, so it wins over stick steering.
                valLeftX = valLeftY = 1;
            }

            if (InputManager.ActiveDevice.DPadRight.IsPressed)
            {
                valLeftX = valLeftY = -1;
            }

            if (InputManager.ActiveDevice.DPadUp.IsPressed)
            {
                valueGasPedal = 1;
            }

            if (InputManager.ActiveDevice.DPadDown.IsPressed)
            {
                // DPadDown is checked after DPadUp, so pressing both gives reverse.
                valueGasPedal = -1;
            }

            // For example, RightTrigger 1 and LeftTrigger 0.3 give 0.7, which becomes the gas
            // value outright further down.
            valueTriggers = InputManager.ActiveDevice.RightTrigger - InputManager.ActiveDevice.LeftTrigger;
        }

        // for gamepad and keyboard input
        if (valueGasPedal == 0)
        {
            // decelerate when no input
            if (valueGas < 0)
            {
                // With no pedal, the gas decays toward 0 at 5 per second and is snapped to 0
                // rather than crossing it. For example, -0.05 plus 0.1 (deltaTime 0.02) would be
                // 0.05, so it is set to 0.
                valueGas += Time.deltaTime * 5;
                if (valueGas > 0)
                    valueGas = 0;
            }
            else
            {
                // Positive gas decays the same way; a value of 0 also goes through this branch and
                // is held at 0.
                valueGas -= Time.deltaTime * 5;
                if (valueGas < 0)
                    valueGas = 0;
            }
        }
        else
        {
            // accelerate when pressing gas pedal
            valueGas = valueGas + valueGasPedal * Time.deltaTime * 2;
        }

        if (valueTriggers != 0)
        {
            // Trigger input replaces the ramped value. Copying it into valueGasPedal makes the
            // drive force below apply even when there is no steering.
            valueGas = valueTriggers;
            valueGasPedal = valueGas;
        }

        // clamping between -1 and 1
        valueGas = Mathf.Clamp(valueGas, -1, 1);

        // force to go forward if there's input related to steering
        if (valLeftX != 0 || valueGasPedal != 0)
        {
            // Drive force is applied only when there is steering or a pedal. Gas that is still
            // decaying with no input therefore adds no push.
            goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * valueGas * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels, colliderWheels[REAR_LEFT].transform.position);
            goVehicle.rigidbody.AddForceAtPosition(goVehicle.transform.forward * valueGas * Time.fixedDeltaTime * inventory.selectedWheels.forceWheels, colliderWheels[REAR_RIGHT].transform.position);
            // Yaw torque of 20 per unit of valLeftY, with the same sign convention as the
            // FixedJoystickSlider case.
            goVehicle.rigidbody.AddTorque(goVehicle.transform.up * -valLeftY * 20.0f * Time.fixedDeltaTime);
        }

        // generic constant force applied on Y
        if (defVehicle.constantForceOnGroundY != 0)
            goVehicle.rigidbody.AddForce(-Vector3.up * defVehicle.constantForceOnGroundY, ForceMode.Acceleration);

        // makes the speed threshold a fixed limit, no matter how much force we add to move forward
        goVehicle.rigidbody.velocity = Vector3.ClampMagnitude(goVehicle.rigidbody.velocity, inventory.selectedWheels.wheelsMaxVelocity);

        // keep the vehicle on the ground (simulate downforce)
        float percentVelocity = goVehicle.rigidbody.velocity.magnitude / inventory.selectedWheels.wheelsMaxVelocity;
        // velocity was just clamped to wheelsMaxVelocity, so the ratio is between 0 and 1 before
        // it goes through Mathfx.Hermite.
        percentVelocity = Mathfx.Hermite(0, 1, percentVelocity);

        // Extra downforce is 0.75 times constantForceOnGroundY scaled by the speed fraction: none
        // at rest, the full 0.75 share at the speed cap.
        goVehicle.rigidbody.AddForce(-Vector3.up * (defVehicle.constantForceOnGroundY * 0.75f) * percentVelocity, ForceMode.Acceleration);
        // y becomes cy - 0.75·cy·(1 - p). At p 0 this is 0.25·cy and at p 1 it is cy. For example,
        // cy -0.4 gives -0.1 at rest and -0.4 at the cap.
        goVehicle.rigidbody.centerOfMass = new Vector3(defVehicle.centerOfMass.x, 
                                                        defVehicle.centerOfMass.y - ((defVehicle.centerOfMass.y * 0.75f) - (percentVelocity * (defVehicle.centerOfMass.y * 0.75f))), 
                                                        defVehicle.centerOfMass.z);

        // Steering authority shrinks with speed and has a floor. For example, p 0.4 gives 0.6, and
        // p 0.95 is clamped to 0.1.
        float gripAngle = Mathf.Clamp(1.0f - percentVelocity, 0.1f, 1f);

        // apply steering
        WheelCollider wheelFrontLeft = colliderWheels[FRONT_LEFT];
        // For example, valLeftX 1, grip 0.6 and a maximum of 30 give -18 degrees. Both front
        // wheels get the same angle.
        var wheelSteeringUpdate = -valLeftX * gripAngle * inventory.selectedWheels.wheelsMaxSteeringAngle;
        colliderWheels[FRONT_RIGHT].steerAngle = wheelSteeringUpdate;
        wheelFrontLeft.steerAngle = wheelSteeringUpdate;
    }

    /// <summary>
    /// Applies one step of airborne handling: chute lift or extra gravity, chute steering and tilt,
    /// and rotation tracking.
    /// </summary>
    void HandleVehicleInFlightControls()
    {
        // Written by keyboard and gamepad input below; the tilt and forces are built separately in
        // rotationCorrectionsVehicle.
        float valLeftX = 0;
        // With the chute open, lift is added as upward acceleration and drag rises by
        // parachuteDrag.
        if (goParachute.activeSelf)
        {
            // lift stuff
            goVehicle.rigidbody.AddForce(Vector3.up * inventory.selectedChute.parachuteCurrentLift, ForceMode.Acceleration);
            goVehicle.rigidbody.drag = defVehicle.drag + inventory.selectedChute.parachuteDrag;
            // Lift is stored on the selected chute, so it persists and fades by parachuteLiftDelta
            // per second while positive. It is not restored here. The last step can take it
            // slightly below 0. For example, 0.3 minus 0.5 leaves -0.2, after which it stops
            // changing.
            if (inventory.selectedChute.parachuteCurrentLift > 0)
                inventory.selectedChute.parachuteCurrentLift -= inventory.selectedChute.parachuteLiftDelta * Time.deltaTime;
        }
        else
        {
            // falling stuff
            goVehicle.rigidbody.AddForce(-Vector3.up * defVehicle.constantForceInAirY, ForceMode.Acceleration);
            // With the chute closed, drag returns to the base value and constantForceInAirY pulls
            // down as extra acceleration.
            goVehicle.rigidbody.drag = defVehicle.drag;
        }

        // rotation corrections while in air
        if (goParachute.activeSelf)
        {
            // Target Euler angles for the vehicle while under the chute. They start at (0, 0, 1)
            // and input adds 0.3 per unit to x.
            Vector3 rotationCorrectionsVehicle;
            rotationCorrectionsVehicle.x = 0;
            rotationCorrectionsVehicle.y = 0;
            rotationCorrectionsVehicle.z = 1;

            // based on the user's controls selection
            switch (selectedInputInterface)
            {
                // buttons!!!
                case (int)InputInterface.AnchoredJoystickSlider:
                    float rawLeft = -sliderLeftThumb.value;
                    float rawRight = -sliderRightThumb.value;

                    // The left thumb has priority. The right thumb counts only when the left is
                    // within 0.05 of 0. Side force is along world x.
                    if (Mathf.Abs(rawLeft) > 0.05f)
                    {
                        rotationCorrectionsVehicle.x += rawLeft * 0.3f;
                        goVehicle.rigidbody.AddForce(new Vector3(rawLeft * inventory.selectedChute.parachuteSteeringForce, 
                                                                    0, 
                                                                    0));
                    }
                    else if (Mathf.Abs(rawRight) > 0.05f)
                    {
                        rotationCorrectionsVehicle.x += -rawRight * 0.3f;
                        goVehicle.rigidbody.AddForce(new Vector3(-rawRight * inventory.selectedChute.parachuteSteeringForce,
                                                                0,
                                                                0));
                    }
                    
                    break;
                case (int)InputInterface.FixedJoystickSlider:
                    // Unlike the other cases, this case uses the slider value without negation.
                    if (Mathf.Abs(sliderLeftThumb.value) > 0.05f)
                    {
                        rotationCorrectionsVehicle.x += sliderLeftThumb.value * 0.3f;
                        goVehicle.rigidbody.AddForce(new Vector3(sliderLeftThumb.value * inventory.selectedChute.parachuteSteeringForce,
                                                                    0,
                                                                    0));
                    }
                    break;
                case 2:
                    break;
            }

            // keyboard navigation
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                // Keyboard input adds on top of the thumb contributions, so tilt and side force
                // can stack within one call.
                valLeftX = -1;
                rotationCorrectionsVehicle.x += -0.3f;
                goVehicle.rigidbody.AddForce(new Vector3(-1 * inventory.selectedChute.parachuteSteeringForce, 
                                                            0, 
                                                            0));
            }

            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                valLeftX = 1;
                rotationCorrectionsVehicle.x += 0.3f;
                goVehicle.rigidbody.AddForce(new Vector3(1 * inventory.selectedChute.parachuteSteeringForce,
                                                            0,
                                                            0));
            }


            // gamepad navigation
            if (InputManager.ActiveDevice != null)
            {

                // The stick overrides the keyboard's valLeftX. Its tilt and force are added to any
                // earlier ones, and the D-pad below adds further.
                valLeftX = InputManager.ActiveDevice.LeftStickX;
                if (valLeftX != 0)
                {
                    rotationCorrectionsVehicle.x += 0.3f * valLeftX;
                    goVehicle.rigidbody.AddForce(new Vector3(valLeftX * inventory.selectedChute.parachuteSteeringForce,
                                                                0,
                                                                0));
                }

                if (InputManager.ActiveDevice.DPadLeft.IsPressed)
                {
                    rotationCorrectionsVehicle.x += -0.3f;
                    goVehicle.rigidbody.AddForce(new Vector3(-1 * inventory.selectedChute.parachuteSteeringForce,
                                                                0,
                                                                0));
                }

                if (InputManager.ActiveDevice.DPadRight.IsPressed)
                {
                    rotationCorrectionsVehicle.x += 0.3f;
                    goVehicle.rigidbody.AddForce(new Vector3(1 * inventory.selectedChute.parachuteSteeringForce,
                                                                0,
                                                                0));
                }
            }
            // Sideways velocity in the vehicle's own frame is added to the roll target, so
            // drifting banks the vehicle.
            Vector3 relativeVelocity = goVehicle.transform.InverseTransformDirection(goVehicle.rigidbody.velocity);
            rotationCorrectionsVehicle.z += relativeVelocity.x;
            // The rotation is set directly, moving part of the way toward the target each call at
            // a rate of deltaTime times parachuteCorrectionFactor.
            goVehicle.transform.rotation = Quaternion.Lerp(goVehicle.transform.rotation, Quaternion.Euler(rotationCorrectionsVehicle), Time.deltaTime * inventory.selectedChute.parachuteCorrectionFactor);
        }

        // registering the vehicle's rotation
        Vector3 angularVelocity = goVehicle.transform.InverseTransformDirection(goVehicle.rigidbody.angularVelocity);
        // Converts radians per second into radians turned this step. Totals are kept per local
        // axis and are not reset by this method.
        angularVelocity *= Time.fixedDeltaTime;
        rotationVehicleInAirTotals.x += angularVelocity.x;
        rotationVehicleInAirTotals.y += angularVelocity.y;
        rotationVehicleInAirTotals.z += angularVelocity.z;
    }


    /// <summary>
    /// Drives Unity UI from keys and the gamepad. Axis and D-pad checks use HasChanged, so each
    /// press or stick flick acts once rather than on every frame.
    /// </summary>
    void GUIGamePadKeyboardNavigation()
    {
        // A blank pointer event reused as the payload for every submit and click sent below.
        var swallow = new PointerEventData(EventSystem.current);

        // The stick triggers only on the frame it crosses -0.6. For example, LastValue -0.5 to
        // -0.7 fires, and a later -0.7 to -0.8 does not.
        if (Input.GetKeyDown(KeyCode.LeftArrow) ||
            ((InputManager.ActiveDevice.DPadLeft.HasChanged && InputManager.ActiveDevice.DPadLeft.IsPressed) ||
             (InputManager.ActiveDevice.LeftStickX.HasChanged && InputManager.ActiveDevice.LeftStickX < -0.6f && InputManager.ActiveDevice.LeftStickX.LastValue > -0.6f)))
        {
            var axisedEventLeft = new AxisEventData(EventSystem.current);
            axisedEventLeft.moveDir = MoveDirection.Left;
            // Sends a move to the selected object, which lets the UI's own navigation pick the
            // next selectable.
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisedEventLeft, ExecuteEvents.moveHandler);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) ||
            ((InputManager.ActiveDevice.DPadRight.HasChanged && InputManager.ActiveDevice.DPadRight.IsPressed) ||
             (InputManager.ActiveDevice.LeftStickX.HasChanged && InputManager.ActiveDevice.LeftStickX > 0.6f && InputManager.ActiveDevice.LeftStickX.LastValue < 0.6f)))
        {
            var axisedEventRight = new AxisEventData(EventSystem.current);            
            axisedEventRight.moveDir = MoveDirection.Right;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisedEventRight, ExecuteEvents.moveHandler);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || 
            (InputManager.ActiveDevice.DPadUp.HasChanged && InputManager.ActiveDevice.DPadUp.IsPressed) ||
            (InputManager.ActiveDevice.LeftStickY.HasChanged && InputManager.ActiveDevice.LeftStickY > 0.6f && InputManager.ActiveDevice.LeftStickY.LastValue < 0.6f))
        {
            var axisedEventUp = new AxisEventData(EventSystem.current);
            axisedEventUp.moveDir = MoveDirection.Up;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisedEventUp, ExecuteEvents.moveHandler);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || 
            (InputManager.ActiveDevice.DPadDown.HasChanged && InputManager.ActiveDevice.DPadDown.IsPressed) ||
            (InputManager.ActiveDevice.LeftStickY.HasChanged && InputManager.ActiveDevice.LeftStickY < -0.6f && InputManager.ActiveDevice.LeftStickY.LastValue > -0.6f))
        {
            var axisedEventDown = new AxisEventData(EventSystem.current);
            axisedEventDown.moveDir = MoveDirection.Down;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisedEventDown, ExecuteEvents.moveHandler);
        }

        // Return or Action1 submits whatever is currently selected.
        if (Input.GetKeyDown(KeyCode.Return) || InputManager.ActiveDevice.Action1.WasPressed)
        {
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, swallow, ExecuteEvents.submitHandler);
        }

        if (Input.GetKeyDown(KeyCode.Escape) || InputManager.ActiveDevice.Action2.WasPressed)
        {
            // Back goes to the current screen's Back button, found by scene path on every press.
            // States not listed, such as Playing, do nothing here.
            switch (stateInterface)
            {
                case InterfaceState.LevelSelect:
                    ExecuteEvents.Execute(GameObject.Find("GUI/LevelSelect/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
                case InterfaceState.Crashed:
                    ExecuteEvents.Execute(GameObject.Find("GUI/Crashed/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
                case InterfaceState.FinishLine:
                    ExecuteEvents.Execute(GameObject.Find("GUI/Finished/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
                case InterfaceState.Stats:
                    ExecuteEvents.Execute(GameObject.Find("GUI/Statistics/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
                case InterfaceState.Equipment:
                    ExecuteEvents.Execute(GameObject.Find("GUI/Equipment/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
                case InterfaceState.Store:
                    ExecuteEvents.Execute(GameObject.Find("GUI/Coins/Canvas/ButtonBack"), swallow, ExecuteEvents.submitHandler);
                    break;
            }
        }

        // The right bumper submits Restart on the Crashed, FinishLine and Playing screens.
        if (InputManager.ActiveDevice.RightBumper.HasChanged && InputManager.ActiveDevice.RightBumper.IsPressed)
        {
            if (stateInterface == InterfaceState.Crashed)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Crashed/Canvas/ButtonRestart"), swallow, ExecuteEvents.submitHandler);
            }

            if (stateInterface == InterfaceState.FinishLine)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Finished/Canvas/ButtonRestart"), swallow, ExecuteEvents.submitHandler);
            }

            if (stateInterface == InterfaceState.Playing)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Playing/Canvas/ButtonRestart"), swallow, ExecuteEvents.submitHandler);
            }
        }

        // The left bumper sends a pointer click rather than a submit to the Back buttons, and it
        // also covers Playing.
        if (InputManager.ActiveDevice.LeftBumper.HasChanged && InputManager.ActiveDevice.LeftBumper.IsPressed)
        {
            if (stateInterface == InterfaceState.Crashed)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Crashed/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.FinishLine)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Finished/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.Playing)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Playing/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.LevelSelect)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/LevelSelect/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.Store)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Coins/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.Equipment)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Equipment/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }

            if (stateInterface == InterfaceState.Stats)
            {
                ExecuteEvents.Execute(GameObject.Find("GUI/Statistics/Canvas/ButtonBack"), swallow, ExecuteEvents.pointerClickHandler);
            }
        }
    }
}
