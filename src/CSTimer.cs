/*
 * Keeps a corrected clock. GetNowTime asks an NTP server over UDP for its transmit time, and
 * UpdateCompensationNowTime turns that into an offset from the device UTC clock.
 * GetCompensationNowTime then subtracts that offset on every later read. The offset, a mission
 * time and one further timestamp are static fields shared by all callers. SaveDateTimeInfo packs
 * the three into one user-config entry, and LoadDateTimeInfo restores them, with defaults for
 * parts that do not parse. Until one of the update or load methods runs, the offset is zero and
 * corrected time equals raw UTC.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

/**************************************************************/
/// <summary>
/// ① NTPに接続して時刻を取得する
/// SNTPの通信を実装
/// ------------------
/// ② GMT時刻と端末時刻の差を求める
/// ------------------
/// ③ 日本時間の５時０分到来タイミングを求める
/// ------------------
/// ④ ①と②の情報をユーザー情報に保存
/// また、最後にタイトル画面に移行した日時を取得し保存しておく
/// </summary>
/**************************************************************/
public class CSTimer
{

    //------------------------
    public static DateTime mDateTimeGMT;            //GMT
    public static TimeSpan mTimeSpanDifference;        //時刻差
    public static DateTime mDateTimeMission;        //ミッション更新日時(GMT)
    public static DateTime mDateTimeST;
    public static List<string> mNtpServer = new List<string>()
    {
        "ntp.jst.mfeed.ad.jp",
        "ntp.nict.jp",
        "time.nist.gov",
    };
    /// <summary>
    /// Index into mNtpServer of the server to ask next; GetNowTime advances it on failure and
    /// resets it to zero only on the message-box path.
    /// </summary>
    public static int mNtpServerIndex = 0;
    public static int mNtpPort = 123;

    // --------------------------------------------

    /*
     * NTPで時間を取得する
     * 
     */
    public static DateTime GetNowTime()
    {
        int NTP_PORT = mNtpPort;

        // NTP seconds count from this base; returning it unchanged is the failure signal that
        // UpdateCompensationNowTime compares against.
        var dtBase = new DateTime(1900, 01, 01);

        // NTPサーバーに送信するデータ
        var ntpRequestData = new byte[48];
        ntpRequestData[0] = 0x23;
        ntpRequestData[1] = 0x00;
        ntpRequestData[2] = 0x40;
        ntpRequestData[3] = 0xFA;

        // 受信エンドポイント
        var ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
        var udpClient = new UdpClient(ipEndPoint);

        //タイムアウト指定
        udpClient.Client.SendTimeout = 10000;
        // With 10000 ms timeouts, a silent server makes Receive throw after about ten seconds, and
        // the catch below moves on.
        udpClient.Client.ReceiveTimeout = 10000;

        byte[] receivedData;

        //接続テスト
        try
        {
            //通信処理
            udpClient.Send(ntpRequestData, ntpRequestData.Length, mNtpServer[mNtpServerIndex], NTP_PORT);
            receivedData = udpClient.Receive(ref ipEndPoint);
            udpClient.Close();

        }
        //タイムアウトエラーハンドリング
        catch (Exception e)
        {
            udpClient.Close();
            // Any failure tries the next server by recursion until the index has passed the list
            // count. After that, a self transition shows the error text and throws; any other
            // transition resets the index, shows a message box and returns the base value.
            if (mNtpServerIndex > mNtpServer.Count)
            {
                if (CSTransit.mTransitionID == TransitionID.self)
                {
                    //タスク 1726 - 処理中に「サーバーに接続できません。（通信エラー：01）」を表示する
                    CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "サーバに接続できません。(通信エラー:01)");
                    CSGameObject.SetActive(CSVocadol.mProgressTextGameObjectInfo.mGameObject, true);
                    throw new Exception("UDPエラー:" + e.ToString());
                }
                else
                {
                    mNtpServerIndex = 0;
                    //メンテナンス時間を表すメッセージボックスの表示
                    ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(
                        CSBaseParam.mMessageBoxInfo,
                        38
                        );
                    return dtBase;
                }
            }
            else
            {
                mNtpServerIndex++;
                return GetNowTime();
            }
        }

        // 4 byteずつ、(Transmit Timestamp)の送信元の時間
        var receivedDataState = new long[]
        {
               receivedData[40],
               receivedData[41],
               receivedData[42],
               receivedData[43],
        };

        //送信元の時間の値は、全部で64bit
        //先頭32bitは整数の値、後半32bitは少数の値（少数の値は今回つかわない）
        long _secondsData =
               receivedDataState[0] << 24
             | receivedDataState[1] << 16
             | receivedDataState[2] << 8
             | receivedDataState[3];

