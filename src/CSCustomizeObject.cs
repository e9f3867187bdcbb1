using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// CSCustomizeObject.
/// </summary>
public class CSCustomizeObject : CSObject
{

	/// <summary>
	/// Game object IDs every CSCustomizeObject is built from; all instances share this list.
	/// </summary>
	public static List<int> mCSCustomizeObjectIDList = new List<int>()
	{
		11302003,
		11302004,
		11302005,
		11302006,
		11302007,
	};

	/// <summary>
	/// Initializes a new instance of the <see cref="CSCustomizeObject"/> class.
	/// </summary>
	public CSCustomizeObject()
	: base( mCSCustomizeObjectIDList )
	{
		
	}

}
