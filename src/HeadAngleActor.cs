/*
 * Turns a character's head to aim, from a joystick's vertical axis or from the mouse position,
 * clamps the angle to the shared head limits and returns it. With the mouse, a character standing
 * still is also turned to face the cursor's side through the flip callback.
 */
using System;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class HeadAngleActor : Actor<CharacterManager>
    {
        [Header("# Head Obj #")]
        public Transform HeadObj;

        public float JoystickHeadAngle(float joystickVertical)
        {
            // A full-up axis value of 1 asks for 25 degrees before the clamp.
            float angle = joystickVertical * 25;
            angle = Mathf.Clamp(angle, WeaponAndHeadAngles.MinHeadAngle, WeaponAndHeadAngles.MaxHeadAngle);
            Quaternion quaternion = Quaternion.Euler(0f, 0f, angle);
            HeadObj.localRotation = quaternion;
            return angle;
        }
        public float WasdHeadAngle(bool isMoving, bool facingRight, Action flip)
        {
            Vector2 mousePoint = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // The atan of the vertical gap alone is in radians, so the scaled angle tops out near
            // ±39 before the clamp; a cursor 1 unit above gives about 0.785, so about 19.6
            // degrees.
            float direction = Mathf.Atan(mousePoint.y - HeadObj.position.y);
            float angle = direction * 25;
            angle = Mathf.Clamp(angle, WeaponAndHeadAngles.MinHeadAngle, WeaponAndHeadAngles.MaxHeadAngle);
            Quaternion quaternion = Quaternion.Euler(0f, 0f, angle);
            HeadObj.localRotation = quaternion;

            if (!isMoving)
            {
                float wasdAngle = Mathf.Atan2(mousePoint.y - HeadObj.position.y, mousePoint.x - HeadObj.position.x);
                float wasdDeg = Mathf.Rad2Deg * wasdAngle;
                // A cursor more than 90 degrees from the right lies on the left, and flip runs
                // only when that disagrees with facingRight; at exactly 90 nothing changes. The
                // updated facingRight is local and is not returned.
                if (Mathf.Abs(wasdDeg) > 90 && facingRight)
                {
                    facingRight = false;
                    flip();
                }
                else if (Mathf.Abs(wasdDeg) < 90 && !facingRight)
                {
                    facingRight = true;
                    flip();
                }
            }
            return angle;
        }
    }
}
