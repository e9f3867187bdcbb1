/*
 * Holds up to four battle units of one side in two orderings. m_Units holds the fixed slots filled
 * by AddUnit; m_UnitLayout holds the current left-to-right arrangement that drags rearrange. Slot
 * x positions are fixed in Awake, and each unit is pointed at its slot through HomeLocalPos. A
 * drag runs from OnPress through OnDragStart, OnDrag and OnDragEnd, which move units visually
 * through ShiftingMembers and commit a new layout on drop. FindTarget reads both teams' layouts to
 * choose whom a unit attacks.
 */
using UnityEngine;

/// <summary>
/// バトルチームクラス.
/// </summary>
public class BattleTeam : MonoBehaviour {
	//==========================================================================
	//クラス定数.

	/// <summary>
	/// 編成可能なユニット数.
	/// </summary>
	public  const int    UNIT_MAX    = 4;


	//==========================================================================
	//インスペクタ設定メンバ変数.

	/// <summary>
	/// 敵チームかどうか.
	/// </summary>
	[SerializeField] private        bool m_IsEnemy;


	//==========================================================================
	//メンバ変数.

	/// <summary>
	/// ドラッグ可能か.
	/// </summary>
	private bool     m_CanDrag       = false;

	/// <summary>
	/// ドラッグ中か.
	/// </summary>
	private bool     m_IsDragging    = false;

	/// <summary>
	/// カメラ.
	/// </summary>
	private Camera   m_BaseCamera    = null;

	/// <summary>
	/// ドラッグモード.
	/// </summary>
	private int      m_DragMode      = 0;

	/// <summary>
	/// ドラッグ開始時の座標.
	/// </summary>
	private Vector3  m_DragStartPos;

	/// <summary>
	/// ユニットの座標群.
	/// </summary>
	private Vector3[] m_UnitPositions = new Vector3[UNIT_MAX];

	/// <summary>
	/// ユニットレイアウトセット.
	/// </summary>
	private BattleUnit[] m_UnitLayout = new BattleUnit[UNIT_MAX];

	/// <summary>
	/// 所属中のユニット群.
	/// </summary>
	private BattleUnit[] m_Units = new BattleUnit[UNIT_MAX];


	//==========================================================================
	//プロパティ.

	/// <summary>
	/// 所属中のユニット群を取得.
	/// </summary>
	/// <value>The units.</value>
	public BattleUnit[] Units {
		get { return m_Units; }
	}


	/// <summary>
	/// ユニットレイアウトセットを取得.
	/// </summary>
	/// <value>The units.</value>
	public BattleUnit[] UnitsLayout {
		get { return m_UnitLayout; }
	}


	/// <summary>
	/// 全てのHP合計値を取得.
	/// </summary>
	/// <value>The total HP.</value>
	public int TotalHP {
		// Null slots are skipped, so a team with no units sums to 0.
		get {
			if (m_Units == null) {
				return 0;
			}
			var total = 0;
			for (int i=0; i<m_Units.Length; i++) {
				if (m_Units[i] == null) {
					continue;
				}
				total += m_Units[i].UnitData.HP;
			}
			return total;
		}
	}


	/// <summary>
	/// 全ての最大HP合計値を取得.
	/// </summary>
	/// <value>The total max HP.</value>
	public int TotalMaxHP {
		get {
			if (m_Units == null) {
				return 0;
			}
			var total = 0;
			for (int i=0; i<m_Units.Length; i++) {
				if (m_Units[i] == null) {
					continue;
				}
				total += m_Units[i].UnitData.MaxHP;
			}
			return total;
		}
	}


	/// <summary>
	/// ドラッグ可能を取得.
	/// </summary>
	/// <value><c>true</c> if can drag; otherwise, <c>false</c>.</value>
	public bool CanDrag {
		get { return m_CanDrag; }
		// Setting this property also clears the drag start point, so a later drag begins from
		// scratch.
		set {
			m_CanDrag       = value;
			m_DragStartPos  = Vector3.zero;
		}
	}


