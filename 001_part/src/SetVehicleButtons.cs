/*
 * Declares a Unity component that has no fields and no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class SetVehicleButtons : MonoBehaviour
{
}
