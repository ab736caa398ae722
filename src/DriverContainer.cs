using UnityEngine;

/// <summary>
/// Holder on the starting grid's driver container object. StartingGrid keeps a reference to it
/// and nothing reads it.
/// </summary>
public class DriverContainer : MonoBehaviour
{
}
