/*
 * Builds a readable battle log from a list of BattleInfo entries. The first entry becomes a
 * battle-start header with map position and a roster of both teams. Each later entry becomes one
 * attack or skill record, and a final slot sums up the result, the player team's stats after
 * battle and the drops. Each record goes into its own slot of mMessage, rosters go into
 * mStatusMessage, and all text is also joined into mFileExport. OtherData is the shared helper
 * that appends numeric details and current rosters to the slot being filled, and the joined log is
 * written to a file when CSBaseParam.CreateAtlasFlag is set.
 */
using System.Collections.Generic;
using System;

//  Battle用通知コンストラクタ
//---------------------------------
public class CSBattleMessage : CSMessage
{
    /// <summary>
    /// Each BattleInfo fills exactly one slot and the closing summary fills one more, so Count * 2
    /// slots cover them all; the summary writes to slot messageIndex after the loop, so the list
    /// needs at least one entry.
    /// </summary>
    public CSBattleMessage( List<BattleInfo> battleList )
    {
        int index;
        int teamUnitEnemyInfoCount;             //  敵チームの数
        int teamUnitUserInfoCount;              //  自チームの数
        // userInfo serves only as the object GetUnitInfo is called on in the summary loop.
        UnitUserInfo userInfo = new UnitUserInfo();

        // mFileExport starts empty and grows by appending, in the same order the slots are filled.
        mFileExport = string.Empty;

        mMessage = new string[ battleList.Count * 2 ];
        mStatusMessage = new string[ battleList.Count * 2 ];

        // messageIndex is the next slot to fill; it advances once per BattleInfo and once more for
        // the summary.
        int messageIndex = 0;

        try
        {
            foreach( BattleInfo info in battleList )
            {
                // status holds one roster line per unit, user units first and enemy units after;
                // the user count plus the enemy slots written must stay within these eight
                // entries.
                string[] status = new string[8];
                int teamLength = info.mTeamUnitUserInfo.Count;
	
 		        // The loop stops at the first unit whose mUUID is zero or negative, so any units
 		        // after it are not listed.
 		        for ( index = 0; index < teamLength; index++ )
		        {
			        //  ユニットが存在しないならBreak
                    if(info.mTeamUnitUserInfo[index].mUUID <= 0)
                    {
                        break;
                    }
			        int uuid = info.mTeamUnitUserInfo[index].mUUID;
			        int uid = info.mTeamUnitUserInfo[index].mUID;
			        // The lookup key joins the UUID with the UID padded to five digits, e.g. UUID
			        // 12 and UID 345 give "12" + "00345" = "1200345"; OtherData builds keys the
			        // same way.
			        string newkey = uuid.ToString() + uid.ToString("D5");
			        // HP is shown as mHp + mHpBase + mMHp and every other stat as base plus
			        // modifier, padded to four digits (95 becomes "0095"); critical and miss show
			        // the operator string followed by the value to four decimals, so each
			        // dictionary needs an entry for this key.
			        status[index] = "ID" + index + "\t / UID:" + info.mTeamUnitUserInfo[index].mUID
				        + "\t / UUID:" + info.mTeamUnitUserInfo[index].mUUID.ToString("D5") 
				        + "\t / Name:" + info.mTeamUnitUserInfo[index].mCharNameShort + "(" + info.mTeamUnitUserInfo[index].mUnitName + ")"
				        + "\t / 属性:" + info.mTeamUnitUserInfo[index].mAttribute.ToString()
				        + "\t / LV:" + info.mTeamUnitUserInfo[index].mLv.ToString("D3")
				        + "\t / HP:" + ( info.mTeamUnitUserInfo[index].mHp + ( info.mTeamUnitUserInfo[index].mHpBase + info.mTeamUnitUserInfo[index].mMHp ) ).ToString("D4")
				        + "\t / DEF:" + ( info.mTeamUnitUserInfo[index].mDefBase + info.mTeamUnitUserInfo[index].mDef ).ToString("D4")
				        + "\t / STR:" + ( info.mTeamUnitUserInfo[index].mStrBase + info.mTeamUnitUserInfo[index].mStr ).ToString("D4")
				        + "\t / DEX:" + ( info.mTeamUnitUserInfo[index].mDexBase + info.mTeamUnitUserInfo[index].mDex ).ToString("D4")
				        + "\t / SPD:" + ( info.mTeamUnitUserInfo[index].mSpdBase + info.mTeamUnitUserInfo[index].mSpd ).ToString("D4")
				        + "\t / LUC:"  + ( info.mTeamUnitUserInfo[index].mLucBase + info.mTeamUnitUserInfo[index].mLuc ).ToString("D4")
				        + "\t / 会心補正:" + info.mSkillEffectCriticalOperatorDic[newkey]  + info.mSkillEffectCriticalDic[newkey].ToString("F4")
				        + "\t / ミス補正:" + info.mSkillEffectMissOperatorDic[newkey]  + info.mSkillEffectMissDic[newkey].ToString("F4")
				        + "\n";
		        }
		
		        teamUnitEnemyInfoCount = info.mTeamUnitEnemyInfo.Count;
		
		        for ( index = 0; index < teamUnitEnemyInfoCount; index++ )
		        {
			        //  ユニットが存在しないならBreak
                    if(info.mTeamUnitEnemyInfo[index].mUUID <= 0)
                    {
                        break;
                    }
			
			        int uuid = info.mTeamUnitEnemyInfo[index].mUUID;
			        int uid = info.mTeamUnitEnemyInfo[index].mUID;
			        string newkey = uuid.ToString() + uid.ToString("D5");
			        // Enemy lines start at teamLength, the full user list count rather than the
			        // number actually written, so slots skipped after an early break stay null and
			        // add nothing when joined below.
			        status[teamLength + index] = "EID" + index + "\t / UID:" + info.mTeamUnitEnemyInfo[index].mUID
				        + "\t / UUID:" + info.mTeamUnitEnemyInfo[index].mUUID.ToString("D5") 
				        + "\t / Name:" + info.mTeamUnitEnemyInfo[index].mCharNameShort + "(" + info.mTeamUnitEnemyInfo[index].mUnitName  + ")"
				        + "\t / 属性:" + info.mTeamUnitEnemyInfo[index].mAttribute.ToString()
				        + "\t / LV:" + info.mTeamUnitEnemyInfo[index].mLv.ToString("D3")
				        + "\t / HP:" + ( info.mTeamUnitEnemyInfo[index].mHp + ( info.mTeamUnitEnemyInfo[index].mHpBase + info.mTeamUnitEnemyInfo[index].mMHp ) ).ToString("D4")
				        + "\t / DEF:" + ( info.mTeamUnitEnemyInfo[index].mDefBase + info.mTeamUnitEnemyInfo[index].mDef ).ToString("D4")
				        + "\t / STR:" + ( info.mTeamUnitEnemyInfo[index].mStrBase + info.mTeamUnitEnemyInfo[index].mStr ).ToString("D4")
				        + "\t / DEX:" + ( info.mTeamUnitEnemyInfo[index].mDexBase + info.mTeamUnitEnemyInfo[index].mDex ).ToString("D4")
				        + "\t / SPD:" + ( info.mTeamUnitEnemyInfo[index].mSpdBase + info.mTeamUnitEnemyInfo[index].mSpd ).ToString("D4")
				        + "\t / LUC:"  + ( info.mTeamUnitEnemyInfo[index].mLucBase + info.mTeamUnitEnemyInfo[index].mLuc ).ToString("D4")
				        + "\t / 会心補正:" + info.mSkillEffectCriticalOperatorDic[newkey]  + info.mSkillEffectCriticalDic[newkey].ToString("F4")
				        + "\t / ミス補正:" + info.mSkillEffectMissOperatorDic[newkey]  + info.mSkillEffectMissDic[newkey].ToString("F4")
				        + "\n";
		        }
		
		        mStatusMessage[messageIndex] = "戦闘参加者\n";
					
		        // index is reused here as the total number of roster slots to join.
		        index = teamLength + teamUnitEnemyInfoCount;
		        for( int i = 0; i < index; i++)
		        {
			        mStatusMessage[messageIndex] += status[i];
		        }
		
		        // Only the first entry produces the header; its own attack fields are never
		        // written to the log.
		        if( messageIndex == 0 )
		        {
			        mMessage[messageIndex] += "--------------------------------------------------\n";
			
			        mMessage[messageIndex] += "戦闘開始(" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")  + "(システム時間))\n";
			
			        // Chapter and area come from mMapAreaID, e.g. 1023 gives 1023/10 - 100 = 2 for
			        // the chapter and 1023 % 10 = 3 for the area; the subtraction is integer math
			        // done before the string is appended, because + runs left to right.
			        mMessage[messageIndex] += CSBaseParam.mMapAreaID/10 - 100 + "章\n";
			
			        mMessage[messageIndex] += "エリアID:" + CSBaseParam.mMapAreaID%10 + "\n";

			        // The spot ID splits into two coordinates, e.g. 512 gives (512/100, 512%100) =
			        // (5, 12).
			        mMessage[messageIndex] += "スポットPos:("
				        + CSBaseParam.mMapSpotID/100 + ", " + CSBaseParam.mMapSpotID%100 + ")\n";

			        mMessage[messageIndex] += "--------------------------------------------------\n";

			        // Only the first slot's roster goes into mFileExport; rosters of later entries
			        // stay in mStatusMessage alone.
			        mFileExport += mMessage[messageIndex] + "\n" + mStatusMessage[messageIndex] + "\n";

			        messageIndex++;			
		        }
		        else
		        {
                    // Skill uses and plain attacks get different layouts, but both end with
                    // OtherData and then advance messageIndex.
                    if( info.mAttackType == AttackType.skill )
                    {
                        SkillInfo skillInfo = new SkillInfo();
                        // The skill's name and comment are looked up from CSBaseParam.mSkillInfo
                        // by the entry's skill ID.
                        skillInfo = skillInfo.GetSkillInfo( CSBaseParam.mSkillInfo, info.mSkillID );

                        // Targets fa and ea are reported as All and read no single defender; the
                        // other branch names the defender at mDefenderUnitIndex, which must be a
                        // valid index there.
                        if( info.mSkillTargetType == SkillTargetType.fa || 
                            info.mSkillTargetType == SkillTargetType.ea )
                        {
                            // The slot is set with = before OtherData appends to it, so
                            // OtherData's text always follows this header.
                            mMessage[messageIndex] = "\n----------\n\n"
                                                        + "スキル使用ユニット:(UUID:" + info.mAttackerUnit.mUUID.ToString("D5") + ")" + info.mAttackerUnit.mCharNameShort + ", \n"
                                                        + "スキル対象:All(" + System.Enum.GetName( typeof(AttackType), info.mAttackType)
                                                        + ", " + System.Enum.GetName( typeof(SkillTargetType), info.mSkillTargetType) + "), \n"
                                                        + "使用スキル:" + skillInfo.mName + "(" + skillInfo.mComment + "), \n\n";
                                                    
                            OtherData( info, messageIndex );

                            mFileExport += mMessage[messageIndex];

                            messageIndex++;            
                        }
                        else
                        {
                            mMessage[messageIndex] = "\n----------\n\n"
                                                    + "スキル使用ユニット:(UUID:" + info.mAttackerUnit.mUUID.ToString("D5") + ")" + info.mAttackerUnit.mCharNameShort + ", \n"
                                                    + "スキル対象ユニット:(UUID:" + info.mDefenderUnit[info.mDefenderUnitIndex].mUUID.ToString("D5")
                                                    + ")" + info.mDefenderUnit[info.mDefenderUnitIndex].mCharNameShort + "(" + System.Enum.GetName( typeof(AttackType), info.mAttackType)
                                                    + ", " + System.Enum.GetName( typeof(SkillTargetType), info.mSkillTargetType) + "), \n"
                                                    + "使用スキル:" + skillInfo.mName + "(" + skillInfo.mComment + "), \n\n";
                                                    
                            OtherData( info, messageIndex );

                            mFileExport += mMessage[messageIndex];

                            messageIndex++;
                        }                        
                    }
                    else
                    {
                        // A plain attack lists attacker ATK, defender DEF, damage and the
                        // defender's HP, computed with the same HP sum as the roster lines.
                        string attackMessage = "攻撃ユニット:(UUID:" + info.mAttackerUnit.mUUID.ToString("D5") + ")" + info.mAttackerUnit.mCharNameShort
                                                + " / ATK:" + info.mAttackValue + ", \n"
                                                + "防御ユニット:(UUID:" + info.mDefenderUnit[info.mDefenderUnitIndex].mUUID.ToString("D5")
                                                + ")" + info.mDefenderUnit[info.mDefenderUnitIndex].mCharNameShort + " / DEF:" + info.mDefenderValue + ", \n"
                                                + "ダメージ:" + info.mDamage + "(" + System.Enum.GetName( typeof(AttackType), info.mAttackType)
                                                + "), \n"
                                                + "防御ユニットHP:"
                                                + (info.mDefenderUnit[info.mDefenderUnitIndex].mHp + ( info.mDefenderUnit[info.mDefenderUnitIndex].mHpBase +
                                                info.mDefenderUnit[info.mDefenderUnitIndex].mMHp )) + "\n\n";

                        mMessage[messageIndex] = "\n----------\n\n" + attackMessage;
                        OtherData( info, messageIndex );

                        mFileExport += mMessage[messageIndex];
    			        messageIndex++;
                    }
			        teamUnitEnemyInfoCount = info.mTeamUnitEnemyInfoCount;
			        teamUnitUserInfoCount = info.mTeamUnitUserInfoCount;		
		        }
            }
        }
        finally
        {
        }
		
