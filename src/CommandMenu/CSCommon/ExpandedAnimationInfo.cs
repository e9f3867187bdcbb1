/*
 * Holds the settings of one combined move, color and resize animation for a single object, along
 * with a callback for each part. The main constructor copies the supplied targets, speeds and
 * callbacks. It reads the object's current position and local scale into both a working start
 * value and an initial value, and keeps the starting target indices in separate original fields.
 * It then stores itself on the GameObjectInfo it was given, which is how that object reaches these
 * settings.
 */
using UnityEngine;
using System;

public class ExpandedAnimationInfo {

	public Action<GameObject> mObjectName { get; set; }
	public bool mLocalParam { get; set; }
	public MoveFlag mMoveFlag { get; set; }
	public int mNextEndPosID { get; set; }
	public Vector3[] mMovePos { get; set; }
	public MoveDirectionFlag[] mDirection { get; set; }
	public float mSpeed { get; set; }
	public Vector3 mStartPos { get; set; }
	public Vector3 mInitStartPos { get; set; }
	public int mNextEndPosOriginalID { get; set; }
	public Action<GameObject> mMoveCallback { get; set; }
	public Color mColorParam { get; set; }
	public Color mInitColor { get; set; }
	public Action<GameObject> mColorCallback { get; set; }
	public ResizeFlag mResizeFlag { get; set; }
	public int mNextEndScaleID { get; set; }
	public Vector3[] mScale { get; set; }
	public float mScaleSpeed { get; set; }
	public Action<GameObject> mScaleCallback { get; set; }
	public Vector3 mStartScale { get; set; }
	public Vector3 mInitStartScale { get; set; }
	public int mNextEndScaleOriginalID { get; set; }
	public int mAnimationIndexCount { get; set; }
	public int mAnimationIndexTotalCount { get; set; }
	public Action<GameObject> mAnimationCallback { get; set; }

	public const int ANIMATION_LOOP	= -1;

	public int mInfoID { get; set; }

	public ExpandedAnimationInfo(GameObjectInfo gameObjectInfo, bool localParam, MoveFlag moveFlag, int nextEndPosID, Vector3[] movePos, MoveDirectionFlag[] direction, float speed, Action<GameObject> moveCallback,
									Color colorParam, Color initColor, Action<GameObject> colorCallback,
									ResizeFlag resizeFlag, int nextEndScaleID, Vector3[] scale, float scaleSpeed, Action<GameObject> scaleCallback,
									int animationIndexCount, Action<GameObject> animationCallback)
	{
		mLocalParam				= localParam;
		mNextEndPosID			= nextEndPosID;
		mMovePos				= movePos;
		mDirection				= direction;
		mSpeed					= speed;
		mMoveFlag				= moveFlag;
		mMoveCallback			= moveCallback;
		mInitColor				= initColor;
		mColorParam				= colorParam;
		mColorCallback			= colorCallback;
		mResizeFlag				= resizeFlag;
		mNextEndScaleID			= nextEndScaleID;
		mScale					= scale;
		mScaleSpeed				= scaleSpeed;
		mScaleCallback			= scaleCallback;
		mAnimationIndexCount	= animationIndexCount;
		mAnimationCallback		= animationCallback;

		mInfoID					= -1;

		// localParam decides whether start positions come from the position relative to the parent
		// or from the world position.
		if (mLocalParam) {
			// Both copies begin equal, so the initial value still holds the starting point if
			// mStartPos is reassigned later.
			mStartPos	= new Vector3(gameObjectInfo.mGameObject.transform.localPosition.x, gameObjectInfo.mGameObject.transform.localPosition.y, gameObjectInfo.mGameObject.transform.localPosition.z);
			mInitStartPos	= new Vector3(gameObjectInfo.mGameObject.transform.localPosition.x, gameObjectInfo.mGameObject.transform.localPosition.y, gameObjectInfo.mGameObject.transform.localPosition.z);
		}else {
			mStartPos	= new Vector3(gameObjectInfo.mGameObject.transform.position.x, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z);
			mInitStartPos	= new Vector3(gameObjectInfo.mGameObject.transform.position.x, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z);
		}

		// Scale is always read as localScale, whatever localParam says.
		mStartScale	= new Vector3(gameObjectInfo.mGameObject.transform.localScale.x, gameObjectInfo.mGameObject.transform.localScale.y, gameObjectInfo.mGameObject.transform.localScale.z);
		mInitStartScale	= new Vector3(gameObjectInfo.mGameObject.transform.localScale.x, gameObjectInfo.mGameObject.transform.localScale.y, gameObjectInfo.mGameObject.transform.localScale.z);

		// Replaces any animation settings already stored on this GameObjectInfo; gameObjectInfo
		// and its mGameObject must be non-null, or the reads above throw.
		gameObjectInfo.mExpandedAnimationInfo = this;

		// Copies of the starting target indices, kept apart from mNextEndPosID and
		// mNextEndScaleID.
		mNextEndPosOriginalID	= nextEndPosID;
		mNextEndScaleOriginalID	= nextEndScaleID;
	}

	/// <summary>
	/// Leaves every property at its default, so mInfoID is 0 rather than -1 and no GameObjectInfo
	/// is linked.
	/// </summary>
	public ExpandedAnimationInfo()
	{

	}
}
