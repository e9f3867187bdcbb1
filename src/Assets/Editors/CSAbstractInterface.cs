/*
 * Turns mouse events on a Unity object into tap, long-tap, flick and drag-and-drop gestures for
 * subclasses, and drives per-frame sprite-sheet, movement, color and scale animation described by
 * the shared mGameObjectInfo. Unity calls Start, which runs InitParam, and then Update each frame,
 * which runs UpdateAnimation and SubWaiting before decaying any flick momentum. OnMouseDown
 * records the press position and time. OnMouseDrag either moves the object's parent for drag and
 * drop or reports per-frame movement to SubFlickAction, and OnMouseUp chooses between flick
 * momentum, long tap and tap. Objects whose response type is GT.button get a grey press tint, a
 * sound and tap or long-tap callbacks, but never flicks. Animation progress lives partly in
 * private fields here and partly in mExpandedAnimationInfo, which InitParam rewinds.
 */
using UnityEngine;

/// <summary>
/// Abstract属性
/// </summary>
public abstract class CSAbstractInterface : MonoBehaviour {
	/// <summary>
	/// Describes the controlled object. Update, InitParam and UpdateAnimation do nothing while it
	/// is null, but the mouse handlers dereference it without a check.
	/// </summary>
	public GameObjectInfo mGameObjectInfo {
		get;
		set;
	}
	/// <summary>
	/// Screen-space pointer position from the previous press or drag frame. OnMouseDrag rolls it
	/// forward every frame, so each flick distance is a one-frame delta.
	/// </summary>
	protected Vector3 inputPosition = new Vector3(); //< 入力値
	protected Vector3 outputPosition = new Vector3(); //< 出力値
	/// <summary>
	/// Last drag delta, computed as the previous minus the current pointer position, so dragging
	/// right or up gives a negative x or y. Update shrinks it by a factor of 1.1 per frame while
	/// mAccFlag is set.
	/// </summary>
	public Vector3 mFlickDistance {
		get;
		set;
	} //< 入力値から現在の値までの距離値を作る
	/// <summary>
	/// Holds the press time from realtimeSinceStartup between OnMouseDown and OnMouseUp. Zero means
	/// no press is being timed.
	/// </summary>
	public float mLongTapTime {
		get;
		set;
	} //< 長いClickの時間を作る
	/// <summary>
	/// Button material color captured on press and restored on release through a property block.
	/// </summary>
	protected Color mDefaultButtonColor; 
	protected Color mTapButtonColor;
	/// <summary>
	/// Set when a drag or release moved farther than CSBaseParam.FLICK_RECOGNITION_VALUE on either
	/// axis. While it is set, Update keeps replaying the decaying flick.
	/// </summary>
	public bool mAccFlag {
		get;
		set;
	}
	/// <summary>
	/// Last sprite-sheet cell counted by NormalAnimation. InitParam sets it to -1 so the first cell
	/// shown is counted.
	/// </summary>
	private int mLastIndex;
	/// <summary>
	/// Level time that sprite-sheet frame indices are measured from.
	/// </summary>
	private float mStartTime;
	/// <summary>
	/// Distance to the current move target on the previous frame, where 0 means not yet measured
	/// for this segment. mLastScaleDistance plays the same role for scale.
	/// </summary>
	private float mLastDistance;
	private float mLastScaleDistance;
	/// <summary>
	/// Per-frame step of the vertical wobble used by MoveFlag.stopFluctuation. Its sign flips at
	/// the limit held in mFluctuationMax, and mFluctuationCount accumulates the steps.
	/// </summary>
	private float mFluctuation;
	private float mFluctuationMax;
	private float mFluctuationCount;
	/// <summary>
	/// Set by OnMouseOver while the pointer is over the object and cleared on press and on exit. A
	/// release therefore counts as a tap only if the pointer is still over the object.
	/// </summary>
	public bool mOnMouseOverFlag {
		get;
		set;
	} //< マウスが進入したら
	/// <summary>
	/// When set, dragging moves the object instead of reporting flicks, and Update stops replaying
	/// momentum. InitParam clears it.
	/// </summary>
	public bool mDDFlag {
		get;
		set;
	} //< ドラッグアンドドロップかどうか
	/// <summary>
	/// GameObject生成後の処理
	/// </summary>
	void Start() {
		InitParam();
	}
	/// <summary>
	/// 毎フレームごとに呼ばれている関数
	/// </summary>
	void Update() {
		// A global termination flag halts animation and input handling for every instance.
		if(CSBaseParam.mForcedTerminationFlag) {
			return;
		}
		if(mGameObjectInfo == null) {
			return;
		}
		// Animation and the subclass idle hook run before momentum handling on every frame, for
		// buttons as well.
		UpdateAnimation();
		SubWaiting();
		// ボタン以外のGameObjectの場合
		if(mGameObjectInfo.mResponseType != GT.button) {
			if(mAccFlag) {
				// Momentum decay divides the last delta by 1.1 each frame while z is kept. A delta
				// of 1.0 falls below the 0.1 cutoff after 25 frames, since 1.1 to the 25th power
				// is about 10.8.
				mFlickDistance = new Vector3(mFlickDistance.x / 1.1f, mFlickDistance.y / 1.1f, mFlickDistance.z);
				if(Mathf.Abs(mFlickDistance.y) < 0.1f && Mathf.Abs(mFlickDistance.x) < 0.1f) {
					mAccFlag = false;
				} else if(Mathf.Abs(mFlickDistance.x) < 0.1f && Mathf.Abs(mFlickDistance.y) < 0.1f) {
					mAccFlag = false;
				}
				// In drag-and-drop mode the decayed value is kept but not reported.
				if(mDDFlag) {
					return;
				}
				// SubFlickAction still runs on the frame where the flag clears, receiving the last
				// small delta.
				SubFlickAction();
			}
		}
	}