        // The summary slot follows the last battle record.
        mMessage[messageIndex] = "\n----------\n\n" + "戦闘終了";
	
	    // Any result other than win or lost is reported as Draw.
	    if( CSBaseParam.mLastBattleResult == LastBattleResultType.win )
        {
		    mMessage[messageIndex] += "(Win)\n";
        }
	    else if( CSBaseParam.mLastBattleResult == LastBattleResultType.lost )
        {
		    mMessage[messageIndex] += "(Lost)\n";
        }
	    else
        {
		    mMessage[messageIndex] += "(Draw)\n";
        }
	
	    // This roster comes from CSBaseParam.mTeamUserUUID and CSBaseParam.mUnitUserInfo, not from
	    // the battle entries.
	    int count = CSBaseParam.mTeamUserUUID.Count;
	
	    UnitUserInfo tempInfo; 
	    EquipBaseInfo equipBaseInfo;
	    UnitUserInfo tempMaxInfo;
	
	    for( int i = 0; i < count; i++ )
	    {
		    tempInfo = userInfo.GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[i] );
		
		    tempMaxInfo = new UnitUserInfo();
		    equipBaseInfo = new EquipBaseInfo();
		
		    // tempMaxInfo is passed to GetEquipInfo, and its mMHp is added into the HP shown
		    // below.
		    equipBaseInfo.GetEquipInfo( CSBaseParam.mEquipBaseInfo, tempInfo, tempMaxInfo );
		