	/// <summary>
	/// ドラッグ中を取得.
	/// </summary>
	/// <value><c>true</c> if is dragging; otherwise, <c>false</c>.</value>
	public bool IsDragging {
		get { return m_IsDragging; }
		set { m_IsDragging =value; }
	}


	/// <summary>
	/// ドラッグモードを取得.
	/// </summary>
	/// <value>The drag mode.</value>
	public int DragMode {
		get { return m_DragMode; }
	}



	
	//==========================================================================
	//Unityイベント.

	/// <summary>
	/// 起動時の初期化.
	/// </summary>
	private void Awake() {
		// 座標位置を設定.
		float left    = 215f;

		// 解像度を基準にする.
		left = 270f;

		for (int i=0; i<m_UnitPositions.Length; i++) {
			float x = left * (i - 2);
			// This overwrites the first assignment. The formula gives evenly spaced slots centred
			// on 0: -405, -135, 135 and 405 for a spacing of 270.
			x         = (-(left / 2f * 3f)) + (left * i);
			m_UnitPositions[i] = new Vector3(x, 0, 0);
		}

		// 親ユニットにあるカメラを取得.
		for (Transform tr=transform; tr!=null; tr=tr.parent) {
			// Walks from this object up through its parents and keeps the first Camera found.
			// ScreenToLocalPoint depends on this camera.
			m_BaseCamera = tr.GetComponent<Camera>();
			if (m_BaseCamera != null) {
				break;
			}
		}
	}



	//==========================================================================
	//クラスメソッド.

	/// <summary>
	/// ユニットを追加.
	/// </summary>
	/// <param name="unit">ユニット.</param>
	/// <param name="pos">座標位置.</param>
	public void AddUnit(BattleUnit unit, int pos) {
		// A slot index of UNIT_MAX or more is ignored. Otherwise the unit is reparented with its
		// local transform kept and pointed at that slot's position.
		if (pos >= m_Units.Length) {
			return;
		}
		unit.transform.SetParent(transform, false);
		unit.HomeLocalPos = m_UnitPositions[pos];
		unit.gameObject.SetActive(true);
		m_Units[pos] = unit;
	}


	/// <summary>
	/// チーム到着演出を実行.
	/// </summary>
	public void Arrival(float delay) {

		// ユニットを割り当て座標に即時配置する.
		this.SetLayout(0, true);

		// ユニット全てを画面外へ移動する.
		for (int i=0; i<m_Units.Length; i++) {
			if (m_Units[i] == null) {
				continue;
			}

			// 画面外に送る.
			var p = m_Units[i].transform.localPosition;
			if (m_IsEnemy) {
				// Units are pushed 1500 units off to their own side, enemies to +x and allies to
				// -x. HomeLocalPos moves with them until the delayed call resets it.
				p.x = m_Units[i].transform.localPosition.x + 1500;
			} else {
				p.x = m_Units[i].transform.localPosition.x - 1500;
			}
			m_Units[i].transform.localPosition = p;

			// HomeLocalPosも更新.
			m_Units[i].HomeLocalPos = p;
		}

		// 整列フラグをたてる.
		Invoke ("_ArrivalInvoke", delay);
	}


	/// <summary>
	/// 到着演出.
	/// </summary>
	void _ArrivalInvoke() {
		// Runs after the Invoke delay. It resets HomeLocalPos to the slots without moving the
		// transforms, unlike the immediate call at the start of Arrival.
		this.SetLayout(0, false);
	}


