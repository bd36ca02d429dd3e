/*
 * Plain data record holding one joint's index, name, and min/max limits for X, Y, Z and W.
 */
using UnityEngine;
using System.Xml.Serialization;

public class xmlLimitJoint
{
	public int index;
	public string name;

	public float minX;
	public float maxX;

	public float minY;
	public float maxY;

	public float minZ;
	public float maxZ;

	public float minW;
	public float maxW;
}
