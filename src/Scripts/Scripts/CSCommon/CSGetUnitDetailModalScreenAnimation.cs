/*
 * Plays the unit acquisition effect for the unit detail modal. OnInit starts the GetUnit particle
 * system at double speed, moves the GetUnit unit holder to the given position, reparents the given
 * unit object under it and activates the GetUnit effect. OnStartZoomOutAnimation stores a callback
 * and swaps the Animator flags to play the exit. OnAnimationFinish clears the flags, hides the
 * effect and calls that callback with null.
 */
using System;
using UnityEngine;

/// <summary>
/// 召喚ユニット詳細画面演出クラス
/// </summary>
/// <remarks>旧CommonScreenAnimation使う用</remarks>
public class CSGetUnitDetailModalScreenAnimation : MonoBehaviour
{
    /// <summary>
    /// 押下フラグを取得または設定します。
    /// </summary>
    /// <value>押下フラグ</value>
    public bool mTurnDownFlag { get; set; }

    /// <summary>
    /// コールバック設定する 演出が終わってからタップ許可させる
    /// </summary>
    private Action<GameObject> mCallbackAnimationFinish;

    /// <summary>
    /// 初期化
    /// </summary>
    public void OnInit(GameObject gameObject, Vector3 position)
    {
        // エフェクトパーティクルを開始
        GameObject EffectObj = CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].transform.GetChild(0).gameObject;

        // ユニット召喚画面用のユニットオブジェクトを移動
        GameObject unitObject = CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].transform.GetChild(1).gameObject;

        // 初期化
        mTurnDownFlag = false;

        // カメラエフェクトのスピードを設定する
        EffectObj.GetComponent<ParticleSystem>().playbackSpeed = 2;
        EffectObj.GetComponent<ParticleSystem>().Play();

        // ユニットの位置を移動
        unitObject.gameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // 移動したユニットの子要素にユニットオブジェクトを設定
        gameObject.transform.parent = unitObject.transform;

        // ユニット獲得演出エフェクトを有効化
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"], true);
    }
    /// <summary>
    /// タップが反応しないアニメーション終了
    /// </summary>
    public void OnTurnDown()
    {
        mTurnDownFlag = true;      
    }

    /// <summary>
    /// 縮むアニメーションを開始
    /// </summary>
    public void OnStartZoomOutAnimation(Action<GameObject> callback)
    {
        // OnAnimationFinish calls this callback without a null check, so this method must run
        // first with a non-null callback.
        mCallbackAnimationFinish = callback;

        Animator animator = GetComponent<Animator>();
        animator.SetBool("transitFinish", true);
        animator.SetBool("transitStart", false);        
    }

    /// <summary>
    /// 演出が終了した
    /// </summary>
    public void OnAnimationFinish()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetBool("transitFinish", false);
        animator.SetBool("transitStart", false);

        CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].SetActive(false);

        // The callback always receives null rather than a game object.
        mCallbackAnimationFinish(null);
    }
}
