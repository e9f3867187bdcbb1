/*
 * Runs the screen transition effect around entering and leaving battle. OnInit sets mTransitFlag,
 * stops the BGM and adds the vignette component to the transition camera. At the animation's
 * midpoint, a battle target switches screens through CSTransit.TransitionMain and a battleResult
 * target leaves battle through ExitBattle, while other targets do nothing. OnAnimationFinish hides
 * the transition effect and, for battle, starts that battle's BGM and first turn before clearing
 * mTransitFlag. mTransitionID must be set before the midpoint is reached.
 */
using UnityEngine;

/// <summary>
/// 画面遷移演出クラス
/// </summary>
/// <remarks>旧CommonScreenAnimation使う用</remarks>
public class CSTransitAnimation : MonoBehaviour
{
    /// <summary>
    /// トランジション先を設定または取得する
    /// </summary>
    /// <value>TransitionID</value>
    public TransitionID mTransitionID { get; set; }

    /// <summary>
    /// トランジションフラグを設定または取得する
    /// </summary>
    /// <value>トランジションフラグ</value>
    public bool mTransitFlag { get; set; }

    /// <summary>
    /// 初期化
    /// </summary>
    public void OnInit()
    {
        mTransitFlag = true;

        // ワープから次のトランジション呼ばないとワープが色が元に戻ってしまうためここで、BGM再生を一旦止める
        CSSound.mBGMObject.GetComponent<AudioSource>().Stop();

        // ビネットと色収差開始
        GameObject transitionCamera = CSGeneralEffects.mGeneralEffectGameObjectList["Transit"].transform.FindChild("TransitCamera").gameObject;
        transitionCamera.AddComponent<CSVignetteAndChromaticAberrationEditorImageEffects>();
    }
    
    
    /// <summary>
    /// トランジションアニメーション中間地点演出終了
    /// </summary>
    public void OnAnimationMiddle()
    {
        Animator animator = GetComponent<Animator>();
        if(mTransitionID == TransitionID.battle)
        {
            // 画面遷移
            CSTransit.TransitionMain(mTransitionID);
        }
        else if(mTransitionID == TransitionID.battleResult)
        {
            ExitBattle(null);
        }
    }
    
    
    /// <summary>
    /// 演出が終了した
    /// </summary>
    public void OnAnimationFinish()
    {
        CSGeneralEffects.mGeneralEffectGameObjectList["Transit"].SetActive(false);
        if(mTransitionID == TransitionID.battle)
        {
            // BGM再生
            CSSound.BattleBGMPlay(((CSBattleScreen)(CSCommonScreen.mCommonScreenDic[TransitionID.battle])).mBattleInfo.mSpotEnemyInfo.mBgmID);

            // 最初の行動ユニット設定後画面を更新、コマンド表示
            ((CSBattleScreen)(CSCommonScreen.mCommonScreenDic[TransitionID.battle])).NextTurnAction(null);
        }

        // Cleared only after the battle start work, so mTransitFlag stays true for the whole
        // transition.
        mTransitFlag = false;
    }

    /// <summary>
    /// 戦闘終了
    /// </summary>
    public void ExitBattle(GameObject gameObject)
    {
        // バトルパラメータ終了
        ((CSBattleEffects)(CSEffect.mEffectDic[EffectID.battleEffects])).ExitParameter();

        // 戦闘勝利
        if(CSBaseParam.mLastBattleResult != LastBattleResultType.lost)
        {
            // Any result other than lost is handled as a win. With the event complete, the
            // next-spot flag is cleared and the investigation map is shown; otherwise the ADV
            // screen is shown and tapped once so it advances. ExitParameter above runs before
            // either path.
            if(CSInvestigateMapScreen.mEventCompleteFlag == true)
            {
                // 調査マップ画面に戻る
                CSVerticalMapSpotListScreen.mNextSpotFlag = false;
                CSTransit.Transition(TransitionID.investigateMap);
            }
            else
            {
                CSTransit.Transition(TransitionID.adv);
                // ADV画面描画内で次ADV開始なかったらマップスポット一覧画面に遷移させる
                ((CSADVScreen)(CSCommonScreen.mCommonScreenDic[TransitionID.adv])).ADVTapAction(null);
            }

        }
        else
        {
            // After a loss with the event complete, message box 27 is shown and no transition
            // happens here; otherwise the ADV screen is shown and advanced just as after a win.
            if(CSInvestigateMapScreen.mEventCompleteFlag == true)
            {
                ((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 27);
            }
            else
            {
                CSTransit.Transition(TransitionID.adv);
                ((CSADVScreen)(CSCommonScreen.mCommonScreenDic[TransitionID.adv])).ADVTapAction(null);
            }
        }
    }
}
