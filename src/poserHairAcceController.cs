/*
 * Gives a hair accessory its own copy of a shared prop material chosen by index, then applies its
 * own texture and normal map when they are assigned.
 */
using UnityEngine;

public class poserHairAcceController : MonoBehaviour
{
	public MeshRenderer				myRenderer;
	public Texture					myTexture;
	public Texture					myNormalMap;
	private Material				myMaterial;

	private int						curMaterialIndex = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	public void SetMaterial(int _index)
	{
		curMaterialIndex = _index;

		// The previous copy is destroyed first, so repeated calls do not pile up material
		// instances.
		if (myMaterial != null)
			Object.DestroyImmediate(myMaterial);

		myMaterial = new Material(poserMainManager.instance.GetPropMaterial(_index));
		if (myTexture != null)
			myMaterial.SetTexture("_MainTex", myTexture);
		if (myNormalMap != null)
			myMaterial.SetTexture("_BumpMap", myNormalMap);

		myRenderer.material = myMaterial;

	}
}