	/// <summary>
	/// レイアウトをセット.
	/// </summary>
	/// <param name="shift">シフト量.</param>
	/// <param name="immediate">trueで瞬間.</param>
	private void SetLayout(float shift, bool immediate) {

		// 入替用のリストをリセット.
		for (int i=0; i<m_UnitLayout.Length; i++) {
			m_UnitLayout[i] = null;
		}
		for (int i=0; i<m_Units.Length; i++) {
			// Copying m_Units straight into m_UnitLayout resets the arrangement to AddUnit order,
			// undoing any earlier drag.
			m_UnitLayout[i] = m_Units[i];
		}

		// 割り当て座標までコピー
		for (int i=0; i<m_UnitLayout.Length; i++) {
			if (m_UnitLayout[i] != null) {
				if (immediate) {
					m_UnitLayout[i].transform.localPosition = m_UnitPositions[i];
				}

				m_UnitLayout[i].HomeLocalPos = m_UnitPositions[i];
			}
		}
	}


	/// <summary>
	/// メンバシフト処理.
	/// </summary>
	/// <returns>The members.</returns>
	/// <param name="shift">シフト.</param>
	/// <param name="drop">Drop.</param>
	public int ShiftingMembers(float shift, bool drop = false) {

		// 左右の最大位置を取得.
		var memberMaxWidth = m_UnitPositions[1].x - m_UnitPositions[0].x;

		// The method returns how many slots the arrangement has moved, measured on the first
		// occupied layout entry; 0 means no slot change.
		bool first = false;
		int  diff  = 0;
		
		// 順番に移動位置を計算する.
		for (int i=0; i<m_UnitLayout.Length; i++) {

			if (m_UnitLayout[i] == null) {
				continue;
			}

			// ドラッグ値を加算する.
			var pos = m_UnitPositions[i];
			pos.x += shift;

			// ループさせてずらした見た目にする.
			if (pos.x < (m_UnitPositions[0].x - memberMaxWidth / 2)) {			
				// Positions wrap across a four-slot band. With slots at -405..405 and spacing 270,
				// an x below -540 gains 1080 and one at or above 540 loses 1080. For example, slot
				// 3 shifted by 200 reaches 605 and wraps to -475.
				pos.x += (memberMaxWidth * 4);
			} else if (pos.x >= (m_UnitPositions[m_UnitPositions.Length - 1].x + memberMaxWidth / 2)) {
				pos.x -= (memberMaxWidth * 4);
			}

			// ローカル位置を更新.
			m_UnitLayout[i].transform.localPosition = pos;

			// 単純計算だとループ位置間違う場合もあるので、
			// 座標比較をかける、一番最初のユニットで判定する.
			if (!first) {
				int toX = -1;
				float toD = 0;
				for (int j=0; j<m_UnitPositions.Length; j++) {
					var d = Mathf.Abs(m_UnitLayout[i].transform.localPosition.x - m_UnitPositions[j].x);
					if (toX < 0 || toD > d) {
						toX = j;
						toD = d;
					}
				}
				
				// 本来の割り当てと、今の位置が異なるなら送る量を算出.
				if (toX != i) {
					// diff is given the sign of shift by wrapping it by the slot count. Shift -200
					// moves slot 0 to -605, which wraps to 475 with nearest slot 3, so diff 3
					// becomes -1. Shift 200 moves slot 0 to -205, nearest slot 1, so diff is 1.
					diff = toX - i;
					if (shift < 0 && diff > 0) {
						diff -= m_UnitPositions.Length;
					} else if (shift > 0 && diff < 0) {
						diff = m_UnitPositions.Length + diff;
					}
				}
				first = true;
			}
		}
		
		// ドロップなら座標割り当て準備.
		if (drop) {
			// 入替用のリストをリセット.
			for (int i=0; i<m_UnitLayout.Length; i++) {
				m_UnitLayout[i] = null;
			}
			// On drop, the layout is rebuilt by giving each unit, in m_Units order, the still-free
			// slot nearest its current x, and setting its HomeLocalPos to that slot. m_Units
			// itself is not reordered.
			for (int i=0; i<m_Units.Length; i++) {
				if (m_Units[i] == null) {
					continue;
				}
				// 最も近いレイアウトにユニットをセットする、既にセットされているユニットはスキップする.
				int toX = -1;
				float toD = 0;
				for (int j=0; j<m_UnitPositions.Length; j++) {
					if (m_UnitLayout[j] != null) {
						continue;
					}
					var d = Mathf.Abs(m_Units[i].transform.localPosition.x - m_UnitPositions[j].x);
					if (toX < 0 || toD > d) {
						toX = j;
						toD = d;
					}
				}
				// At most four units fill four slots, so a free slot remains for every unit and
				// toX is never -1 here.
				m_UnitLayout[toX] = m_Units[i];
				m_Units[i].HomeLocalPos = m_UnitPositions[toX];
			}
		}

		// 送る量を返却する.
		return diff;
	}


