/*
 * Turns the controller's d-pad flags into UI move events for the currently selected element, on
 * top of the standard input module.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OuyaInputModule : StandaloneInputModule
{
    private AxisEventData axisEventData;

    public Controller controller;

    private void Start()
    {
        this.axisEventData = new AxisEventData(base.eventSystem);
    }

    private void Update()
    {
        // Cleared each frame. Later checks override earlier ones, so with several held, down beats
        // up, up beats right and right beats left. A move event is sent on every frame a direction
        // is held.
        this.axisEventData.moveDir = MoveDirection.None;
        if (this.controller.dpad_left)
        {
            this.axisEventData.moveDir = MoveDirection.Left;
        }
        if (this.controller.dpad_right)
        {
            this.axisEventData.moveDir = MoveDirection.Right;
        }
        if (this.controller.dpad_up)
        {
            this.axisEventData.moveDir = MoveDirection.Up;
        }
        if (this.controller.dpad_down)
        {
            this.axisEventData.moveDir = MoveDirection.Down;
        }
        if (!this.axisEventData.moveDir.Equals(MoveDirection.None))
        {
            ExecuteEvents.Execute<IMoveHandler>(base.eventSystem.currentSelectedGameObject, this.axisEventData, ExecuteEvents.moveHandler);
        }
    }
}
