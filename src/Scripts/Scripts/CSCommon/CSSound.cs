/*
 * Plays background music and sound effects through two GameObjects that InitSound creates, so
 * InitSound must run before any play, stop or volume call. Each clip is loaded once by file name
 * and kept in a static dictionary. With CSBaseParam.CreateAtlasFlag it is loaded by
 * CSFile.SoundLoadRequest under "Sound/"; otherwise it comes from a synchronous CachingLoad
 * request against the "Sound" bundle. Volume comes from the USR_SOUND user setting, and
 * UpdateVolume flips it between on and off, saves it and applies it again. The remaining helpers
 * only build file names and pass them to BGMPlay or SEPlay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BGM・SE再生クラス
/// 音はアセットバンドル"Sound"(CreateAtlasFlag時はResourcesの"Sound/<ファイル名>")から読み込む
/// ファイル名:シナリオの#bgm/#seの名前、battle<bgmID 2桁>.mp3、se<GameObjectID>.mp3(ボタン・戦闘エフェクト)、result_<LastBattleResultType>.mp3 他
/// </summary>
public class CSSound
{
    // BGM用(AudioSource付き)
    public static GameObject mBGMObject;
    // SE用(AudioSource付き)
    private static GameObject mSEObject;
    // 読み込み済みの音
    private static Dictionary<string, AudioClip> mAudioClipDic = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 初期化
    /// </summary>
    public static IEnumerator InitSound()
    {
        mBGMObject = new GameObject("BGM");
        // Only the BGM source loops, so a track repeats until BGMStop or the next BGMPlay; the SE
        // source plays clips once.
        mBGMObject.AddComponent<AudioSource>().loop = true;
        mSEObject = new GameObject("SE");
        mSEObject.AddComponent<AudioSource>();
        SetVolume();
        yield return null;
    }

    // 音の読み込み
    private static AudioClip LoadSound(string fileName)
    {
        // A name is loaded at most once per run; whatever the loader returned is stored and handed
        // back on later calls without loading again.
        if (!mAudioClipDic.ContainsKey(fileName))
        {
            if (CSBaseParam.CreateAtlasFlag)
            {
                mAudioClipDic[fileName] = CSFile.SoundLoadRequest("Sound/" + fileName);
            }
            else
            {
                CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>().CachingSyncLoadRequest("Sound", 1,
                    new Dictionary<string, Func<AssetBundle, string, int>>() { { fileName, CachingLoad.CallbackSoundLoadRequest } });
                // The clip is read from the static CachingLoad.mAudioClip right after the
                // synchronous request, so this line has to stay after that call.
                mAudioClipDic[fileName] = CachingLoad.mAudioClip;
            }
        }
        return mAudioClipDic[fileName];
    }

    // 音量を反映(USR_SOUND 0.00:消音)
    private static void SetVolume()
    {
        // BGM is scaled by DEFAULT_BGM_VOLUME and SE gets the setting as is: "1.00" gives SE 1 and
        // BGM DEFAULT_BGM_VOLUME, and "0.00" silences both.
        float volume = float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]);
        mBGMObject.GetComponent<AudioSource>().volume = CSBaseParam.DEFAULT_BGM_VOLUME * volume;
        mSEObject.GetComponent<AudioSource>().volume = volume;
    }

    /// <summary>
    /// サウンドのON/OFFを切り替えて保存する
    /// </summary>
    public static void UpdateVolume()
    {
        // Any value at or below 0 counts as off and becomes "1.00"; any positive value, e.g.
        // "0.50", becomes "0.00", so a toggle never keeps a partial volume.
        if (float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]) <= 0)
        {
            CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND] = "1.00";
        }
        else
        {
            CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND] = "0.00";
        }
        new UserConfigInfo().SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");
        SetVolume();
    }

    /// <summary>
    /// This always replaces the clip and starts from the beginning, even if the same file is
    /// already playing.
    /// </summary>
    public static void BGMPlay(string fileName)
    {
        AudioSource audioSource = mBGMObject.GetComponent<AudioSource>();
        audioSource.clip = LoadSound(fileName);
        audioSource.Play();
    }

    public static void BGMStop()
    {
        mBGMObject.GetComponent<AudioSource>().Stop();
    }

    // 戦闘BGM(SpotEnemyInfoのbgmID)
    public static void BattleBGMPlay(int bgmID)
    {
        // "D2" pads to two digits: bgmID 3 gives "battle03.mp3", and 123 gives "battle123.mp3".
        BGMPlay("battle" + bgmID.ToString("D2") + ".mp3");
    }

    public static void SEPlay(string fileName)
    {
        // PlayOneShot lets effects overlap on the one SE source, and BGMStop does not stop them.
        mSEObject.GetComponent<AudioSource>().PlayOneShot(LoadSound(fileName));
    }

    // GameObjectごとのSE(ボタン・戦闘エフェクト)
    public static void SEPlayGameObjectID(int gameObjectID)
    {
        // No padding here: ID 5 gives "se5.mp3".
        SEPlay("se" + gameObjectID + ".mp3");
    }

    // 戦闘結果のSE
    public static void BattleResultSEPlay(LastBattleResultType lastBattleResult)
    {
        // The enum value's ToString supplies the name, so a named member gives "result_<member
        // name>.mp3", and a value with no named member gives its number.
        SEPlay("result_" + lastBattleResult + ".mp3");
    }

    public static void MixStartSEPlay()      { SEPlay("mixstart.mp3"); }
    public static void GouseiSEPlay()        { SEPlay("gousei.mp3"); }
    public static void SuccessSEPlay()       { SEPlay("success.mp3"); }
    public static void GreatSuccessSEPlay()  { SEPlay("greatsuccess.mp3"); }
    public static void FailureSEPlay()       { SEPlay("failure.mp3"); }
    public static void MissionStartSEPlay()  { SEPlay("missionstart.mp3"); }
}
