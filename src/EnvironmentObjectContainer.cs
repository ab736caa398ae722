/*
 * Component with no members; its code adds no behaviour.
 */
using UnityEngine;

public class EnvironmentObjectContainer : MonoBehaviour
{
}
