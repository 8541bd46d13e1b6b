/*
 * On start, swaps this renderer's shader for "Bumped Diffuse" on the older iPhone, iPod touch and
 * first iPad generations listed below.
 */
using UnityEngine;

public class ShaderControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPhone3GS ||
			iPhoneSettings.generation == iPhoneGeneration.iPhone4 ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen) {
			// Shader.Find looks the shader up by name at runtime.
			renderer.material.shader = Shader.Find ("Bumped Diffuse");
		}
	}

}