        // Bytes 40 to 43 are the big-endian whole seconds of the server's transmit timestamp; e.g.
        // bytes 0, 0, 1, 0 give 256 seconds past the base. The fraction bytes are not read, so the
        // result is truncated to the second.
        dtBase = dtBase.AddSeconds(_secondsData);
        return dtBase;
    }

    /*
     * 端末時刻から時刻差を引いた現在の時刻(GMT)を返す
     */
    public static DateTime GetCompensationNowTime()
    {
        var dtLocal = DateTime.UtcNow;
        // Example: if the last update found the device 45 s ahead of NTP, the offset is +45 s and
        // this returns UtcNow minus 45 s.
        var dtLocalGMT = dtLocal - mTimeSpanDifference;

        return dtLocalGMT;
    }

    /*
     * NTPの時刻と端末時刻の時刻差を更新する
     */
    public static bool UpdateCompensationNowTime()
    {
        DateTime dtLocal = DateTime.UtcNow;
        DateTime dtNtp = GetNowTime();
        // On failure, returns false and leaves both mDateTimeGMT and the stored offset unchanged.
        if (dtNtp.CompareTo(new DateTime(1900, 1, 1)) == 0) return false; //通信できていなければ更新しない

        //GMTの更新
        mDateTimeGMT = dtNtp;

        //だんだんずれていくので、よほどズレてない限りは更新しないようにした。　３０秒以上のずれならば更新　
        if (Math.Abs((dtLocal - mDateTimeGMT).TotalSeconds) > 30)
        {
            //時刻差を更新
            mTimeSpanDifference = dtLocal - mDateTimeGMT;
        }
        else
        {
            // Drifts of 30 s or less count as none: a device 20 s ahead gets a zero offset, while
            // one 31 s ahead gets a 31 s offset from the branch above.
            mTimeSpanDifference = new TimeSpan(0);
        }

        //通信に成功している
        return true;
    }

    /*
     * ３つの時刻をユーザー情報に保存しておく
     */
    public static void SaveDateTimeInfo()
    {
        string mDateTimeMissionString;
        // Values earlier than the cutoff, including the DateTime default, are written as "0";
        // others use the sortable "s" form.
        if (mDateTimeMission < new DateTime(2000, 1, 1)) mDateTimeMissionString = "0";
        else mDateTimeMissionString = mDateTimeMission.ToString("s");

        string mDateTimeSTString;
        if (mDateTimeST < new DateTime(2000, 1, 1)) mDateTimeSTString = "0";
        else mDateTimeSTString = mDateTimeST.ToString("s");

        // Offset, mission time and the other timestamp are joined by "::", e.g. "00:00:45::0::0";
        // LoadDateTimeInfo splits on the same separator.
        CSBaseParam.mUserConfigInfo[UserConfigType.USR_TIME] = 
            (mTimeSpanDifference.ToString() + "::" + 
             mDateTimeMissionString + "::" + 
             mDateTimeSTString);

        UserConfigInfo mUserConfigInfo = new UserConfigInfo();
        mUserConfigInfo.SaveUserConfigInfo(
            CSBaseParam.mUserConfigInfo, 
            "DataFile/User/UserConfigInfo_txt.bytes"
            );
    }

    /*
     * ユーザー情報をロードしておく
     */
    public static void LoadDateTimeInfo()
    {
        string mData = CSBaseParam.mUserConfigInfo[UserConfigType.USR_TIME];
        // Spaces and carriage returns are stripped before splitting; at least three segments are
        // needed, because indices 0 to 2 are read unconditionally.
        string[] mDataSplit = mData.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new string[] { "::" }, StringSplitOptions.None);

        TimeSpan mTimeSpan;
        if (TimeSpan.TryParse(mDataSplit[0], out mTimeSpan)) mTimeSpanDifference = mTimeSpan;
        else mTimeSpanDifference = new TimeSpan(0);

        DateTime mDateTime;
        if (DateTime.TryParse(mDataSplit[1], out mDateTime)) mDateTimeMission = mDateTime;
        else
        {
            TimeSpan mTimeSpan1 = new TimeSpan(1, 0, 0, 0);
            // An unparsable mission time becomes 04:59 on the previous day in the device's local
            // zone, converted to UTC. E.g. a corrected local time on day 10 gives day 9 at 04:59.
            // This uses the offset restored just above, so that step must come first.
            DateTime mTodayLocal = GetCompensationNowTime().ToLocalTime();
            mTodayLocal = mTodayLocal - mTimeSpan1;
            mDateTimeMission = new DateTime(mTodayLocal.Year, mTodayLocal.Month, mTodayLocal.Day, 4, 59, 0).ToUniversalTime();
        }

        DateTime mST;
        if (DateTime.TryParse(mDataSplit[2], out mST)) mDateTimeST = mST;
        else mDateTimeST = GetCompensationNowTime();
    }
}
