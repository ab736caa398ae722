// Stand-in for the Decal component of the Simple Decal System, written from the game's calls.
using UnityEngine;

/// <summary>A decal projected on the meshes around it: its material and sprite.</summary>
public class Decal : MonoBehaviour
{
    public Material material;
    public Sprite sprite;
}