		    // Stamina is shown as mEnergy + 100, e.g. an mEnergy of -30 prints 70.
		    mMessage[messageIndex] += "ID" + i + "\t / UID:" + tempInfo.mUID
				    + "\t / UUID:" + tempInfo.mUUID.ToString("D5") 
				    + "\t / Name:" + tempInfo.mCharNameShort + "(" + tempInfo.mUnitName + ")"
				    + "\t / 属性:" + tempInfo.mAttribute.ToString()
				    + "\t / LV:" + tempInfo.mLv.ToString("D3")
				    + "\t / HP:" + ( tempInfo.mHp + ( tempInfo.mHpBase + tempInfo.mMHp + tempMaxInfo.mMHp ) ).ToString("D4")
				    + "\t / スタミナ:" + ( tempInfo.mEnergy + 100 ).ToString()
				    + "\t / 経験値:" + tempInfo.mExp; 

		    // Only units whose HP total is above zero get the mEnemyExp gain marker; others end
		    // with a plain newline.
		    if( tempInfo.mHp + ( tempInfo.mHpBase + tempInfo.mMHp + tempMaxInfo.mMHp ) > 0 )
            {              
                mMessage[messageIndex] += "(↑" + CSBaseParam.mEnemyExp + ")\n";
            }                       
            else
            {                        
                mMessage[messageIndex] += "\n";
            }			
	    }

        mMessage[messageIndex] +="\n";
	
	    // Drops are read from the static DropItemInfo.DropItemInfoDic, not from the battle
	    // entries.
	    int dicCount = DropItemInfo.DropItemInfoDic.Count;
	
	    if( dicCount > 0 )
	    {
		    mMessage[messageIndex] += "ドロップアイテム\n";
		    int num = 0;
		
		    foreach(List<DropItemInfo> tempDropItemInfo in DropItemInfo.DropItemInfoDic.Values)
		    {
			    foreach(DropItemInfo dropItemInfo in tempDropItemInfo)
			    {
				    // The first element of each list sets the type for every element in it; types
				    // other than item and unit are skipped and take no number.
				    if(tempDropItemInfo[0].mItemType == ItemType.item)
                    {
					    ItemBaseInfo tempItemBaseInfo = new ItemBaseInfo();
					    tempItemBaseInfo = tempItemBaseInfo.GetItemBaseInfo( CSBaseParam.mItemBaseInfo, dropItemInfo.mDropItemID );
                        mMessage[messageIndex] += "No." + num + "\t / ItemID:" + dropItemInfo.mDropItemID  +  "\t / Name:" + tempItemBaseInfo.mName 
                            + "(+" + dropItemInfo.mDropItemCount + ")\n";
				    
                        // num is shared across all lists, so listed drops are numbered 0, 1, 2 and
                        // on through the whole section.
                        ++num;
                    }
					else if(tempDropItemInfo[0].mItemType == ItemType.unit)
					{
						UnitBaseInfo item = new UnitBaseInfo();
						item = item.GetUnitBaseInfo( CSBaseParam.mUnitBaseInfo, dropItemInfo.mDropItemID );
                        mMessage[messageIndex] += "No." + num + "\t / UnitID:" + dropItemInfo.mDropItemID  +  "\t / Name:" + item.mCharName
                            + "(+" + dropItemInfo.mDropItemCount + ")\n";
				
                        ++num;
					}
					
			    }
						
		    }
        }
	    else
	    {
		    mMessage[messageIndex] += "ドロップアイテム:無し\n";
	    }

        mFileExport += mMessage[messageIndex];
	
	    ++messageIndex;
	
	    // mMessageIndexCount is the number of filled slots, e.g. three battle entries fill slots 0
	    // to 2 and the summary fills slot 3, giving 4.
	    mMessageIndexCount = messageIndex;
	    // mMessageIndex is set back to 0 after all slots are filled.
	    mMessageIndex = 0;
    
        // Trailing blank lines are appended to mFileExport before it is written.
        mFileExport += "\n\n\n";
        if(CSBaseParam.CreateAtlasFlag)
        {
            // The joined log is exported only when CreateAtlasFlag is set.
            CSFile.ExportLogFile(mFileExport, "BattleLog_txt.bytes");
        }
    }

    /// <summary>
    /// Holds one roster per battle slot, each written for its entry; the summary slot gets none.
    /// </summary>
    public string[] mStatusMessage { get; set; }

    /// <summary>
    /// Accumulates the log text in the order slots are filled; the constructor passes it to
    /// CSFile.ExportLogFile.
    /// </summary>
    public string mFileExport
    {
        get;
        set;
    }

    /// <summary>
    /// Appends the numeric details and both team rosters to mMessage[messageIndex]; the caller must
    /// assign the slot first, since everything here is added with +=.
    /// </summary>
    private void OtherData(BattleInfo temp, int messageIndex )
    {
		mMessage[messageIndex] += "攻撃者の攻撃力:" + temp.mAttackValue.ToString("F4") 
				+ "\n防御者の防御力:" + temp.mDefenderValue.ToString("F4") + "\nダメージ:" + 
				temp.mDamage.ToString("D4") + "\n攻撃種別:"+ temp.mAttackType.ToString() + "\nスキルID:"
                                + temp.mSkillID.ToString("D5") + "\nスキル種別:" + temp.mSkillTargetType.ToString() + "\n";

        // The skill-effect section is written only when the operator array exists, and it needs at
        // least eight entries: indices 0 to 5 for the stats, 6 for critical and 7 for miss.
        if(temp.mSkillEffectOperator != null)
        { 
            mMessage[messageIndex] += "スキルによるHP変化(" + temp.mSkillEffectOperator[0].ToString()+ "):" + temp.mSkillEffectHp.ToString("F4") 
                + "\nスキルによるDef変化(" + temp.mSkillEffectOperator[1].ToString()+ "):" + temp.mSkillEffectDef.ToString("F4") 
                + "\nスキルによるStr変化(" + temp.mSkillEffectOperator[2].ToString()+ "):" + temp.mSkillEffectStr.ToString("F4") 
                + "\nスキルによるDex変化(" + temp.mSkillEffectOperator[3].ToString()+ "):" + temp.mSkillEffectDex.ToString("F4") 
                + "\nスキルによるSpd変化(" + temp.mSkillEffectOperator[4].ToString()+ "):" + temp.mSkillEffectSpd.ToString("F4")
                + "\nスキルによるLuc変化(" + temp.mSkillEffectOperator[5].ToString()+ "):" + temp.mSkillEffectLuc.ToString("F4")
                + "\n";

            UnitUserInfo defender; 
            // A negative defender index falls back to the first defender, so a key can still be
            // built.
            if(temp.mDefenderUnitIndex < 0)
            {
                defender = temp.mDefenderUnit[0];
            }
            else
            {
                defender = temp.mDefenderUnit[temp.mDefenderUnitIndex];
            }

            float critical = 0f;
            string criticalOperator = "0";
            float miss = 0f;
            string missOperator = "0";
            string newkey =  defender.mUUID.ToString() + defender.mUID.ToString("D5");
                
            // An operator of "0" leaves the printed defaults "0" and 0f; the defender's dictionary
            // entries are read only when the operator is not "0".
            if(temp.mSkillEffectOperator[6] != "0")
            {
                criticalOperator =  temp.mSkillEffectCriticalOperatorDic[newkey];
                critical =  temp.mSkillEffectCriticalDic[newkey];
            }

            if(temp.mSkillEffectOperator[7] != "0")
            {
                missOperator =  temp.mSkillEffectMissOperatorDic[newkey];
                miss =  temp.mSkillEffectMissDic[newkey];
            }

            mMessage[messageIndex] += "スキルによる会心率変化(" + criticalOperator + "):" + critical.ToString("F4")
				    + "\nスキルによるミス率変化(" + missOperator + "):" 
				    + miss.ToString("F4") + "\n";
        }
	
	    mMessage[messageIndex] += "\n";
    	
	    // The rosters use the same layout as the status lines in the constructor, so each attack
	    // record carries its own copy of both teams' current stats.
	    int count = temp.mTeamUnitUserInfo.Count;
	    int index;
	
	    for( index = 0; index < count; index++ )
	    {
		    UnitUserInfo tempInfo = temp.mTeamUnitUserInfo[index];
			
		    // As in the constructor, listing stops at the first unit with a UUID of zero or below.
		    if(tempInfo.mUUID <= 0)
            {
                break;
            }
		
		    int uuid = tempInfo.mUUID;
		    int uid = tempInfo.mUID;
		    string newkey = uuid.ToString() + uid.ToString("D5");
		    mMessage[messageIndex] += "ID" + index + "\t / UID:" + tempInfo.mUID
				    + "\t / UUID:" + tempInfo.mUUID.ToString("D5") 
				    + "\t / Name:" + tempInfo.mCharNameShort + "(" + tempInfo.mUnitName + ")"
				    + "\t / 属性:" + tempInfo.mAttribute.ToString()
				    + "\t / LV:" + tempInfo.mLv.ToString("D3")
				    + "\t / HP:" + ( tempInfo.mHp + ( tempInfo.mHpBase + tempInfo.mMHp ) ).ToString("D4")
				    + "\t / DEF:" + ( tempInfo.mDefBase + tempInfo.mDef ).ToString("D4")
				    + "\t / STR:" + ( tempInfo.mStrBase + tempInfo.mStr ).ToString("D4")
				    + "\t / DEX:" + ( tempInfo.mDexBase + tempInfo.mDex ).ToString("D4")
				    + "\t / SPD:" + ( tempInfo.mSpdBase + tempInfo.mSpd ).ToString("D4")
				    + "\t / LUC:"  + ( tempInfo.mLucBase + tempInfo.mLuc ).ToString("D4")
				    + "\t / 会心補正:" + temp.mSkillEffectCriticalOperatorDic[newkey]  + temp.mSkillEffectCriticalDic[newkey].ToString("F4")
				    + "\t / ミス補正:" + temp.mSkillEffectMissOperatorDic[newkey]  + temp.mSkillEffectMissDic[newkey].ToString("F4")
				    + "\n";
	    }

	    mMessage[messageIndex] +="\n";

	    count = temp.mTeamUnitEnemyInfo.Count;

	    // Enemy units are listed the same way, labelled EID with their own index starting at 0.
	    for( index = 0; index < count; index++ )
	    {
		    UnitUserInfo tempInfo = temp.mTeamUnitEnemyInfo[index];
                   
		    if(tempInfo.mUUID <= 0)
            {
                break;
            }
		
		    int uuid = tempInfo.mUUID;
		    int uid = tempInfo.mUID;
		    string newkey = uuid.ToString() + uid.ToString("D5");
		    mMessage[messageIndex] += "EID" + index + "\t / UID:" + tempInfo.mUID
				    + "\t / UUID:" + tempInfo.mUUID.ToString("D5") 
				    + "\t / Name:" + tempInfo.mCharNameShort + "(" + tempInfo.mUnitName + ")"
				    + "\t / 属性:" + tempInfo.mAttribute.ToString()
				    + "\t / LV:" + tempInfo.mLv.ToString("D3")
				    + "\t / HP:" + ( tempInfo.mHp + ( tempInfo.mHpBase + tempInfo.mMHp ) ).ToString("D4")
				    + "\t / DEF:" + ( tempInfo.mDefBase + tempInfo.mDef ).ToString("D4")
				    + "\t / STR:" + ( tempInfo.mStrBase + tempInfo.mStr ).ToString("D4")
				    + "\t / DEX:" + ( tempInfo.mDexBase + tempInfo.mDex ).ToString("D4")
				    + "\t / SPD:" + ( tempInfo.mSpdBase + tempInfo.mSpd ).ToString("D4")
				    + "\t / LUC:"  + ( tempInfo.mLucBase + tempInfo.mLuc ).ToString("D4")
				    + "\t / 会心補正:" + temp.mSkillEffectCriticalOperatorDic[newkey]  + temp.mSkillEffectCriticalDic[newkey].ToString("F4")
				    + "\t / ミス補正:" + temp.mSkillEffectMissOperatorDic[newkey]  + temp.mSkillEffectMissDic[newkey].ToString("F4")
				    + "\n";
	    }	
    }
}
