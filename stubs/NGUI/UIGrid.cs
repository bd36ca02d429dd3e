// Stand-in for NGUI: lays its children out in a grid. Positions are not computed.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}
