// Stand-in for TheNext's physical bones (hair physics): the components and their colliders, held
// as values. The physics is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace TheNext
{
	public class PhysicalBoneManager : MonoBehaviour
	{
		public List<PhysicalBoneCollider> globalColliders = new List<PhysicalBoneCollider>();

		public void addGlobalCollider(PhysicalBoneCollider collider)
		{
			if (collider != null && !globalColliders.Contains(collider))
				globalColliders.Add(collider);
		}
	}

	public class PhysicalBone : MonoBehaviour
	{
		public List<PhysicalBoneCollider> localColliders = new List<PhysicalBoneCollider>();
	}

	public class PhysicalBoneCollider : MonoBehaviour
	{
	}
}
