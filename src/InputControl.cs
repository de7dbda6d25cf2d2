/*
 * Turns either keyboard keys or CnControls virtual buttons into one set of public flags, which
 * PlayerControl reads. The input field chooses the source. Each Update overwrites all six flags,
 * so the Down and Up flags are true only on the frame the press or release happens. Keyboard maps
 * W to jump, A to slowdown, S to drop and D to speed-up.
 */
using CnControls;
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public enum InputCn
    {
        Keyboard,
        Touch
    }

    public InputCn input;

    [HideInInspector] public bool jumpDown;
    [HideInInspector] public bool jumpHold;
    [HideInInspector] public bool jumpUp;
    [HideInInspector] public bool slowdown;
    [HideInInspector] public bool dropDown;
    [HideInInspector] public bool speedUp;

    // Update is called once per frame
    void Update()
    {
        switch (input) {
            case InputCn.Keyboard:
                Keyboard();
                break;

            case InputCn.Touch:
                Touch();
                break;
        }
        
    }

    void Keyboard()
    {
        jumpDown = Input.GetKeyDown(KeyCode.W);
        jumpHold = Input.GetKey(KeyCode.W);
        jumpUp = Input.GetKeyUp(KeyCode.W);
        slowdown = Input.GetKey(KeyCode.A);
        dropDown = Input.GetKeyDown(KeyCode.S);
        speedUp = Input.GetKeyDown(KeyCode.D);
    }

    void Touch()
    {
        // Button names must match the virtual buttons defined in the CnControls scene controls.
        jumpDown = CnInputManager.GetButtonDown("Jump");
        jumpHold = CnInputManager.GetButton("Jump");
        jumpUp = CnInputManager.GetButtonUp("Jump");
        slowdown = CnInputManager.GetButton("Slowdown");
        dropDown = CnInputManager.GetButtonDown("Dropdown");
        speedUp = CnInputManager.GetButtonDown("SpeedUp");
    }
}