	/// <summary>
	/// 名前通りをマウスが押すとき
	/// </summary>
	void OnMouseDown() {
		if(CSBaseParam.mForcedTerminationFlag) {
			return;
		}
		// 座標値特定
		inputPosition = UnityEngine.Input.mousePosition;
		// Cleared here and set again by OnMouseOver on later frames while the pointer stays on the
		// object.
		mOnMouseOverFlag = false;
		// ボタンの場合
		if(mGameObjectInfo.mResponseType == GT.button) {
			// Buttons play their sound and switch to the grey press tint through a property block,
			// which leaves the shared material's color unchanged for restoring on release.
			CSSound.SEPlayGameObjectID(mGameObjectInfo.mGameObjectID);
			mDefaultButtonColor = mGameObjectInfo.mGameObject.GetComponent<Renderer>().sharedMaterial.color;
			MaterialPropertyBlock properties = new MaterialPropertyBlock();
			properties.Clear();
			properties.AddColor("_Color", mTapButtonColor);
			mGameObjectInfo.mGameObject.GetComponent<Renderer>().SetPropertyBlock(properties);
		}
		// マウスを押している時間
		mLongTapTime = Time.realtimeSinceStartup;
		// Clearing the flag stops momentum from an earlier flick as soon as the object is pressed
		// again.
		mAccFlag = false;
	}
	/// <summary>
	/// 名前通りをマウスから手を離しているとき
	/// </summary>
	void OnMouseUp() {
		if(CSBaseParam.mForcedTerminationFlag) {
			return;
		}
		if(mGameObjectInfo.mResponseType == GT.button) {
			MaterialPropertyBlock properties = new MaterialPropertyBlock();
			properties.Clear();
			properties.AddColor("_Color", mDefaultButtonColor);
			mGameObjectInfo.mGameObject.GetComponent<Renderer>().SetPropertyBlock(properties);
		} else {
			// For non-buttons, a last drag delta beyond the recognition value on either axis turns
			// the release into a flick. Momentum starts and the tap checks are skipped.
			if(Mathf.Abs(mFlickDistance.y) > CSBaseParam.FLICK_RECOGNITION_VALUE) {
				mAccFlag = true;
				mLongTapTime = 0;
				return;
			} else if(Mathf.Abs(mFlickDistance.x) > CSBaseParam.FLICK_RECOGNITION_VALUE) {
				mAccFlag = true;
				mLongTapTime = 0;
				return;
			}
		}
		// A release without a qualifying flick counts as a tap if the press lasted at most 0.2 s
		// and as a long tap otherwise.
		if(mOnMouseOverFlag) {
			// 長いClick
			if(Time.realtimeSinceStartup > mLongTapTime + 0.2f) {
				// Example: a press at 3.00 s and a release at 3.25 s gives 3.25 > 3.20, so this is
				// a long tap. If a drag already zeroed mLongTapTime, any release reaching here
				// after 0.2 s of runtime counts as long.
				SubLongTapAction();
			} else
			// Click
			{
				SubTapAction();
			}
		}
		// Resetting to zero marks that no press is being timed.
		mLongTapTime = 0;
	}
	/// <summary>
	/// マウスから抜けてしまうと
	/// </summary>
	void OnMouseExit() {
		// Leaving the object cancels the tap on release until the pointer returns.
		mOnMouseOverFlag = false;
	}
	/// <summary>
	/// マウスが進入すると
	/// </summary>
	void OnMouseEnter() {
	}
	/// <summary>
	/// マウスが上にいると
	/// </summary>
	void OnMouseOver() {
		// Unity calls this every frame while the pointer is over the collider, which re-arms the
		// flag after OnMouseDown clears it.
		mOnMouseOverFlag = true;
	}
	/// <summary>
	/// 押しながらドラッグしたら
	/// </summary>
	void OnMouseDrag() {
		if(CSBaseParam.mForcedTerminationFlag) {
			return;
		}
		if(mGameObjectInfo.mResponseType == GT.button) {
			return;
		}
		if(mDDFlag) {
			// For drag and drop, the screen point is converted with the main camera using mPosZ as
			// the depth, then offset by the x and y position of the drag-and-drop camera.
			Vector3 temp = UnityEngine.Input.mousePosition;
			temp.z = mGameObjectInfo.mPosZ;
			temp.x = UnityEngine.Camera.main.ScreenToWorldPoint(temp).x + CSGameObject.mDDCameraGameObject.GetComponent<Camera>().transform.position.x;
			temp.y = UnityEngine.Camera.main.ScreenToWorldPoint(temp).y + CSGameObject.mDDCameraGameObject.GetComponent<Camera>().transform.position.y;
			// The parent transform is moved, so the object keeps its local offset inside that
			// parent.
			mGameObjectInfo.mGameObject.transform.parent.gameObject.transform.position = new Vector3(temp.x, temp.y, temp.z);
			if(mGameObjectInfo.mResponseGameObject != null) {
				// The response object's parent follows, placed 0.0001 further along z so the two
				// keep distinct depths.
				mGameObjectInfo.mResponseGameObject.transform.parent.gameObject.transform.position = new Vector3(temp.x, temp.y, temp.z + 0.0001f);
			}
		} else {
			// In flick mode the one-frame delta is reported immediately, and then the input
			// position is rolled forward.
			outputPosition = UnityEngine.Input.mousePosition;
			mFlickDistance = inputPosition - outputPosition;
			SubFlickAction();
			inputPosition = outputPosition;
			// ドラッグを判定する距離
			if(Mathf.Abs(mFlickDistance.y) > CSBaseParam.FLICK_RECOGNITION_VALUE) {
				// Crossing the recognition value on either axis during the drag arms momentum and
				// zeroes the press time.
				mAccFlag = true;
				mLongTapTime = 0;
			}
			if(Mathf.Abs(mFlickDistance.x) > CSBaseParam.FLICK_RECOGNITION_VALUE) {
				mAccFlag = true;
				mLongTapTime = 0;
			}
		}
	}
	/// <summary>
	/// パラメタを初期化する
	/// </summary>
	public void InitParam() {
		// Returns before touching any field when no info is set. Called from Start before
		// assignment, it leaves the field defaults in place; calling it again after assignment
		// performs the full reset.
		if(mGameObjectInfo == null) {
			return;
		}
		//UpdateAnimation用パラメタ
		if(mGameObjectInfo.mExpandedAnimationInfo != null) {
			// Rewinds the expanded animation to its configured start. The frame total, the move
			// and scale target indices and the start vectors all return to their original values,
			// so rerunning restarts the sequence.
			mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexTotalCount = 0;
			mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID = mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosOriginalID;
			mGameObjectInfo.mExpandedAnimationInfo.mStartPos = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
			mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID = mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleOriginalID;
			mGameObjectInfo.mExpandedAnimationInfo.mStartScale = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.z);
			// A loop count of zero means a single still frame. The frame rate is forced to zero,
			// so NormalAnimation stops writing UVs.
			if(mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexCount == 0) {
				mGameObjectInfo.mFramesPerSecond = 0;
			}
		}
		// animation参数
		mLastIndex = -1;
		// Private progress state is reset even when there is no expanded animation info.
		mStartTime = Time.timeSinceLevelLoad;
		mLastDistance = 0;
		mLastScaleDistance = 0;
		// The press tint is mid grey at full opacity.
		mTapButtonColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		// The wobble starts at 0 and steps by 1 per frame toward the limit of 10.
		mFluctuationMax = 10.0f;
		mFluctuation = 1.0f;
		mFluctuationCount = 0.0f;
		mDDFlag = false;
	}
	/// <summary>
	/// アニメーションを更新して
	/// </summary>
	public void UpdateAnimation() {
		if(mGameObjectInfo == null) {
			return;
		}
		// Returns when neither the main object nor the response object exists.
		if(mGameObjectInfo.mGameObject == null && mGameObjectInfo.mResponseGameObject == null) {
			return;
		}
		// Only the component on the main object animates, and it also positions the response
		// object. A copy of this component on the response object stays idle.
		if(gameObject != mGameObjectInfo.mGameObject) {
			return;
		}
		// Without expanded info, only the sprite-sheet cycle runs.
		if(mGameObjectInfo.mExpandedAnimationInfo == null) {
			NormalAnimation();
			return;
		}
		// UpdateAnimationを全部行った回数
		int tempAnimationIndexTotalCount = mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexTotalCount;
		// アニメーションが何回行うかをチェック
		int tempAnimationIndexCount = mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexCount;
		// Animationを繰り返している場合か、まだ終わっていないとき
		if(tempAnimationIndexCount == -1 || tempAnimationIndexTotalCount <= tempAnimationIndexCount) {
			// Sprite frames advance while the loop count is -1, meaning endless, or while the
			// shown-frame total has not passed the count. With a count of 0, the start time is
			// reset every frame, so the elapsed time and the cell stay at zero.
			if(mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexCount == 0) {
				mStartTime = Time.timeSinceLevelLoad;
			}
			NormalAnimation();
			if(mGameObjectInfo.mGameObject == null) {
				return;
			}
		}
		// Move
		if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag != MoveFlag.invalid) {
			// Each frame the move steps by (end - start) * deltaTime * mSpeed from the current
			// position, so a segment takes about 1 / mSpeed seconds whatever its length; a speed
			// of 2 gives about 0.5 s.
			Vector3 startPos = mGameObjectInfo.mExpandedAnimationInfo.mStartPos;
			Vector3 endPos = mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID];
                        
			Vector3 newMovePos;
			if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
				// mLocalParam chooses local or world coordinates for every position read and
				// written in this block.
				newMovePos = mGameObjectInfo.mGameObject.transform.localPosition + (endPos - startPos) * Time.deltaTime * mGameObjectInfo.mExpandedAnimationInfo.mSpeed;
			} else {
				newMovePos = mGameObjectInfo.mGameObject.transform.position + (endPos - startPos) * Time.deltaTime * mGameObjectInfo.mExpandedAnimationInfo.mSpeed;
			}
                        
			// Wobble trace: the count climbs 1, 2 and so on up to 11, is clamped back to 10 with
			// the step flipped, falls to -11, and is clamped to -10 and flipped again. The y
			// offset therefore swings within about plus or minus 11 times deltaTime times mSpeed.
			if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag == MoveFlag.stopFluctuation) {
				if(mFluctuationCount > mFluctuationMax && mFluctuation > 0) {
					mFluctuationCount = mFluctuationMax;
					mFluctuation *= -1;
				} else if(mFluctuationCount < -mFluctuationMax && mFluctuation <= 0) {
					mFluctuationCount = -mFluctuationMax;
					mFluctuation *= -1;
				}
				mFluctuationCount += mFluctuation;
				if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
					mGameObjectInfo.mGameObject.transform.localPosition = new Vector3(newMovePos.x, newMovePos.y + mFluctuationCount * Time.deltaTime * mGameObjectInfo.mExpandedAnimationInfo.mSpeed, newMovePos.z);
				} else {
					mGameObjectInfo.mGameObject.transform.position = new Vector3(newMovePos.x, newMovePos.y + mFluctuationCount * Time.deltaTime * mGameObjectInfo.mExpandedAnimationInfo.mSpeed, newMovePos.z);
				}
			}
			// The response object copies x and y but keeps its own depth from mResponsePosZ, and
			// it does not receive the wobble offset.
			if(mGameObjectInfo.mResponseGameObject != null) {
				if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
					mGameObjectInfo.mResponseGameObject.transform.localPosition = new Vector3(newMovePos.x, newMovePos.y, mGameObjectInfo.mResponsePosZ);
				} else {
					mGameObjectInfo.mResponseGameObject.transform.position = new Vector3(newMovePos.x, newMovePos.y, mGameObjectInfo.mResponsePosZ);
				}
			}
			// ①該当座標を通り過ぎるとき
			// ②スピードの関係で座標の変化がないと
			if((Vector3.Distance(newMovePos, endPos) > mLastDistance && mLastDistance != 0) || Vector3.Distance(endPos, startPos) == 0) {
				mGameObjectInfo.mExpandedAnimationInfo.mStartPos = mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID];
				mLastDistance = 0;
				mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID++;
				// Past the last waypoint, the end behaviour depends on mMoveFlag.
				if(mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID >= mGameObjectInfo.mExpandedAnimationInfo.mMovePos.Length) {
					// With stop, both objects snap to the last waypoint, movement turns off and
					// the move callback fires. The target index is pinned to the last entry so
					// later reads stay in range.
					if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag == MoveFlag.stop) {
						mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag = MoveFlag.invalid;
						mGameObjectInfo.mExpandedAnimationInfo.mStartPos = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
						if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
							mGameObjectInfo.mGameObject.transform.localPosition = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].y, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].z);
							if(mGameObjectInfo.mResponseGameObject != null) {
								mGameObjectInfo.mResponseGameObject.transform.localPosition = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].y, mGameObjectInfo.mResponsePosZ);
							}
						} else {
							mGameObjectInfo.mGameObject.transform.position = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].y, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].z);
							if(mGameObjectInfo.mResponseGameObject != null) {
								mGameObjectInfo.mResponseGameObject.transform.position = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mMovePos[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID - 1].y, mGameObjectInfo.mResponsePosZ);
							}
						}
						if(mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback != null) {
							mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback(gameObject);
						}
						mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID = mGameObjectInfo.mExpandedAnimationInfo.mMovePos.Length - 1;
					} else if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag == MoveFlag.repeat) {
						// With repeat, both objects jump back to mInitStartPos and restart from
						// the first waypoint, and the callback fires on every lap. Here the
						// response object also takes the start z rather than mResponsePosZ.
						mGameObjectInfo.mExpandedAnimationInfo.mStartPos = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
						if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
							mGameObjectInfo.mGameObject.transform.localPosition = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
							if(mGameObjectInfo.mResponseGameObject != null) {
								mGameObjectInfo.mResponseGameObject.transform.localPosition = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
							}
						} else {
							mGameObjectInfo.mGameObject.transform.position = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
							if(mGameObjectInfo.mResponseGameObject != null) {
								mGameObjectInfo.mResponseGameObject.transform.position = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
							}
						}
						if(mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback != null) {
							mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback(gameObject);
						}
						mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID = 0;
					} else if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag == MoveFlag.delete) {
						// With delete, movement turns off, the callback fires, mRoomSubID is
						// cleared and the main object is deactivated.
						mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag = MoveFlag.invalid;
						mGameObjectInfo.mExpandedAnimationInfo.mStartPos = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartPos.z);
						if(mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback != null) {
							mGameObjectInfo.mExpandedAnimationInfo.mMoveCallback(gameObject);
						}
						mGameObjectInfo.mRoomSubID = 0;
						CSGameObject.SetActive(mGameObjectInfo.mGameObject, false);
						mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID = 0;
					} else {
						// Any other flag, such as stopFluctuation, wraps to the first waypoint
						// without snapping the position.
						mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID = 0;
					}
				}
				// On every segment change, the local x scale is multiplied by the integer value of
				// the direction entry for the new target, so -1 mirrors the object and 1 leaves it
				// as it is. This reads mDirection at mNextEndPosID, so it needs an entry for each
				// index reached.
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * (int)mGameObjectInfo.mExpandedAnimationInfo.mDirection[mGameObjectInfo.mExpandedAnimationInfo.mNextEndPosID], gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			} else {
				// While still approaching, the code stores the distance for the next overshoot
				// test and applies the step.
				mLastDistance = Vector3.Distance(newMovePos, endPos);
				if(mGameObjectInfo.mExpandedAnimationInfo.mMoveFlag == MoveFlag.stopFluctuation) {
					// 揺らぎ移動の座標は上で設定済み
				} else if(mGameObjectInfo.mExpandedAnimationInfo.mLocalParam) {
					mGameObjectInfo.mGameObject.transform.localPosition = new Vector3(newMovePos.x, newMovePos.y, newMovePos.z);
				} else {
					mGameObjectInfo.mGameObject.transform.position = new Vector3(newMovePos.x, newMovePos.y, newMovePos.z);
				}
			}
		}

		// Color
		if(mGameObjectInfo.mColor != null) {
			// Color animation runs while at least one channel lies within 0 to 1. Each frame it
			// adds mColorParam * deltaTime to the nullable color and applies the result through a
			// property block.
			if(mGameObjectInfo.mColor.Value.r <= 1.0f && mGameObjectInfo.mColor.Value.r >= 0.0f || mGameObjectInfo.mColor.Value.g <= 1.0f && mGameObjectInfo.mColor.Value.g >= 0.0f || mGameObjectInfo.mColor.Value.b <= 1.0f && mGameObjectInfo.mColor.Value.b >= 0.0f || mGameObjectInfo.mColor.Value.a <= 1.0f && mGameObjectInfo.mColor.Value.a >= 0.0f) {
				mGameObjectInfo.mColor = mGameObjectInfo.mColor + mGameObjectInfo.mExpandedAnimationInfo.mColorParam * Time.deltaTime;
				MaterialPropertyBlock properties = new MaterialPropertyBlock();
				properties.Clear();
				properties.AddColor("_Color", mGameObjectInfo.mColor.Value);
				gameObject.GetComponent<Renderer>().SetPropertyBlock(properties);
				// The color callback fires on each frame in which every channel has reached or
				// passed 0 or 1 while the block above still ran.
				if(mGameObjectInfo.mColor.Value.r >= 1.0f || mGameObjectInfo.mColor.Value.r <= 0.0f) {
					if(mGameObjectInfo.mColor.Value.g >= 1.0f || mGameObjectInfo.mColor.Value.g <= 0.0f) {
						if(mGameObjectInfo.mColor.Value.b >= 1.0f || mGameObjectInfo.mColor.Value.b <= 0.0f) {
							if(mGameObjectInfo.mColor.Value.a >= 1.0f || mGameObjectInfo.mColor.Value.a <= 0.0f) {
								if(mGameObjectInfo.mExpandedAnimationInfo.mColorCallback != null) {
									mGameObjectInfo.mExpandedAnimationInfo.mColorCallback(gameObject);
								}
							}
						}
					}
				}
			}
		}

		// Scale
		if(mGameObjectInfo.mExpandedAnimationInfo.mResizeFlag != ResizeFlag.invalid) {
			// Scale works like movement: the local scale steps by (end - start) * deltaTime *
			// mScaleSpeed, so each target takes about 1 / mScaleSpeed seconds.
			Vector3 startScale = mGameObjectInfo.mExpandedAnimationInfo.mStartScale;
			Vector3 endScale = mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID];
			Vector3 newScale = mGameObjectInfo.mGameObject.transform.localScale + (endScale - startScale) * Time.deltaTime * mGameObjectInfo.mExpandedAnimationInfo.mScaleSpeed;
			// The response object copies x and y of the new scale but keeps its own z.
			if(mGameObjectInfo.mResponseGameObject != null) {
				mGameObjectInfo.mResponseGameObject.transform.localScale = new Vector3(newScale.x, newScale.y, mGameObjectInfo.mResponseGameObject.transform.localScale.z);
			}
			// ①該当座標を通り過ぎるとき
			// ②スピードの関係で座標の変化がないと
			if((Vector3.Distance(newScale, endScale) > mLastScaleDistance && mLastScaleDistance != 0) || Vector3.Distance(endScale, startScale) == 0) {
				mGameObjectInfo.mExpandedAnimationInfo.mStartScale = mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID];
				mLastScaleDistance = 0;
				mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID++;
				// Only ResizeFlag.stop has end handling. It snaps to the last scale, gives the
				// response object mResponseDepth as its z, fires the scale callback and pins the
				// index to the last entry.
				if(mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID >= mGameObjectInfo.mExpandedAnimationInfo.mScale.Length && mGameObjectInfo.mExpandedAnimationInfo.mResizeFlag == ResizeFlag.stop) {
					mGameObjectInfo.mExpandedAnimationInfo.mResizeFlag = ResizeFlag.invalid;
					mGameObjectInfo.mExpandedAnimationInfo.mStartScale = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.x, mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.y, mGameObjectInfo.mExpandedAnimationInfo.mInitStartScale.z);
					mGameObjectInfo.mGameObject.transform.localScale = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID - 1].y, mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID - 1].z);
					if(mGameObjectInfo.mResponseGameObject != null) {
						mGameObjectInfo.mResponseGameObject.transform.localScale = new Vector3(mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID - 1].x, mGameObjectInfo.mExpandedAnimationInfo.mScale[mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID - 1].y, mGameObjectInfo.mResponseDepth);
					}
					if(mGameObjectInfo.mExpandedAnimationInfo.mScaleCallback != null) {
						mGameObjectInfo.mExpandedAnimationInfo.mScaleCallback(gameObject);
					}
					mGameObjectInfo.mExpandedAnimationInfo.mNextEndScaleID = mGameObjectInfo.mExpandedAnimationInfo.mScale.Length - 1;
				}
			} else {
				// While still approaching, the code stores the distance and applies the step to
				// the main object.
				mLastScaleDistance = Vector3.Distance(newScale, endScale);
				mGameObjectInfo.mGameObject.transform.localScale = new Vector3(newScale.x, newScale.y, newScale.z);
			}
		}
	}
	/// <summary>
	/// Expanded AnimationInfoがnullの場合、もしくはAnimationを繰り返していない場合に行うAnimation
	/// </summary>
	private void NormalAnimation() {
		// Animation
		if(mGameObjectInfo.mAnimationTileX > 0 && mGameObjectInfo.mAnimationTileY > 0 && mGameObjectInfo.mFramesPerSecond >= 0) {
			// The sprite-sheet frame is the elapsed level time times frames per second, truncated
			// and wrapped by the cell count. With 4 by 2 tiles at 10 fps and 1.25 s elapsed, 12 %
			// 8 gives cell 4.
			int index = (int)((Time.timeSinceLevelLoad - mStartTime) * mGameObjectInfo.mFramesPerSecond * 1.0f) % (mGameObjectInfo.mAnimationTileX * mGameObjectInfo.mAnimationTileY);
			if(mGameObjectInfo.mExpandedAnimationInfo != null) {
				// The shown-frame total grows only when the cell changes, or on every frame for a
				// one-cell sheet, so a frame that stays on screen for several updates is counted
				// once.
				if(index != mLastIndex || mGameObjectInfo.mAnimationTileX * mGameObjectInfo.mAnimationTileY == 1) {
					// 自分のGameObjectだった場合
					if(gameObject == mGameObjectInfo.mGameObject) {
						mLastIndex = index; //暴走を防ぐための用意
						mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexTotalCount++;
					}
				}
				// UpdateAnimationを全部行った回数
				int tempAnimationIndexTotalCount = mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexTotalCount;
				// アニメーションが何回行うかをチェック
				int tempAnimationIndexCount = mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexCount;
				// Once the total passes a finite count, it is held at count + 1, which stops
				// UpdateAnimation from calling here again. The cell is pinned to the count wrapped
				// by the cell count, and the animation callback fires once.
				if(tempAnimationIndexCount != -1 && tempAnimationIndexTotalCount > tempAnimationIndexCount) {
					mGameObjectInfo.mExpandedAnimationInfo.mAnimationIndexTotalCount = tempAnimationIndexCount + 1; //UpdateAnimationが回る限り動かないように暴走を防ぐための用意
					index = tempAnimationIndexCount % (mGameObjectInfo.mAnimationTileX * mGameObjectInfo.mAnimationTileY);
					if(mGameObjectInfo.mExpandedAnimationInfo.mAnimationCallback != null) {
						mGameObjectInfo.mExpandedAnimationInfo.mAnimationCallback(gameObject);
					}
				}
			}
			// Cells run left to right, then row by row: cell 4 on a sheet 4 wide is column 0, row
			// 1.
			int cellX = index % mGameObjectInfo.mAnimationTileX;
			int cellY = index / mGameObjectInfo.mAnimationTileX;

			// Animation用たち
			if(mGameObjectInfo.mGameObject != null && mGameObjectInfo.mFramesPerSecond > 0 && mGameObjectInfo.mGameObject.GetComponent<MeshFilter>() != null) {
				// UVs are rewritten only for a positive frame rate on an object with a MeshFilter.
				// Rows step downward because cellY times the cell height is subtracted from the y
				// offset.
				Vector2 size = new Vector2(mGameObjectInfo.mSize.x, mGameObjectInfo.mSize.y);
				Vector2 offset = new Vector2(mGameObjectInfo.mOffset.x + cellX * size.x, mGameObjectInfo.mOffset.y - cellY * size.y);
				// Assigns a new four-entry UV array covering the rectangle from offset to offset +
				// size. Reading MeshFilter.mesh gives this object its own mesh instance, so other
				// objects sharing the mesh keep their UVs.
				mGameObjectInfo.mGameObject.GetComponent<MeshFilter>().mesh.uv = new Vector2[] {
					new Vector2(offset.x, offset.y),
					new Vector2(offset.x + size.x, offset.y + size.y),
					new Vector2(offset.x + size.x, offset.y),
					new Vector2(offset.x, offset.y + size.y)
				};
			}
		}
	}
	/// <summary>
	/// ボタンを除く子供型でタップされたとき
	/// </summary>
	protected abstract void SubTapAction();
	/// <summary>
	/// ボタンを除く子供型でタップされ長いClickがされたとき
	/// </summary>
	protected abstract void SubLongTapAction();
	/// <summary>
	/// ボタンを除く子供型で指をはじくやりなら
	/// </summary>
	protected abstract void SubFlickAction();
	/// <summary>
	/// ボタンを除く子供型で指で押してドラッグができたとき
	/// </summary>
	protected abstract void SubDragAndDropAction();
	/// <summary>
	/// 待っているときに呼ばれる関数
	/// </summary>
	protected abstract void SubWaiting();
}
