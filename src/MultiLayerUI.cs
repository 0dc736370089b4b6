/*
 * Public toggles that pass settings to EasyTouch: auto-select, auto-update of the picked object,
 * and whether layers 8, 9 and 10 are in the 3D pickable mask. Each layer method reads the current
 * mask, changes its single bit and writes the mask back, so other bits are kept.
 */
using UnityEngine;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect( value);
	}

	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject( value);
	}

	public void Layer1( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			layerMask = layerMask | (1 << 8); // active
		}
		else{
			// Inverting, setting the bit and inverting again clears bit 8, the same as mask & ~(1
			// << 8); for example, mask 0x300 becomes 0x200.
			layerMask = ~layerMask; // unactive
			layerMask = ~(layerMask | (1 << 8));
		}
		EasyTouch.Set3DPickableLayer(layerMask);
	}

	/// <summary>
	/// Same read, change and write steps as Layer1, for bit 9.
	/// </summary>
	public void Layer2( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			layerMask = layerMask | (1 << 9); // active
		}
		else{
			layerMask = ~layerMask; // unactive
			layerMask = ~(layerMask | (1 << 9));
		}
		EasyTouch.Set3DPickableLayer(layerMask);
	}

	public void Layer3( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			layerMask = layerMask | (1 << 10); // active
		}
		else{
			layerMask = ~layerMask; // unactive
			layerMask = ~(layerMask | (1 << 10));
		}
		EasyTouch.Set3DPickableLayer(layerMask);
	}

}