	/// <summary>
	/// ユニットステータスの表示.
	/// </summary>
	/// <param name="show">Show.</param>
	public void ShowUnitStatus(bool show) {
		for (int i=0; i<m_Units.Length; i++) {
			if (m_Units[i] == null) {
				continue;
			}
			m_Units[i].ShowUnitStatus(show);
		}
	}


	/// <summary>
	/// ユニットをドロップした時の処理.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="pos">Position.</param>
	public void DropUnit(BattleUnit unit, Vector3 pos) {
		// 近いものを採用する.
		int toPos = -1;
		float toNum = -1;
		for (int i=0; i<m_UnitPositions.Length; i++) {
			// The nearest slot is chosen by full 3D distance to pos, which must be in the same
			// local space as m_UnitPositions.
			var num = Vector3.Distance(m_UnitPositions[i], pos);
			if (toNum < 0 || toNum > num) {
				toPos = i;
				toNum = num;
			}
		}
		if (toPos < 0) {
			return;
		}

		// 現在の配置位置を取得。
		int fromPos = -1;
		for (int i=0; i<m_UnitLayout.Length; i++) {
			if (m_UnitLayout[i] == unit) {
				fromPos = i;
				break;
			}
		}
		// A unit that is not in the layout is left where it is.
		if (fromPos < 0) {
			return;
		}

		// 距離が0であれば入れ替えない.
		if (toPos == fromPos) {
			return;
		} else {
			// 入替する。
			if (toPos < fromPos) {
				//　入替対象を処理.
				m_UnitLayout[fromPos] = null;
				// Moving left shifts the units between the two slots one place right. For example,
				// layout A,B,C,D with D dropped near slot 1 becomes A,D,B,C.
				for (int i=fromPos; i>toPos; i--) {
					if (m_UnitLayout[i] == null) {
						fromPos = i;
					}
				}
				//　距離分だけ動かす.
				for (int i=fromPos; i>toPos; i--) {
					m_UnitLayout[i] = m_UnitLayout[i-1];
				}

				// 入れ替えたdoneの位置に移動のみ.
				m_UnitLayout[toPos] = unit;
			} else {
				//　入替対象を処理.
				m_UnitLayout[fromPos] = null;
				// Moving right shifts them one place left. For example, A dropped from slot 0 near
				// slot 2 turns A,B,C,D into B,C,A,D.
				for (int i=fromPos; i<toPos-1; i++) {
					if (m_UnitLayout[i] == null) {
						fromPos = i;
					}
				}
				//　距離分だけ動かす.
				for (int i=fromPos; i<toPos; i++) {
					m_UnitLayout[i] = m_UnitLayout[i+1];
				}

				// 入れ替えたdoneの位置に移動のみ.
				m_UnitLayout[toPos] = unit;
			}
		}

		// レイアウトセットを全ユニットに反映する.
		for (int i=0; i<m_UnitLayout.Length; i++) {
			if (m_UnitLayout[i] != null) {
				// Only HomeLocalPos changes here; m_Units keeps its order.
				m_UnitLayout[i].HomeLocalPos = m_UnitPositions[i];
			}
		}
	}


	/// <summary>
	/// ドラッグ開始.
	/// </summary>
	public void OnDragStart() {
		if (m_CanDrag) {
			m_IsDragging   = true;
			// The start point uses the same parent space as later drag points, so only their x
			// difference matters.
			m_DragStartPos = ScreenToLocalPoint(Input.mousePosition);
		}
	}


