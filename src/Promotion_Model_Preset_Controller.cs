/*
 * While the main manager's promotion debug flag is on, spins this object every frame and, each
 * time more than _duration_Once_pose seconds pass, applies a preset from _targetPresetCategory to
 * the sibling poserModelController.
 */
using UnityEngine;

public class Promotion_Model_Preset_Controller : MonoBehaviour
{
	public int	_targetPresetCategory		= 0;
	public int	_targetPresetIndex			= 0;
	public float _dt						= 0;
	public float	_duration_Once_pose		= 3.0f;
	public bool	_bLive						= false;
	public bool	_bAttachProp				= true;
	public Vector3 RotateDir				= new Vector3(0.0f, 1.0f, 0.0f);
	public float _rotateSpeed				= 100.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( poserMainManager.instance.isPromotionDebug )
		{
			_dt += Time.deltaTime;
			if ( _dt > _duration_Once_pose )
			{
				poserModelController _controller = GetComponent<poserModelController>();
				poserMainManager.instance.SetModelPreset_Debug( _controller, _targetPresetCategory, _targetPresetIndex, _bAttachProp );
				_dt = 0;
				// Advances so the following interval applies the next preset index in the same
				// category.
				_targetPresetIndex++;
			}
			transform.Rotate( RotateDir, Time.deltaTime * _rotateSpeed );
		}
	}
}
