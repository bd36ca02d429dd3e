using UnityEngine;

public class poserHeadAcceController : MonoBehaviour
{
	public Renderer			myRenderer;
	public int				mainMaterialArry;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetMaterial(int _index)
	{
		// Copies only the color; the slot at mainMaterialArry keeps its shader and textures.
		myRenderer.materials[mainMaterialArry].color = poserMainManager.instance.GetPropMaterial(_index).color;
	}
}
