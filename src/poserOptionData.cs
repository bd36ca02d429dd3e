/*
 * Plain container of user options and purchase flags with no logic of its own; only bHasShadow
 * (true) and screen_rot (1.0) have initial values, so every other field starts at its type's
 * default.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class poserOptionData
{
	public bool 
	bHasShadow = true;
	public bool
	bPurchased;
	public string
		id_Purchased;
	public string
		date_Purchased;
	public int
	curMaterial;
	public int
	curUniqueSeed;
	public int
	resolutionType;
	public Vector3
	lightValue;
	public Vector3
	backlightValue;
	public float
	sliderPower;
	public float
	sliderAcce;
	public float
	FOV;

	public int
	cntRunApp;
	public float
	screen_rot = 1.0f;

	public bool
	bReverseDragMode;

	public int
	AAStep;
	public int
	DPI_Mode;

	public poserLanguage
	curLanguage;

	public bool 
	viewModeShadow;

	public int
	viewModeAAStep;

	public bool
		isPurchaseDLC1;
	public bool
		isPurchaseDLC2;
}
