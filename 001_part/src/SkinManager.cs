// Behaviour (putting the chosen skin on the car) comes with the garage issue.
using System;
using UnityEngine;

[Serializable]
public class SkinManager : MonoBehaviour
{
}