	/// <summary>
	/// ドラッグ中.
	/// </summary>
	/// <param name="delta">増分座標.</param>
	public void OnDrag(Vector2 delta) {
		if (m_CanDrag && m_IsDragging) {
		
			// ドラッグ位置を計算.
			var dragPos	   = ScreenToLocalPoint(Input.mousePosition);
			
			// 左右の最大位置を取得.
			var memberMaxWidth = m_UnitPositions[1].x - m_UnitPositions[0].x;

			// 送る量を計算する.
			var shift	   = dragPos.x - m_DragStartPos.x;

			// メンバをシフト処理する.
			var diff       = ShiftingMembers (shift);
			// A nonzero diff means units crossed into neighbouring slots. The layout is committed
			// with a drop, a sound plays, and the start point advances by diff slot widths so the
			// next shift is measured from the new arrangement. For example, shift 200 gives diff
			// 1, the start moves 270 right, and the same pointer now yields a shift of -70.
			if (diff != 0) {
				// 位置が調整された場合のみ.
				ShiftingMembers (shift, true);
				SoundManager.PlaySE ("Battle_Unit移動2");

				// シフト基準位置を動かしておく.
				m_DragStartPos.x += (diff * memberMaxWidth);
			}
		}
	}


	/// <summary>
	/// ドラッグ終了.
	/// </summary>
	public void OnDragEnd() {
		if (m_IsDragging) {

			// ドラッグ位置を計算.
			var dragPos	       = ScreenToLocalPoint(Input.mousePosition);

			// メンバをシフト処理する.
			var shift	       = dragPos.x - m_DragStartPos.x;
            
			// Commits the final arrangement and clears CanDrag, so CanDrag must be set again
			// before another drag can start.
			ShiftingMembers(shift, true);
            // 解除.
            m_CanDrag = false;
			m_IsDragging      = false;
			m_DragStartPos    = Vector3.zero;
		}
	}
    public void OnPress(bool press)
    {
        // A press starts a drag only while dragging is allowed; a release ends it only if a drag
        // is running.
        if (press && m_CanDrag)
        {
            OnDragStart();
        }
        else if (m_IsDragging && !press)
        {
            OnDragEnd();
        }
    }

    /// <summary>
    /// スクリーン座標をローカル座標に変換する
    /// </summary>
    /// <param name="p">スクリーン座標</param>
    private Vector3 ScreenToLocalPoint(Vector3 p) {
        // 位置をもとに戻す.
        var origin  = transform.localPosition;

        // カメラをつかってスクリーンからカメラの中の座標を計算.
        var point   = m_BaseCamera.ScreenToWorldPoint(p);
        point.z     = 0;

        // 本来の計算してほしい.ローカル位置を直書き換えしてローカル座標を求める.
        transform.position = point;
        point       = transform.localPosition;

        // 戻す.
        transform.localPosition = origin;

        // 条件にあうローカル座標を返却する.
        return point;
    }


