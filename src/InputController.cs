/*
 * Checks input once per update and turns it into two events. DoubleTap fires, with the world
 * position of the pointer, when two presses come within 0.2 seconds. EscapeTouch fires when the
 * Escape key goes down.
 */
using System;
using UnityEngine;

public class InputController : RootChild {

    private float doubleTapTime;

    public event EventHandler EscapeTouch;
    public event EventHandler DoubleTap;

    public override void Update() {

        DoubleTapExecute();
        EscapeTouchExecute();

    }

    private void DoubleTapExecute() {

        if (Input.GetMouseButtonDown(0)) {

            // Example: presses at 1.00 and 1.15 seconds fire the event, but presses at 1.00 and
            // 1.25 do not. The time is stored on every press, so a third quick press fires the
            // event again.
            if (Time.time < (doubleTapTime + 0.2f)) {

                if (DoubleTap != null) {

                    // The screen position is converted with the main camera, so the z of the
                    // result comes from that conversion.
                    DoubleTap(this, new DoubleTapEvent { position = Camera.main.ScreenToWorldPoint(Input.mousePosition) });

                }

            }

            doubleTapTime = Time.time;

        }

    }

    private void EscapeTouchExecute() {

        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (EscapeTouch != null) {

                EscapeTouch(this, EventArgs.Empty);

            }

        }

    }

}

public class DoubleTapEvent : EventArgs {

    public Vector3 position;

}
