/*
 * Static helpers shared by the dictionary search screens. They apply the dictionary order and
 * enable flags kept in Program.p_config, decide whether a record's English headword matches one to
 * three search words, filter and pair the '|'-separated English and Japanese example strings, and
 * fill or clear a SrcWordInfo passed by ref. The three search words are handled as fixed slots:
 * GetInputCnt and GetFirstSrcWordIndex tell callers which slots hold text, and CheckPriorityOrder
 * relies on both. The product number is checked by ValidateProductKey. It is stored in the current
 * user's registry after EncodingFnc encrypts it with DES and encodes it as Base64, and
 * decodingFunction reads it back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Drarenor.Search;
using System.Collections;

namespace EDIC2
{
    class Edic2Function
    {
        /// <summary>
        /// Rebuilds the search order from a string such as "U_001$True|U_005$False". Each '|'
        /// segment holds a table name, then '$', then an enable flag that counts as on only when it
        /// is exactly "True". Names go into SearchingOrder in the given order, and the raw string
        /// is kept in Setting_OrderDics. Every segment needs a '$', or the arrDic[1] read throws.
        /// </summary>
        static public void ChangeOrderDic(string orderDic, bool totalDic)
        {
            bool use = false;
            Program.p_config.IsDicTotalSearch = totalDic;
            // Clearing first makes the new string replace the old order instead of adding to it.
            Program.p_config.SearchingOrder.Clear();
            string[] arrOrderDic, arrDic;

            arrOrderDic = orderDic.Split('|');
            for (int i = 0; i < arrOrderDic.Length; i++)
            {
                arrDic = arrOrderDic[i].Split('$');
                if (arrDic[1].Equals("True"))
                {
                    use = true;
                }
                else
                {
                    use = false;
                }

                Program.p_config.SearchingOrder.Add(arrDic[0]);
                // With per-dictionary selection, the flag is applied to the InfoTables entry of
                // the same name. A name with no matching entry is still added to the order but
                // changes no flag. U_015 also copies its flag into UseU015.
                if (!totalDic)
                {
                    for (int j = 0; j < Program.p_config.InfoTables.Length; j++)
                    {
                        if (Program.p_config.InfoTables[j].tableName == arrDic[0])
                        {
                            if (Program.p_config.InfoTables[j].tableName.Equals("U_015"))
                            {
                                Program.p_config.UseU015 = use;
                            }
                            Program.p_config.InfoTables[j].enable = use;
                            break;
                        }
                    }//end for
                }
                else
                {
                    // In total-search mode the flags in the string are ignored and tables are
                    // enabled by position, not by name. Segment i enables InfoTables[i], so
                    // InfoTables needs at least as many entries as the string has segments.
                    Program.p_config.InfoTables[i].enable = true;
                    Program.p_config.UseU015 = true;
                }
            }//end for
            Program.p_config.Setting_OrderDics = orderDic;
        }
        /// <summary>
        /// Turns a position into a 1-based row number with integer division, counting three
        /// positions per row in index mode and two otherwise. In index mode 0 to 2 give 1 and 7
        /// gives 7/3 + 1 = 3; in other modes 5 gives 5/2 + 1 = 3.
        /// </summary>
        static public int GetRowIndex(SearchMode srcMode, int index)
        {
            if (srcMode.Equals(SearchMode.index))
            {
                index = index / 3;
                index++;
            }
            else
            {
                index = index / 2;
                index++;
            }
            return index;
        }
        /// <summary>
        /// Resets the words, row id, row count, inter id and both flags. It leaves srcMode,
        /// srcArrMode, viewMode, rowIndex, orderDic and totalDic as they were.
        /// </summary>
        static public void ClearSrcWordInfo(ref SrcWordInfo srcWordInfo)
        {
            srcWordInfo.srcWord1 = string.Empty;
            srcWordInfo.srcWord2 = string.Empty;
            srcWordInfo.srcWord3 = string.Empty;
            srcWordInfo.rowCnt = 0;
            srcWordInfo.rowId = string.Empty;
            srcWordInfo.interId = 0;
            srcWordInfo.useHistory = false;
            srcWordInfo.useSearching = false;
        }//end ClearSrcWordInfo()

        /// <summary>
        /// Decides whether a record's English headword equals the search words exactly, not just
        /// contains them. The headword is lower-cased but the search words are compared as given,
        /// so upper-case input never matches here. Records whose Id starts with "015", when
        /// searched with a single word, also accept the four word forms. All other cases go through
        /// the word-order checks below. Id must have at least three characters.
        /// </summary>
        static public bool CheckPriorityOrder(ref EDictRecord record, string srcwd1, string srcwd2, string srcwd3)
        {
            #region Check

            bool ret = false;
            string srcSeq1 = string.Empty;
            string srcSeq2 = string.Empty;
            string srcComEngSeqTurn1 = string.Empty;
            string srcComEngSeqTurn2 = string.Empty;
            string enword = record.IndexEn.ToLower();
            string docid = record.Id.Substring(0, 3);
            // firstWordIndex is 0 when no slot is filled, so it only has meaning together with the
            // count from GetInputCnt.
            int firstWordIndex = Edic2Function.GetFirstSrcWordIndex(srcwd1, srcwd2, srcwd3);
            int input = Edic2Function.GetInputCnt(srcwd1, srcwd2, srcwd3);

            if (docid.Equals("015") && input.Equals(1) )
            {
                // Only one slot holds text here, so firstWordIndex picks it, with the default
                // branch covering slot 2. WordForm1 to WordForm4 are compared without
                // lower-casing, unlike the headword.
                switch (firstWordIndex)
                {
                    case 0:
                        if (enword.Equals(srcwd1))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm1.Equals(string.Empty) && record.WordForm1.Equals(srcwd1))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm2.Equals(string.Empty) && record.WordForm2.Equals(srcwd1))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm3.Equals(string.Empty) && record.WordForm3.Equals(srcwd1))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm4.Equals(string.Empty) && record.WordForm4.Equals(srcwd1))
                        {
                            ret = true;
                        }
                        break;
                    case 1:
                        if (enword.Equals(srcwd2))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm1.Equals(string.Empty) && record.WordForm1.Equals(srcwd2))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm2.Equals(string.Empty) && record.WordForm2.Equals(srcwd2))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm3.Equals(string.Empty) && record.WordForm3.Equals(srcwd2))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm4.Equals(string.Empty) && record.WordForm4.Equals(srcwd2))
                        {
                            ret = true;
                        }
                        break;
                    default:
                        if (enword.Equals(srcwd3))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm1.Equals(string.Empty) && record.WordForm1.Equals(srcwd3))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm2.Equals(string.Empty) && record.WordForm2.Equals(srcwd3))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm3.Equals(string.Empty) && record.WordForm3.Equals(srcwd3))
                        {
                            ret = true;
                        }
                        else if (!record.WordForm4.Equals(string.Empty) && record.WordForm4.Equals(srcwd3))
                        {
                            ret = true;
                        }
                        break;
                }
                return ret;
            }

            // Chosen by how many slots are filled. With no words, input - 1 is -1, no case runs
            // and the result is false.
            switch (input - 1)
            {
                case 0:
                    #region 1ive word of 3W
                    switch (firstWordIndex)
                    {
                        case 0:
                            if (enword == srcwd1)
                            {
                                ret = true;
                            }
                            break;
                        case 1:
                            if (enword == srcwd2)
                            {
                                ret = true;
                            }
                            break;
                        default:
                            if (enword == srcwd3)
                            {
                                ret = true;
                            }
                            break;
                    }
                    #endregion
                    break;
                case 1:
                    #region 2ive word of 3W
                    // If slot 0 is filled, the second word may be in slot 1 or slot 2, so both
                    // pairings and their reversals are tried. The pairing that uses the empty slot
                    // ends in a space, e.g. "take " when slot 2 is empty. For ("off", "", "take")
                    // the headword "take off" matches srcComEngSeqTurn2.
                    switch (firstWordIndex)
                    {
                        case 0:
                            srcSeq1 = srcwd1 + " " + srcwd2;
                            srcSeq2 = srcwd1 + " " + srcwd3;
                            srcComEngSeqTurn1 = srcwd2 + " " + srcwd1;
                            srcComEngSeqTurn2 = srcwd3 + " " + srcwd1;
                            if (enword == srcSeq1)
                            {
                                ret = true;
                            }
                            else if (enword == srcSeq2)
                            {
                                ret = true;
                            }
                            else if (enword == srcComEngSeqTurn1)
                            {
                                ret = true;
                            }
                            else if (enword == srcComEngSeqTurn2)
                            {
                                ret = true;
                            }
                            break;
                        // The first filled slot is 1, so the two words sit in slots 1 and 2 and
                        // only their two orders are tried.
                        default:
                            srcSeq1 = srcwd2 + " " + srcwd3;
                            srcSeq2 = srcwd3 + " " + srcwd2;
                            if (enword == srcSeq1)
                            {
                                ret = true;
                            }
                            else if (enword == srcSeq2)
                            {
                                ret = true;
                            }
                            break;
                    }
                    #endregion
                    break;
                case 2:
                    #region 3ive word of 3W
                    // Four of the six orders of three words are accepted: 1-2-3, 2-1-3, 3-2-1 and
                    // 1-3-2. The orders 2-3-1 and 3-1-2 return false.
                    srcSeq1 = srcwd1 + " " + srcwd2 + " " + srcwd3;
                    srcSeq2 = srcwd2 + " " + srcwd1 + " " + srcwd3;
                    srcComEngSeqTurn1 = srcwd3 + " " + srcwd2 + " " + srcwd1;
                    srcComEngSeqTurn2 = srcwd1 + " " + srcwd3 + " " + srcwd2;
                    if (enword == srcSeq1)
                    {
                        ret = true;
                    }
                    else if (enword == srcSeq2)
                    {
                        ret = true;
                    }
                    else if (enword == srcComEngSeqTurn1)
                    {
                        ret = true;
                    }
                    else if (enword == srcComEngSeqTurn2)
                    {
                        ret = true;
                    }
                    #endregion
                    break;
            }
            return ret;
            #endregion
        }

        /// <summary>
        /// Looks for compareWord among the trimmed entries of the list built by ArrangeExamples and
        /// returns the element right after the first exact match, trimmed. For an English match
        /// that is its paired Japanese text. With exampleEn "a|b" and exampleJp "x|y" the list is
        /// a, x, b, y, so "b" gives "y". No match gives an empty string.
        /// </summary>
        static public string SelectSameExampleJp(string exampleEn, string exampleJp, string compareWord)
        {
            string jp = string.Empty;
            ArrayList examples = Edic2Function.ArrangeExamples(exampleEn, exampleJp);
            for (int i = 0; i < examples.Count; i++)
            {
                if (compareWord == examples[i].ToString())
                {
                    jp = examples[i + 1].ToString();
                    break;
                }
            }
            return jp.Trim();
        }//end string SelectSameExampleJp
        /// <summary>
        /// Picks the Japanese text when the English text is empty or when key starts with "005",
        /// "007" or "009", and the English text otherwise. key needs at least three characters.
        /// </summary>
        static public string MakeLinkWord(string strEn, string strJp, string key)
        {
            string linkWord = string.Empty;
            string cp = key.Substring(0, 3);

            if (!strEn.Equals(string.Empty))
            {
                if (cp.Equals("005") ||
                    cp.Equals("007") ||
                    cp.Equals("009"))
                {
                    linkWord = strJp;
                }
                else
                {
                  linkWord = strEn;
                }
            }
            else
            {
                linkWord = strJp;
            }
            return linkWord;
        }
        /// <summary>
        /// Moves num by one in the given direction. Any other BackNext value returns num unchanged,
        /// and no bounds are applied, so the caller has to keep the result in range.
        /// </summary>
        static public int GetNextBackKey(int num, BackNext nextback)
        {
            int nextBackNum = num;
            switch (nextback)
            {
                case BackNext.back:
                    nextBackNum--;
                    break;
                case BackNext.next:
                    nextBackNum++;
                    break;
            }
            return nextBackNum;
        }

        /// <summary>
        /// Steps 49 back from interid and clamps at zero: 120 gives 71, while 30 gives 0 instead of
        /// -19.
        /// </summary>
        static public int GetFirstKey(int interid)
        {
            int firstKey = interid;
            firstKey = firstKey - 49;
            if (firstKey < 0)
            {
                firstKey = 0;
            }
            return firstKey;
        }
        /// <summary>
        /// Splits both strings on '|' and pairs them by position into a flat list en0, jp0, en1,
        /// jp1 and so on, each piece trimmed. exJp needs at least as many pieces as exEn, or the
        /// Japanese read goes out of range. Extra Japanese pieces are dropped.
        /// </summary>
        static public ArrayList ArrangeExamples(string exEn, string exJp)
        {
            ArrayList tempList = new ArrayList();
            string[] arrEn = exEn.Split('|');
            string[] arrJp = exJp.Split('|');

            for (int i = 0; i < arrEn.Length; i++)
            {
                tempList.Add(arrEn[i].Trim());
                tempList.Add(arrJp[i].Trim());
            }
            return tempList;
        }

        /// <summary>
        /// Builds names in the form ChangeOrderDic compares, e.g. "015" becomes "U_015".
        /// </summary>
        static public string GetTableName(string code)
        {
            return "U_" + code;
        }
        
        /// <summary>
        /// Uses the first three characters of the key to find the short name, e.g. a key starting
        /// "007" looks up "U_007" in HtEdic2DicShortName.
        /// </summary>
        static public string GetDicShortName(string key)
        {
            string code = key.Substring(0,3);
            string keyName = Edic2Function.GetTableName(code);
            keyName = Program.p_config.HtEdic2DicShortName[keyName].ToString();
            return keyName;
        }
        /// <summary>
        /// true selects index search and false selects example search. The enum is returned as its
        /// int value.
        /// </summary>
        static public int GetSearchMode(bool check)
        {
            int mode = (int)SearchMode.example;
            if (check)
            {
                mode = (int)SearchMode.index;
            }
            return mode;
        }
        /// <summary>
        /// The SetNowSrcWordInfo overloads each write a different subset of fields and leave the
        /// rest untouched. This one sets everything except useSearching.
        /// </summary>
        static public void SetNowSrcWordInfo(ref SrcWordInfo srcInfo, string word1, string word2, string word3, 
                                                                      SearchMode searchMode,
                                                                      SearchArrMode searchArrMode,
                                                                      HistoryMode viewMode,
                                                                      string rowId, int interId, int rowCnt, int rowIndex,
                                                                      string orderDic, bool totalDic, bool history)
        {
            srcInfo.srcWord1 = word1;
            srcInfo.srcWord2 = word2;
            srcInfo.srcWord3 = word3;
            srcInfo.srcMode = searchMode;
            srcInfo.srcArrMode = searchArrMode;
            srcInfo.viewMode = viewMode;
            srcInfo.rowId = rowId;
            srcInfo.interId = interId;
            srcInfo.rowCnt = rowCnt;
            srcInfo.rowIndex = rowIndex;
            srcInfo.orderDic = orderDic;
            srcInfo.totalDic = totalDic;
            srcInfo.useHistory = history;
        }
        /// <summary>
        /// Only the useSearching flag changes.
        /// </summary>
        static public void SetNowSrcWordInfo(ref SrcWordInfo srcInfo, bool useSearch)
        {
            srcInfo.useSearching = useSearch;
        }
        /// <summary>
        /// Updates the view mode, history flag and dictionary order settings only, keeping the
        /// words and row position.
        /// </summary>
        static public void SetNowSrcWordInfo(ref SrcWordInfo srcInfo, 
                                           HistoryMode viewMode,
                                           string orderDic, bool totalDic, bool history)
        {
            srcInfo.viewMode = viewMode;
            srcInfo.useHistory = history;
            srcInfo.orderDic = orderDic;
            srcInfo.totalDic = totalDic;
        }
        /// <summary>
        /// Updates everything except the three words, srcArrMode and useSearching.
        /// </summary>
        static public void SetNowSrcWordInfo(ref SrcWordInfo srcInfo,
                                           SearchMode srcMode,
                                           HistoryMode viewMode,
                                           string rowId, int interId, int rowCnt, int rowIndex, 
                                           string orderDic, bool totalDic, bool history)
        {
            srcInfo.srcMode = srcMode;
            srcInfo.viewMode = viewMode;
            srcInfo.rowId = rowId;
            srcInfo.interId = interId;
            srcInfo.useHistory = history;
            srcInfo.rowCnt = rowCnt;
            srcInfo.rowIndex = rowIndex;
            srcInfo.orderDic = orderDic;
            srcInfo.totalDic = totalDic;
        }
        /// <summary>
        /// Copies the words in order into the first three slots of RedSrcWordInfo, which needs at
        /// least three elements.
        /// </summary>
        static public void SaveRedWords(string srcwd1, string srcwd2, string srcwd3)
        {
            Program.p_config.RedSrcWordInfo[0] = srcwd1;
            Program.p_config.RedSrcWordInfo[1] = srcwd2;
            Program.p_config.RedSrcWordInfo[2] = srcwd3;
        }
        /// <summary>
        /// A negative total shows the searching message. A total of zero or more with a negative
        /// rowIndex shows only the result count. Otherwise both numbers are shown, e.g. (120, 5)
        /// gives the total 120 and the current position 5.
        /// </summary>
        static public string InputTsslblText(int rowTotalCnt, int rowIndex)
        {
            string retMes = string.Empty;

            if (rowTotalCnt < 0)
            {
                retMes = "検索中..";
            }
            else if (rowTotalCnt >= 0 && rowIndex < 0)
            {
                retMes = "検索結果: " + rowTotalCnt.ToString() + " 件";
            }
            else
            {
                retMes = "検索結果: " + rowTotalCnt.ToString() + " 件 のうち " + rowIndex.ToString() + " 件目";
            }
            return retMes;
        }
        /// <summary>
        /// Returns true if at least one word still has text after the listed separator and
        /// punctuation characters, including the half-width space, are trimmed from both ends. Only
        /// the ends are trimmed, so "a-b" is kept while "-~" counts as empty. A null word throws.
        /// </summary>
        static public bool ValidateSearchWords(string srcwd1, string srcwd2, string srcwd3)
        {
            char[] specialWord = { '・', '·', '~', '`', ' ', '-', '|', '_', '^', 'ー' };
            bool[] OkInput = new bool[3];
            bool ret = false;
            string[] paraWord = { srcwd1.Trim(specialWord),
                                  srcwd2.Trim(specialWord),
                                  srcwd3.Trim(specialWord)};

            for (int i = 0; i < 3; i++)
            {
                switch (paraWord[i])
                {
                    case "":
                        OkInput[i] = false;
                        break;
                    default:
                        OkInput[i] = true;
                        break;
                }//end switch
            }//end for

            if (OkInput[0] || OkInput[1] || OkInput[2])
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// UnicodeEncoding.GetBytes gives UTF-16 little-endian without a byte order mark, two bytes
        /// per char; ConvertByteArrayToString reverses it.
        /// </summary>
        static public byte[] ConvertStringToByteArray(string s)
        {
            return new System.Text.UnicodeEncoding().GetBytes(s);
        }
        /// <summary>
        /// ASCII encoding turns every non-ASCII character into '?'.
        /// </summary>
        static public byte[] ConvertStringToByteArrayA(string s)
        {
            return new System.Text.ASCIIEncoding().GetBytes(s);
        }
        /// <summary>
        /// Throws FormatException for text that is not valid Base64, which decodingFunction's catch
        /// handles.
        /// </summary>
        static public byte[] ConvertStringToByteArrayB(string s)
        {
            return System.Convert.FromBase64String(s);
        }
        static public string ConvertByteArrayToStringB(byte[] b)
        {
            return System.Convert.ToBase64String(b);
        }
        static public string ConvertByteArrayToString(byte[] b)
        {
            return System.Text.UnicodeEncoding.Unicode.GetString(b, 0, b.Length);
        }
        // 暗号化
        static public string EncodingFnc(string key)
        {
            // Turns key into UTF-16 bytes and encrypts them with DES. The DES key and IV are the
            // UTF-16 bytes of two fixed four-character strings, exactly the 8 bytes DES needs for
            // each. The result is returned as Base64. decodingFunction must use the same key, IV
            // and encodings to read it back.
            string ret = string.Empty;
            try
            {
                MemoryStream ms = new MemoryStream();
                string output = key;
                byte[] bytes = Edic2Function.ConvertStringToByteArray(output);
                //DESCryptoServiceProviderオブジェクトの作成
                System.Security.Cryptography.DESCryptoServiceProvider des =
                    new System.Security.Cryptography.DESCryptoServiceProvider();

                System.Security.Cryptography.ICryptoTransform encryptor =
                    des.CreateEncryptor(Edic2Function.ConvertStringToByteArray("1111"),
                                        Edic2Function.ConvertStringToByteArray("2222"));
                System.Security.Cryptography.CryptoStream cs =
                    new System.Security.Cryptography.CryptoStream(ms, encryptor,
                        System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(bytes, 0, bytes.Length);

                // FlushFinalBlock writes the last, padded block; without it the output is cut
                // short and will not decrypt.
                cs.FlushFinalBlock();
                cs.Close();
                // MemoryStream.ToArray still works after the CryptoStream has closed the
                // underlying stream, so the bytes are read after Close.
                byte[] encString = ms.ToArray();
                ms.Close();
                // 暗号化されたデータをbase64の文字列に変換する
                return Edic2Function.ConvertByteArrayToStringB(encString);

            }//end try
            catch (Exception ex)
            {
                int logBlk = (int)eBlk.BLK_GATE;
                int logLev = (int)eLevel.D_NORMAL;
                LogPrint.LogWriteLine((eBlk)logBlk, (eLevel)logLev, " : {0} \r\n {1} \r\n {2} \r\n {3}", 
                    ex.Message, ex.StackTrace, ex.Source, ex.InnerException);
                // On any failure the exception is logged and its message text is returned in place
                // of the Base64 result.
                return ex.Message;
            }//end catch(Excepiton ex)
        }//end private string EncodingFnc

        // 復号化
        static public string decodingFunction(string str)
        {
            // Reverses EncodingFnc: the Base64 text becomes bytes, is decrypted with the same DES
            // key and IV, and is read as UTF-16. Input that is not Base64, or that does not
            // decrypt with valid padding, lands in the catch, which logs and returns an empty
            // string.
            try
            {
                //暗号化されたデータ配列
                byte[] buf = Edic2Function.ConvertStringToByteArrayB(str);

                //DESCryptoServiceProviderオブジェクトの作成
                System.Security.Cryptography.DESCryptoServiceProvider des =
                    new System.Security.Cryptography.DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                System.Security.Cryptography.ICryptoTransform decryptor =
                    des.CreateDecryptor(Edic2Function.ConvertStringToByteArray("1111"),
                                        Edic2Function.ConvertStringToByteArray("2222"));

                System.Security.Cryptography.CryptoStream cs =
                    new System.Security.Cryptography.CryptoStream(ms, decryptor,
                    System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(buf, 0, buf.Length);

                cs.FlushFinalBlock();
                cs.Close();
                byte[] decString = ms.ToArray();
                ms.Close();
                return Edic2Function.ConvertByteArrayToString(decString);
            }//end try
            catch (Exception ex)
            {
                int logBlk = (int)eBlk.BLK_GATE;
                int logLev = (int)eLevel.D_NORMAL;
                LogPrint.LogWriteLine((eBlk)logBlk, (eLevel)logLev, " : {0} \r\n {1} \r\n {2} \r\n {3}", 
                    ex.Message, ex.StackTrace, ex.Source, ex.InnerException);
                return string.Empty;
            }//end catch
        }//end private string decodingFunction

        /// <summary>
        /// Accepts only a 25-character key whose first five characters are the product prefix. The
        /// remaining 20 characters match the 20 non-hyphen positions of the template. They are
        /// checked by the license library, set up with one "v" token fixed to "1" and an alphabetic
        /// checksum. Any other length or prefix returns false without calling the library.
        /// </summary>
        static public bool ValidateProductKey(string cdkey)
        {
            bool result = false;
            string product = string.Empty;
            string key = string.Empty;

            if (!cdkey.Length.Equals(25))
            {
                return result;
            }
            product = cdkey.Substring(0, 5);
            key = cdkey.Substring(5);

            if (product.Equals("EDIC2"))
            {
                LicenseKey.GenerateKey gen = new LicenseKey.GenerateKey();
                gen.LicenseTemplate = "xxxvx-xxxxx-xxxxx-xxxcc";
                gen.MaxTokens = 1;
                gen.AddToken(0, "v", LicenseKey.GenerateKey.TokenTypes.String, "1");
                gen.ChecksumAlgorithm = LicenseKey.Checksum.ChecksumType.Alphabetic2;
                gen.UseBase10 = false;
                gen.UseBytes = true;

                result = gen.DisassembleKey("v", key);
            }
            return result;
        }
        /// <summary>
        /// Reads the product number from a fixed subkey under HKEY_CURRENT_USER and returns an
        /// empty string when the subkey is missing. Convert.ToString turns a missing value (null)
        /// into an empty string. A value that fails to decrypt also comes back empty from
        /// decodingFunction.
        /// </summary>
        static public string ReadRegistry()
        {
            string ret = string.Empty;

            Microsoft.Win32.RegistryKey subKey
                = Microsoft.Win32.Registry.CurrentUser;
            subKey = subKey.OpenSubKey(@"Software\RenmeRio\E-DIC2", true);
            if (subKey == null)
            {
                return ret;
            }
            ret = Convert.ToString(subKey.GetValue("ProductNo"));
            if (!ret.Equals(string.Empty))
            {
                ret = Edic2Function.decodingFunction(ret);
            }
            return ret;
        }
        /// <summary>
        /// Encrypts product with EncodingFnc and stores it as ProductNo under the subkey
        /// ReadRegistry reads. CreateSubKey opens the subkey, creating it first if absent.
        /// </summary>
        static public void WriteRegistry(string product)
        {
            string pd = Edic2Function.EncodingFnc(product);
            Microsoft.Win32.RegistryKey subKey =
                Microsoft.Win32.Registry.CurrentUser;

            subKey = subKey.CreateSubKey(@"Software\RenmeRio\E-DIC2",
                Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

            subKey.SetValue("ProductNo", pd);
            subKey.Close();
        }
        /// <summary>
        /// Counts the slots holding a non-empty string. null and "" are skipped, but a string of
        /// spaces counts.
        /// </summary>
        static public int GetInputCnt(string word1, string word2, string word3)
        {
            int ret = 0;
            string[] paraWord = {   word1,
                                    word2,
                                    word3 };
            foreach (string word in paraWord)
            {
                if (word == null || word.Equals(""))
                    continue;
                ret++;
            }
            return ret;
        }
        /// <summary>
        /// Returns 0, 1 or 2 for the first slot with text, e.g. ("", "b", "c") gives 1. It also
        /// returns 0 when all three slots are empty.
        /// </summary>
        static public int GetFirstSrcWordIndex(string word1, string word2, string word3)
        {
            int ret = 0;
            string[] paraWord = {   word1,
                                    word2,
                                    word3 };

            for (int i = 0; i < paraWord.Length; i++)
            {
                if (paraWord[i] == null || paraWord[i].Equals(""))
                    continue;
                ret = i;
                break;
            }
            return ret;
        }
        /// <summary>
        /// Same scan as GetFirstSrcWordIndex, but returns the word itself, or an empty string when
        /// no slot is filled.
        /// </summary>
        static public string GetFirstSrcWord(string word1, string word2, string word3)
        {
            string ret = string.Empty;
            string[] paraWord = {   word1,
                                    word2,
                                    word3 };

            foreach (string word in paraWord)
            {
                if (word == null || word.Equals(string.Empty))
                    continue;
                ret = word;
                break;
            }
            return ret;
        }
        /// <summary>
        /// A word counts as English-like when Encoding.Default needs exactly one byte per
        /// character. On .NET Framework that is the system ANSI code page, so the result depends on
        /// the machine. Empty words have zero bytes and zero length, so they count as English-like.
        /// ("apple", "", "") gives Eng. On a Japanese code page, where each kana takes two bytes,
        /// ("apple", "りんご", "") gives Jpn, because only the first-word-only and all-three patterns
        /// give Eng. A null word throws.
        /// </summary>
        static public SearchWordLang CheckWordLanguage(string word1, string word2, string word3)
        {
            SearchWordLang ret;
            int cnt1 = System.Text.Encoding.Default.GetByteCount(word1);
            int cnt2 = System.Text.Encoding.Default.GetByteCount(word2);
            int cnt3 = System.Text.Encoding.Default.GetByteCount(word3);
            int length1 = word1.Length;
            int length2 = word2.Length;
            int length3 = word3.Length;
            bool en1 = false;
            bool en2 = false;
            bool en3 = false;

            if (cnt1 == length1)
            {
                en1 = true;
            }
            if (cnt2 == length2)
            {
                en2 = true;
            }
            if (cnt3 == length3)
            {
                en3 = true;
            }

            if (en1 && !en2 && !en3)
            {
                ret = SearchWordLang.Eng;
            }
            else if (en1 && en2 && en3)
            {
                ret = SearchWordLang.Eng;
            }
            else
            {
                ret = SearchWordLang.Jpn;
            }
            return ret;
        }
        /// <summary>
        /// Returns the example pairs that contain every non-empty search word, as a flat
        /// English-then-Japanese list. Each word is first looked for in the English example,
        /// case-insensitively and starting right after a space. A word not found there is then
        /// looked for in the Japanese example. exJp needs at least as many '|' pieces as exEn.
        /// </summary>
        static public ArrayList FindExamples(string exEn, string exJp, string srcWord1, string srcWord2, string srcWord3)
        {
            string enword;
            ArrayList retList = new ArrayList();
            string[] arrEn = exEn.Split('|');
            string[] arrJp = exJp.Split('|');
            int find1 = -1;
            int find2 = -1;
            int find3 = -1;
            string srcSeq1 = string.Empty;
            string srcSeq2 = string.Empty;
            string srcSeq3 = string.Empty;
            SearchEngine.Normalize(ref srcWord1);
            SearchEngine.Normalize(ref srcWord2);
            SearchEngine.Normalize(ref srcWord3);
            SearchEngine.kata2hira(ref srcWord1);
            SearchEngine.kata2hira(ref srcWord2);
            SearchEngine.kata2hira(ref srcWord3);

            // The leading space makes an English match begin at a word start. The word end is not
            // checked, so " cat" matches "the cat" and "category" but not "bobcat".
            if (srcWord1 != string.Empty)
            {
                srcSeq1 = " " + srcWord1;
            }
            if (srcWord2 != string.Empty)
            {
                srcSeq2 = " " + srcWord2;
            }
            if (srcWord3 != string.Empty)
            {
                srcSeq3 = " " + srcWord3;
            }

            for (int i = 0; i < arrEn.Length; i++)
            {
                // A space goes before the example too, so a search word at its very start can
                // match.
                enword = " " + arrEn[i];
                SearchEngine.Normalize(ref enword);

                if (srcSeq1 != string.Empty)
                {
                    find1 = enword.IndexOf(srcSeq1, 0, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    // An empty search word counts as found at position 0, so it never excludes a
                    // pair.
                    find1 = 0;
                }

                if (srcSeq2 != string.Empty)
                {
                    find2 = enword.IndexOf(srcSeq2, 0, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    find2 = 0;
                }

                if (srcSeq3 != string.Empty)
                {
                    find3 = enword.IndexOf(srcSeq3, 0, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    find3 = 0;
                }

                // enword is reused for the Japanese example, which passes through kata2hira and
                // Normalize like the search words.
                enword = arrJp[i];
                SearchEngine.kata2hira(ref enword);
                SearchEngine.Normalize(ref enword);

                // Only words missed in English are looked for here, without the leading space and
                // with the default culture-sensitive, case-sensitive IndexOf.
                if (find1 == -1)
                {
                    find1 = enword.IndexOf(srcWord1);
                }
                if (find2 == -1)
                {
                    find2 = enword.IndexOf(srcWord2);
                }
                if (find3 == -1)
                {
                    find3 = enword.IndexOf(srcWord3);
                }

                // A pair is kept only when all three words were found on one side or the other.
                if (find1 >= 0 && find2 >= 0 && find3 >= 0)
                {
                    retList.Add(arrEn[i]);
                    retList.Add(arrJp[i]);
                }
            }//end for

            return retList;
        }
        /// <summary>
        /// Sorts the positions in place into ascending order by swapping each later smaller value
        /// forward: [7, 2, 5] becomes [2, 7, 5] and then [2, 5, 7]. A single element returns at
        /// once, and an empty list skips the loops.
        /// </summary>
        static public void SetRangeOrderhyphen(ref IList<int> hyphenPosition)
        {
            int temp = 0;
            int count = hyphenPosition.Count;

            if (count.Equals(1))
            {
                return ;
            }
            else
            {
                for (int i = 0; i < count - 1; i++)
                {
                    for (int j = i; j < count; j++)
                    {
                        if (hyphenPosition[i] > hyphenPosition[j])
                        {
                            temp = hyphenPosition[i];
                            hyphenPosition[i] = hyphenPosition[j];
                            hyphenPosition[j] = temp;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sorts the three positions in finds ascending with compare-and-swap steps on pairs (0,1),
        /// (1,2) and (0,1). srcWords moves along so each word stays with its position, and on equal
        /// positions the longer word goes first. Example: finds [5, 2, 2] with words a, bb, ccc.
        /// Step one gives [2, 5, 2] with bb, a, ccc. Step two gives [2, 2, 5] with bb, ccc, a. The
        /// last tie then puts ccc before bb. Both arrays need at least three elements.
        /// </summary>
        static public void SetRangeOrderIndex(ref int[] finds, ref string[] srcWords)
        {
            int temp = 0;
            string strTemp = string.Empty;

            if (finds[0] >= finds[1])
            {
                if (finds[0].Equals(finds[1]))
                {
                    if (srcWords[0].Length < srcWords[1].Length)
                    {
                        strTemp = srcWords[0];
                        srcWords[0] = srcWords[1];
                        srcWords[1] = strTemp;
                    }
                }
                else
                {
                    temp = finds[0];
                    finds[0] = finds[1];
                    finds[1] = temp;
                    strTemp = srcWords[0];
                    srcWords[0] = srcWords[1];
                    srcWords[1] = strTemp;
                }
            }
            if (finds[1] >= finds[2])
            {
                if (finds[1].Equals(finds[2]))
                {
                    if (srcWords[1].Length < srcWords[2].Length)
                    {
                        strTemp = srcWords[1];
                        srcWords[1] = srcWords[2];
                        srcWords[2] = strTemp;
                    }
                }
                else
                {
                    temp = finds[1];
                    finds[1] = finds[2];
                    finds[2] = temp;
                    strTemp = srcWords[1];
                    srcWords[1] = srcWords[2];
                    srcWords[2] = strTemp;
                }
            }
            if (finds[0] >= finds[1])
            {
                if (finds[0].Equals(finds[1]))
                {
                    if (srcWords[0].Length < srcWords[1].Length)
                    {
                        strTemp = srcWords[0];
                        srcWords[0] = srcWords[1];
                        srcWords[1] = strTemp;
                        // This is the last step, so returning here skips nothing.
                        return ;
                    }
                }
                else
                {
                    temp = finds[0];
                    finds[0] = finds[1];
                    finds[1] = temp;
                    strTemp = srcWords[0];
                    srcWords[0] = srcWords[1];
                    srcWords[1] = strTemp;
                }
            }
        }
    }//end public class Edic2Function
}//end namespace EDIC2
