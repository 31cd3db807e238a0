/*
 * A build-menu button that, when pressed, registers itself with buildingInterface and with the
 * root's Building, so the payment prompt knows the room. Cost and social value are looked up by
 * roomCode.
 */
using UnityEngine;

/// <summary>
/// A room (or tile, "T0".."T3") of the build menu.
/// </summary>
public class BuildingButton : NGUIButton {

    public string roomCode;

    protected override void DoWork() {
        buildingInterface.Instance().SetCurrentRoom(this);
        transform.root.GetComponentInChildren<Building>().SetRoom(this);
    }

    public string GetRoomCode() {
        return roomCode;
    }

    public int GetCost() {
        return buildingInterface.Instance().GetRoomCost(roomCode);
    }

    public int GetSocial() {
        return buildingInterface.Instance().GetRoomValue(roomCode);
    }
}
