using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour {

	private RectTransform _innerMapRect;

	/// <summary>
	/// Returns the map RectTransform component attached to the same game object as this script.
	/// </summary>
	public RectTransform InnerMapRect
	{
		get
		{
			// Lazily cached; Unity's overloaded bool check also re-fetches after the component is
			// destroyed.
			if( !_innerMapRect )
			{
				_innerMapRect = GetComponent<RectTransform>();
			}
			return _innerMapRect;
		}
	}

	/// <summary>
	/// Radius of the map (after scaling has been applied).
	/// </summary>
	/// <remarks>
	/// The map is expected to be square - this method will also work with circle, etc. but may be inaccurate.
	/// </remarks>
	public float getMapRadius()
	{
		// GetLocalCorners needs an array of exactly four entries.
		Vector3[] corners = new Vector3[4];
		InnerMapRect.GetLocalCorners(corners);
		//this assumes a square map, where width = height.
		float map_radius;
		// Takes the smaller half-extent, so a non-square map gives the radius of its largest
		// inscribed circle. Example: a 200x100 rect gives 50.
		if ( Mathf.Abs( corners[0].x ) < Mathf.Abs( corners[0].y ) )
		{
			map_radius = Mathf.Abs( corners[0].x );
		} 
		else 
		{
			map_radius = Mathf.Abs( corners[0].y );
		}
		return map_radius;
	}

}
