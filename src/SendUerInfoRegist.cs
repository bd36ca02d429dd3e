/*
 * Plain data holder pairing a user key with a platform id.
 */
using UnityEngine;

public class SendUerInfoRegist
{
	public SendUerInfoRegist () {}
	
	public string userkey 	    { get; set; }
	public int    platformid    { get; set; }
}
