/*
 * Scrolls a water material's wave offset over time, in edit mode too, and skips objects without a
 * renderer or material.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	public class WaterBasic : MonoBehaviour {
		void  Update  (){
			Renderer r = GetComponent<Renderer>();
			if (!r)
				return;	
			Material mat = r.sharedMaterial;
			if (!mat)
				return;
		
			Vector4 v =  mat.GetVector ("WaveSpeed");
			float waveScale = mat.GetFloat ("_WaveScale");
			
			var wt = Time.time/20.0f;
			Vector4 offsetClamped = v * (wt*waveScale);
			// Each component wraps into 0 to 1; at 40 seconds with scale 0.5 and speed 1 the
			// offset is 1, which wraps to 0.
			offsetClamped = new Vector4 (Mathf.Repeat (offsetClamped.x, 1.0f),  Mathf.Repeat (offsetClamped.y, 1.0f),  Mathf.Repeat (offsetClamped.z, 1.0f),  Mathf.Repeat (offsetClamped.w, 1.0f));
			mat.SetVector ("_WaveOffset", offsetClamped);
		}
	}
}
