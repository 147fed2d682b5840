using UnityEngine;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {

	private RectTransform _arrowRect;

	/// <summary>
	/// Returns the RectTransform component attached to the same GameObject as this script.
	/// </summary>
	public RectTransform ArrowRect
	{
		get
		{
			if ( !_arrowRect )
			{
				_arrowRect = GetComponent<RectTransform>();
				// Only logs; callers still get null and rotate would then throw.
				if (!_arrowRect) {
					Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
				}
			}
			return _arrowRect;
		}
	}

	/// <summary>
	/// Rotates the arrow.
	/// </summary>
	public void rotate( Quaternion quat )
	{
		// Sets world rotation, not local, so parent rotations do not add to it.
		ArrowRect.rotation = quat;
	}
}
