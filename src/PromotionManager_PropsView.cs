/*
 * Pages through myObjects while isStart is true: each time more than duration seconds accumulate,
 * it shows the next count_per_one objects and hides all others, skipping null slots.
 */
using UnityEngine;

public class PromotionManager_PropsView : MonoBehaviour
{
	public GameObject[] myObjects;
	public float	duration;
	public int		count_per_one;
	public float	_dt				= 0;
	bool			_init			= false;
	public bool		isStart			= false;
	private int curCursor = 0;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( isStart )
		{
			_dt += Time.deltaTime;
			if ( _dt > duration )
			{
				_dt = 0;
				// The first elapsed period shows page zero without advancing; with 3 per page,
				// indices 0-2 show first, then 3-5.
				if ( !_init )
				{
					_init = true;
				}
				else
				{
					curCursor += count_per_one;
				}
				for (int i = 0; i < myObjects.Length; i++)
				{
					if (i >= curCursor && i < curCursor + count_per_one)
					{
						if (myObjects[i] != null)
						{
							myObjects[i].SetActive(true);
						}
					}
					else
					{
						if (myObjects[i] != null)
						{
							myObjects[i].SetActive(false);
						}
					}
				}
			}
		}
	}
}