	/// <summary>
	/// 自分の攻撃位置から狙うユニットを割り出す.
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="unit">Unit.</param>
	/// <param name="targetTeam">Target team.</param>
	public BattleUnit FindTarget(BattleUnit unit, BattleTeam targetTeam) {

		// 自分の位置を割り出す.
		int xx = -1;
		for (int i=0; i<unit.Team.UnitsLayout.Length; i++) {
			if (unit == unit.Team.UnitsLayout[i]) {
				// xx is the attacker's slot in its own team's current layout; the enemy slot with
				// the same index is tried first.
				xx = i;
				break;
			}
		}

		// まずは直線を判定する.
		if (targetTeam.UnitsLayout[xx] != null && targetTeam.UnitsLayout[xx].UnitData.HP > 0) {
			return targetTeam.UnitsLayout[xx];
		}

		// 自分の高さに敵がいない場合
		// 狙いやすいほうを狙うかどうかの判定をする.
		BattleUnit target = null;
		for (int i=0; i<targetTeam.UnitsLayout.Length; i++) {
			// Candidates widen by one slot per step on both sides. From slot 1 the pairs are 0 and
			// 2, then -1 and 3, and the loop stops once both sides are out of range.
			int pos1 = xx - 1 - i;
			int pos2 = xx + 1 + i;
			if (pos1 < 0 && pos2 >= targetTeam.UnitsLayout.Length) {
				break;
			}

			// 左右にターゲットが存在する場合.
			if (pos1 >= 0 && pos2 < targetTeam.UnitsLayout.Length) {
				// どちらも存在する場合.
				if (targetTeam.UnitsLayout[pos1] != null && targetTeam.UnitsLayout[pos1].UnitData.HP > 0 &&
				    targetTeam.UnitsLayout[pos2] != null && targetTeam.UnitsLayout[pos2].UnitData.HP > 0) {

                    // When both neighbours are alive, the left one wins if its base HP minus the
                    // calculated damage reaches 0, then the right one. Otherwise whichever takes
                    // more damage wins, and ties go left.
                    var t1 = BattleUnit.CalcDamage(unit, targetTeam.UnitsLayout[pos1], false);
					var t2 = BattleUnit.CalcDamage(unit, targetTeam.UnitsLayout[pos2], false);

					// ダメージが大きくなる方とする.
					if (targetTeam.UnitsLayout[pos1].UnitData.BaseUnit.HP - t1.damage <= 0) {
						target = targetTeam.UnitsLayout[pos1];
					} else if (targetTeam.UnitsLayout[pos2].UnitData.BaseUnit.HP - t2.damage <= 0) {
						target = targetTeam.UnitsLayout[pos2];
					} else if (t1.damage >= t2.damage) {
						target = targetTeam.UnitsLayout[pos1];
					} else {
						target = targetTeam.UnitsLayout[pos2];
					}
				} else if (targetTeam.UnitsLayout[pos1] != null && targetTeam.UnitsLayout[pos1].UnitData.HP > 0) {
					target = targetTeam.UnitsLayout[pos1];
				} else if (targetTeam.UnitsLayout[pos2] != null && targetTeam.UnitsLayout[pos2].UnitData.HP > 0) {
					target = targetTeam.UnitsLayout[pos2];
				}
			} else if (pos1 >= 0) {
				// 子座標だけ存在する場合.
				if (targetTeam.UnitsLayout[pos1] != null && targetTeam.UnitsLayout[pos1].UnitData.HP > 0) {
					target = targetTeam.UnitsLayout[pos1];
				}
			} else {
				if (targetTeam.UnitsLayout[pos2] != null && targetTeam.UnitsLayout[pos2].UnitData.HP > 0) {
					target = targetTeam.UnitsLayout[pos2];
				}
			}

			// 座標から見つかったら停止する.
			if (target != null) {
				// The nearest ring holding a living unit decides the target; if no ring has one,
				// null is returned.
				break;
			}
		}

		// 座標を返却する.
		return target;
	}
	
	
	/// <summary>
	/// ステータス異常表示を更新.
	/// </summary>
	/// <param name="turnEnd">ターン終了への表示.</param>
	public void UpdateStatusEffect(bool turnEnd = false) {
		for (int i=0; i<m_Units.Length; i++) {
			if (m_Units[i] == null) {
				continue;
			}
			// The call is forwarded to every occupied slot in m_Units order.
			m_Units[i].UpdateStatusEffect(turnEnd);
		}
	}
	
	
	/// <summary>
	/// ステータス異常UI表示を非表示.
	/// </summary>
	public void HideStatusEffect() {
		for (int i=0; i<m_Units.Length; i++) {
			if (m_Units[i] == null) {
				continue;
			}
			m_Units[i].HideStatusEffect();
		}
	}
}
