/*
 * Declares an empty edit-mode component that requires a mesh renderer and filter.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CustomTextMesh : MonoBehaviour
{
}
