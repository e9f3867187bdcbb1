/*
 * Shows one unit's details in a modal screen and doubles as a comparison view when a reference
 * unit is set. The constructor builds the detail set, wires the close button, parents the set to
 * the screen background, places the screen at the given point and leaves it hidden. View(true)
 * shows the sort system menu and runs UpdateParameter. UpdateParameter first fills the attribute,
 * weapon, icon, level, name, lock and max-status visuals through UpdateUnitParameter, then the
 * equipment, buttons, stats and bars. mUnitObject and mUnitReferenceObject are shared state:
 * callers must assign one before View(true), and the close handler clears them depending on which
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;

// =====================================================================================================================
/// <summary>
/// ユニット詳細画面のモーダル画面クラス
/// </summary>
// =====================================================================================================================
public class CSUnitDetailModalScreen : CSModalScreen
{
    
	// =================================================================================================================
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="position">対象オブジェクトのポジション</param>
	// =================================================================================================================
	public CSUnitDetailModalScreen( Vector3 position )
		: base( CSBaseParam.mGameObjectIDDic[ TransitionID.detail ], "UnitDetailModalScreen" )
	{		
		// ユニット詳細集合オブジェクト作成
		mUnitDetailSet = new CSUnitDetailSet( CSUnitDetailSet.mUnitDetailSetGameObjectIDList );
		
        // 閉じるボタンのオブジェクトにタッチアクションをセット
        mGameObjectInfoDic[ 10199003 ].mTapAction = CloseButtonTapActiton;

		// 各変数初期化
		mUnitObject = null;
		// Both units start null, so View(true) before a unit is assigned would dereference null
		// inside UpdateUnitParameter.
		mUnitReferenceObject = null;
		
		// ユニット詳細画面のメイン背景にユニットアイコンを紐づける
        mUnitDetailSet.CreateParentChildRelationship( mGameObjectInfo );
		
		// ユニット画面のポジションをタップされている場所にセットする
        mGameObjectInfo.mGameObject.transform.position = new Vector3( position.x, position.y, position.z );

		// すべてをアクティブにしてから画面自体を非アクティブにする
		SetActiveAll( true );
        // Everything is activated first and then only the screen itself is deactivated, so the
        // screen starts hidden until View(true) is called.
        SetActive( false );
	}

	// =================================================================================================================
    // プロパティ
	// =================================================================================================================
    /// <summary>
    /// ユニット詳細画面の集合オブジェクトを取得および設定を行う
    /// </summary>	
    public CSUnitDetailSet mUnitDetailSet{ get; set; }
	
	/// <summary>
    /// ユニット情報を取得および設定を行う
    /// </summary>	
    public CSUnit mUnitObject{ get; set; }
	
	/// <summary>
    /// ユニット情報を取得および設定を行う(比較画面が来た場合に使用)
    /// </summary>	
    public CSUnit mUnitReferenceObject{ get; set; }
	
    // =================================================================================================================
    // 関数
	// =================================================================================================================
    /// <summary>
    /// ユニット詳細画面の見た目を更新を行う
    /// </summary>
	/// <param name="viewFlag">true : 見せる / false : 見せない</param>
    // =================================================================================================================
	public override void View( bool viewFlag )
    {
		// モーダルオブジェクトのアクティブを操作する
        SetActive( viewFlag );
		
		// 見ない場合は処理終了
		if( false == viewFlag )
		{
			// Hiding returns here, so closing never touches the system menu or refreshes any
			// parameter.
			return;
		}
		
		// システムメニューをアクティブ状態にする
		CSSystemMenu.mSystemMenuDic[ SystemMenuID.sort ].View( viewFlag );
		
		// 各種パラメータの更新処理
        UpdateParameter();
    }

    // =================================================================================================================
	/// <summary>
	/// 各種パラメーターの更新を行う
	/// </summary>
    // =================================================================================================================
    public void UpdateParameter()
    {
		// プレイヤーが関わるパラメータを更新する
		UpdateUnitParameter();

		// 装備品のアイコン項目を更新する
		mUnitDetailSet.mUnitDetailObject.UpdateEquipmentInfo();

		// 処理分け
		if( null == mUnitReferenceObject )
		{
			// With no reference unit, the action buttons are shown and each one's state is
			// refreshed for mUnitObject.
			mUnitDetailSet.mUnitDetailObject.UpdateButtonView( true );
        	mUnitDetailSet.mUnitDetailObject.UpdateTreatmentButton();
			mUnitDetailSet.mUnitDetailObject.UpdateUnitReinforcementButton();
			mUnitDetailSet.mUnitDetailObject.UpdateUnitEvolutionButton();
        	mUnitDetailSet.mUnitDetailObject.UpdateLockButton();
			mUnitDetailSet.mUnitDetailObject.UpdateUnitDeleteButton();
		}
		else
		{
			// In comparison mode the buttons are only hidden and no per-button refresh runs; the
			// stat updates below run in both modes.
			mUnitDetailSet.mUnitDetailObject.UpdateButtonView( false );
		}

		// UnitDetailObjectの各パラメーターの更新を行う
		mUnitDetailSet.mUnitDetailObject.UpdateHP(); 					// HPを更新
		mUnitDetailSet.mUnitDetailObject.UpdateMaxHP();					// MaxHPを更新
		mUnitDetailSet.mUnitDetailObject.UpdateEXP();					// 経験値を更新
		mUnitDetailSet.mUnitDetailObject.UpdateNextEXP();				// 次のレベルまでの経験値を更新
		mUnitDetailSet.mUnitDetailObject.UpdateST();					// スタミナを更新
		mUnitDetailSet.mUnitDetailObject.UpdateSTR();					// 力を更新
		mUnitDetailSet.mUnitDetailObject.UpdateDEF();					// 防御を更新
		mUnitDetailSet.mUnitDetailObject.UpdateDEX();					// 技を更新
		mUnitDetailSet.mUnitDetailObject.UpdateSPD();					// 速さを更新
		mUnitDetailSet.mUnitDetailObject.UpdateLuc();					// 運を更新
		mUnitDetailSet.mUnitDetailObject.UpdateEquipmentName01();		// 装備01の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateEquipmentName02();		// 装備02の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateEquipmentName03();		// 装備03の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateEquipmentName04();		// 装備04の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateSkillName01();			// スキル01の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateSkillName02();			// スキル02の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateSkillName03();			// スキル03の名称を更新
		mUnitDetailSet.mUnitDetailObject.UpdateSkillName04();			// スキル04の名称を更新
		// The bar animations run last, after the HP and EXP values above have been refreshed.
		mUnitDetailSet.mUnitDetailObject.UpdateHPBarAnimation();		// HPバーのアニメーションを更新
		mUnitDetailSet.mUnitDetailObject.UpdateExpBarAnimation();		// 経験値バーのアニメーションを更新		
    }
	
	// =================================================================================================================
	/// <summary>
	/// ユニットが持つパラメーターを管理する
	/// </summary>
    // =================================================================================================================
    public void UpdateUnitParameter()
    {
		// 画面上に表示させるユニットの参照を取得する
		CSUnit unitObject;
		// The reference unit takes priority. When both are set, for example when opened from
		// reinforcement, the reference unit is the one displayed.
		if( null == mUnitReferenceObject )
		{
			unitObject = mUnitObject;
		}
		else
		{
			unitObject = mUnitReferenceObject;
		}
		
		// ユニット属性テクスチャ名取得
		Dictionary< AttributeType, string > unitAttribute = new Dictionary< AttributeType, string >
		{
			{ AttributeType.fi, GameObjectInfo.GetGameObjectInfo( 12002 ).mFileName },
			{ AttributeType.wi, GameObjectInfo.GetGameObjectInfo( 12005 ).mFileName },
			{ AttributeType.ea, GameObjectInfo.GetGameObjectInfo( 12004 ).mFileName },
			{ AttributeType.wa, GameObjectInfo.GetGameObjectInfo( 12003 ).mFileName },
			{ AttributeType.li, GameObjectInfo.GetGameObjectInfo( 12006 ).mFileName },
			{ AttributeType.da, GameObjectInfo.GetGameObjectInfo( 12007 ).mFileName }	
		};	
		// Both lookup tables are rebuilt on every call. An attribute outside the six keys would
		// make the indexer throw KeyNotFoundException.
		CSAtlas.UpdateTexture( mGameObjectInfoDic[ 10199005 ], 
		                       unitAttribute[ unitObject.mUnitUserInfo.mAttribute ] );
	
		// 武器属性テクスチャ名取得	
		Dictionary< WeaponType, string > weaponAttribute = new Dictionary< WeaponType, string >
        {
			{ WeaponType.archery, GameObjectInfo.GetGameObjectInfo( 507001 ).mFileName },
			{ WeaponType.book, GameObjectInfo.GetGameObjectInfo( 507002 ).mFileName },
			{ WeaponType.grapple, GameObjectInfo.GetGameObjectInfo( 507003 ).mFileName },
			{ WeaponType.greatsword, GameObjectInfo.GetGameObjectInfo( 507004 ).mFileName },
			{ WeaponType.guitar, GameObjectInfo.GetGameObjectInfo( 507005 ).mFileName },
			{ WeaponType.gun, GameObjectInfo.GetGameObjectInfo( 507006 ).mFileName },
			{ WeaponType.keyboard, GameObjectInfo.GetGameObjectInfo( 507007 ).mFileName },
			{ WeaponType.lance, GameObjectInfo.GetGameObjectInfo( 507008 ).mFileName },
			{ WeaponType.microphone, GameObjectInfo.GetGameObjectInfo( 507009 ).mFileName },
			{ WeaponType.scythes, GameObjectInfo.GetGameObjectInfo( 507010 ).mFileName },
			{ WeaponType.staff, GameObjectInfo.GetGameObjectInfo( 507011 ).mFileName },
			{ WeaponType.sword, GameObjectInfo.GetGameObjectInfo( 507012 ).mFileName },
			{ WeaponType.accessories, GameObjectInfo.GetGameObjectInfo( 102013 ).mFileName }
		};
		// There are thirteen weapon keys. accessories takes its file name from ID 102013, outside
		// the 5070xx range used by the others.
		CSAtlas.UpdateTexture( mGameObjectInfoDic[ 10199013 ], 
		                       weaponAttribute[ unitObject.mUnitUserInfo.mWeapon ] );		

		// キャラアイコン修正
		ImageCorrection( mGameObjectInfoDic[ 10199012 ],
						 unitObject.mUnitUserInfo.mUID );
		// After ImageCorrection sets up the character icon for the unit's mUID, the icon is moved
		// with the vector (100, 0, 0).
		TranslatePosition( mGameObjectInfoDic[ 10199012 ],
						   new Vector3( 100.0f, 0.0f, 0.0f ) );

		// レベルを更新する
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ 10199010 ], 
		                             unitObject.mUnitUserInfo.mLv.ToString() );
		
		// キャラ名を更新する
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ 10199006 ], 
		                             unitObject.mUnitUserInfo.mCharName );
		
		// ユーザー名を更新する
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ 10199008 ], 
		                             unitObject.mUnitUserInfo.mUnitName );
		
		// ロックアイコン制御
		bool lockFlag = false;
		// Only a value of exactly 1 counts as locked. Any other value, 0 or 2 for example, hides
		// the lock icon.
		if( 1 == unitObject.mUnitUserInfo.mLockFlag )
        {
			lockFlag = true;
        }
		// Toggles the lock icon on this screen, then has the unit refresh its own lock icon.
		CSGameObject.SetActive( mGameObjectInfoDic[ 10199011 ].mGameObject, lockFlag );
		unitObject.UpdateLockIcon();
		
		// マックス状態かどうか更新を行う
		UpdateMaxStatusIcon( this, unitObject );
    }
	
    // =================================================================================================================
    /// <summary>
    /// 閉じるボタンがタップされた時の処理
    /// </summary>
    // =================================================================================================================
    private void CloseButtonTapActiton( GameObject gameObject )
    {
        // nullの場合は、ユニット画面で見ている
        if( null == mUnitReferenceObject )
        {
            // With no reference unit the screen was opened for mUnitObject alone, so it closes and
            // forgets that unit.
            CSTransit.CloseUnitDetailModalScreen();
            mUnitObject = null;
        }
        else
        {
            // ユニット強化から見ている
            if( null != mUnitObject )
            {
                // When both units are set, control goes back to the last modal transition instead
                // of closing the screen.
                CSTransit.ViewUnitDetailModalScreen( CSTransit.mLastModalTransitionID );
            }

            // リバイバルから見ている
            else
            {
                // A reference unit without mUnitObject simply closes the screen. Both comparison
                // paths then clear the reference unit.
                CSTransit.CloseUnitDetailModalScreen();
            }
			
            // もう既に使われてるかもしれないので最後に確実にnullを突っ込んでおく
            mUnitReferenceObject = null;
        }
    }
	
    // =================================================================================================================
    /// <summary>
    ///  最大強化状態かどうかを判定して更新を行う
    /// </summary>
    // =================================================================================================================
	public void UpdateMaxStatusIcon( CSModalScreen modalScreen, CSUnit unitObject )
	{
		// Starts true and stays true only if every user stat is at least its master value.
		bool isMaxStatusFlag = true;
		
		// マスタデータの参照IDを検索する
		UnitReinforcementInfo unitReinforcementInfo = new UnitReinforcementInfo();
		// The returned correspondence ID is used directly as an index into
		// CSBaseParam.mUnitReinforcementInfo.
		int idIndex = unitReinforcementInfo.GetCorrespondenceID( unitObject.mUnitUserInfo );

		// マスタデータのスキルパラメータを取得する、他のパラメータも取得するのでListにして入れておく
		List< int > unitMasterDataParameter = new List< int >();
		// The six master values are added in the order MHp, Def, Str, Dex, Spd, Luc. The user list
		// below must keep the same order, because the loop compares them by index.
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mMHp );
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mDef );
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mStr );
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mDex );
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mSpd );
		unitMasterDataParameter.Add( CSBaseParam.mUnitReinforcementInfo[ idIndex ].mLuc );
		
		// ユーザーデータのスキルパラメータを取得する、他のパラメータも取得するのでListにして入れておく
		List< int > unitUserDataParameter = new List< int >();
		// Same order as the master list, so each index pairs one stat from both lists.
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mMHp  );
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mDef );
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mStr );
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mDex );
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mSpd );
		unitUserDataParameter.Add( unitObject.mUnitUserInfo.mLuc );
		
        // マスタデータ分の隊列の数だけループさせる( 強化可能最大値を調べる )
        int maxDataCount = unitMasterDataParameter.Count;
        // Example: master {100, 50, ...} against user {100, 49, ...} gives 50 > 49 at index 1, so
        // the flag becomes false and the loop stops. A user value above the master value still
        // counts as maxed.
        for( int index = 0; index < maxDataCount; index++ )
        {
            // ユーザーデータが強化可能最大値を下回っている場合は、falseを格納して処理終了
            if( unitMasterDataParameter[ index ] > unitUserDataParameter[ index ] )
            {
                isMaxStatusFlag = false;
                // The icon toggled after the loop is object 10199019 of the modalScreen argument,
                // not necessarily this screen; UpdateUnitParameter passes this.
                break;
            }
        }
		
		// 再起動出ない限り内容は変更しない物なのであとは強化マックスか見てオブジェクトを制御するだけ
		CSGameObject.SetActive( modalScreen.mGameObjectInfoDic[ 10199019 ].mGameObject, isMaxStatusFlag  );
	}
}
