/*
 * Keeps a skinned mesh as a hidden highlight overlay that ShowHighlightMesh toggles, and bakes the
 * mesh's current pose into the MeshCollider so hits match the posed shape.
 */
using UnityEngine;

public class PoserHighlightController : MonoBehaviour
{

	public GameObject myParent;

	public SkinnedMeshRenderer myMesh;

	public int myPartsIndex;

	private Mesh bakedMesh;



	void Awake()
	{

		myMesh = gameObject.GetComponent<SkinnedMeshRenderer>();
	}


	// Use this for initialization
	void Start()
	{
		if (myMesh != null)
		{
			myMesh.enabled = false;
		}
	}

	public void RefreshColliderMesh()
	{
		MeshCollider tempMesh = gameObject.GetComponent<MeshCollider>();

		// A fresh mesh receives each bake, and the previous one is destroyed below.
		Mesh newMesh = new Mesh();

		myMesh.BakeMesh(newMesh);

		tempMesh.sharedMesh = null;

		// The previous bake is released; the prefab's own mesh is left alone.
		if (bakedMesh != null) Destroy (bakedMesh);
		tempMesh.sharedMesh = bakedMesh = newMesh;
	}

	public void ShowHighlightMesh(bool _bToggle)
	{
		if (myMesh != null)
		{
			myMesh.enabled = _bToggle;
		}

	}

	void Update()
	{

	}
}
