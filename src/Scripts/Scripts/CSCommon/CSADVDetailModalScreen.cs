/*
 * Drives the ADV detail modal. OnInit loads a background sprite named after the detail ID into the
 * shared ADVDetail effect object and sets the Animator's start flag. OnTurnDown only sets
 * mTurnDownFlag. OnStartZoomOutAnimation swaps the two Animator flags to play the exit, and
 * OnAnimationFinish clears both flags and hides the ADVDetail effect.
 */
using UnityEngine;

/// <summary>
/// ADV詳細画面クラス
/// </summary>
/// <remarks>旧CommonScreenAnimation使う用</remarks>
public class CSADVDetailModalScreen : MonoBehaviour
{
    /// <summary>
    /// 押下フラグを取得または設定します。
    /// </summary>
    /// <value>押下フラグ</value>
    public bool mTurnDownFlag { get; set; }

    /// <summary>
    /// 初期化
    /// </summary>
    public void OnInit(ADVDetailInfo advDetailInfo)
    {
        mTurnDownFlag = false;

        // Creates the advDetail atlas entry on first use; later calls reuse that entry and
        // overwrite its image name, e.g. ID 3 gives "background/3".
        if (CSBaseParam.mAtlasList.ContainsKey(AtlasType.advDetail) == false)
        {
            CSBaseParam.mAtlasList[AtlasType.advDetail] = new CSAtlas();
        }
        CSBaseParam.mAtlasList[AtlasType.advDetail].mADVDetailImageName = "background/" + advDetailInfo.mADVDetailID.ToString();

        Sprite texture =  CSSprite.CreateBackgroundSprite(CSBaseParam.mAtlasList[AtlasType.advDetail].mADVDetailImageName);

        // 画像を設定
        GameObject spriteGameObject = CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
        // The target sprite is the first child of the first child of the ADVDetail effect object.
        spriteGameObject.GetComponent<SpriteRenderer>().sprite = texture;
        spriteGameObject.GetComponent<SpriteRenderer>().sprite.name = texture.name;
        spriteGameObject.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        
        // エフェクト開始
        Animator animator = GetComponent<Animator>();
        animator.SetBool("transitFinish", false);
        // Both flags are written on each call; OnStartZoomOutAnimation reverses them and
        // OnAnimationFinish sets both to false.
        animator.SetBool("transitStart", true);  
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
    public void OnStartZoomOutAnimation()
    {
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

        CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].SetActive(false);
    }
}
