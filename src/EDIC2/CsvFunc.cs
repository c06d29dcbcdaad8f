/*
 * Names the two languages a search word can be in: Eng and Jpn.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// CSVファイルのIOを制御する機能
    /// </summary>
    class CsvFunc
    {
        /// <summary>
        /// 区切りのチャー
        /// </summary>
        string Separator = ",";

        /// <summary>
        /// CSVを作成します
        /// </summary>
        /// <param name="path">CSVのパス</param>
        /// <returns>true:成功できる　　fale:失敗できる</returns>
        public bool MakeCSV(string path)
        {
            // The result stays false unless the fetch succeeds and every record is written without
            // an exception.
            bool retBoo = false;

            ArrayList arrayC = new ArrayList();

            ProgressBar pbd = new ProgressBar();
            StreamWriter sw = null;

            try
            {
                pbd.MyShow();

                // The dialog shows a marquee while the record count is unknown and switches to
                // blocks once writing starts.
                pbd.progressBar1.Style = ProgressBarStyle.Marquee;

                // DoEvents processes pending window messages so the dialog can repaint before and
                // after the blocking fetch.
                Application.DoEvents();
                retBoo = Program.se.UserDic_GetAllData(ref arrayC);

                Application.DoEvents();

                if (!retBoo)
                {
                    throw new ApplicationException("Get data failure in user dictionary");
                }

                // FileMode.Create replaces any existing file, and Encoding.Default is the same
                // encoding ReadCSV reads with.
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);

                sw = new StreamWriter(fs, Encoding.Default);

                // ReadCSV skips the first line it reads, so this header never becomes a record.
                sw.WriteLine("英語見出し,日本語見出し,英語例文,日本語例文");

                string indexEn = string.Empty;
                string indexJp = string.Empty;
                string exampleEn = string.Empty;
                string exampleJp = string.Empty;

                pbd.progressBar1.Minimum = 0;

                pbd.progressBar1.Maximum = 100;

                pbd.progressBar1.Value = 0;

                pbd.progressBar1.Style = ProgressBarStyle.Blocks;

                int i = 0;

                // With no records the loop body never runs, so the division by max below is never
                // reached with zero.
                int max = arrayC.Count;

                foreach (EDictRecord ed in arrayC)
                {
                    indexEn = ChangeWriteSeparator(ed.IndexEn);

                    indexJp = ChangeWriteSeparator(ed.IndexJp);

                    exampleEn = ChangeWriteSeparator(ed.ExampleEn);

                    exampleJp = ChangeWriteSeparator(ed.ExampleJp);

                    sw.WriteLine(indexEn + Separator + indexJp + Separator + exampleEn + Separator + exampleJp);

                    // This is the share of records written before the current one; with max 4 the
                    // values are 0, 25, 50 and 75.
                    pbd.progressBar1.Value = i * 100 / max;

                    i++;
                }

                // On an exception the writer is closed in finally.
                sw.Close();
            }
            catch (Exception ex)
            {
                // A false return from the fetch is turned into an exception above, so it also ends
                // here and makes the method return false.
                LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", ex.Message, ex.StackTrace, ex.Source, ex.InnerException);

                retBoo = false;
            }
            finally
            {
                if (pbd != null)
                {
                    pbd.Dispose();
                    pbd = null;
                }
                if (sw != null) sw.Close();
            }

            return retBoo;
        }

        /// <summary>
        /// CSVを読み込みます
        /// </summary>
        /// <param name="path">CSVの場所</param>
        /// <returns></returns>
        public bool ReadCSV(string path)
        {
            // The dialog and reader are released in the catch block on failure, since this method
            // has no finally block.
            bool retBoo = false;
            int userDicKey = -1;
            int percentage = 0;
            string str = string.Empty;
            ArrayList arrayC = new ArrayList();
            ProgressBar pbd = new ProgressBar();
            StreamReader sr = null;

            try
            {
                // The key is the last stored ID, and each ID generated below becomes the base for
                // the next one.
                userDicKey = GetUserDicKey();

                if (userDicKey < 0)
                {
                    return false;
                }

                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);

                sr = new StreamReader(fs, Encoding.Default);

                pbd.MyShow();

                pbd.progressBar1.Style = ProgressBarStyle.Marquee;

                int i = 0;
                string line = string.Empty;
                EDictRecord ed = null;
                string[] value = new string[4];

                while (sr.EndOfStream.Equals(false))
                {
                    line = sr.ReadLine();
                    // A line break inside a quoted field goes on to the next line.
                    while (line.Split('"').Length % 2 == 0 && !sr.EndOfStream)
                    {
                        // An odd count of quotes means a field is still open: for example, a,"b
                        // splits on quotes into two parts, so the next line is appended.
                        line += Environment.NewLine + sr.ReadLine();
                    }

                    // i counts joined lines, so the first one, the header that MakeCSV writes, is
                    // skipped.
                    if (!i.Equals(0))
                    {
                        ed = new EDictRecord();

                        value = ChangeReadSeparator(line);

                        ed.IndexEn = value[0];
                        ed.IndexJp = value[1];
                        ed.ExampleEn = value[2];
                        ed.ExampleJp = value[3];
                        ed.Comment = value[2];

                        // The sentinel "full" stops the loop, and records read before it are still
                        // added below.
                        str = AddUserDictionary.GenerationUserItemID(userDicKey.ToString());

                        if (str.Equals("full"))
                        {
                            LogPrint.LogWriteLine(eBlk.BLK_MNGR, eLevel.D_ESSENTIAL, " : {0} ", "user-dic is full");
                            break;
                        }

                        userDicKey = Convert.ToInt32(str);

                        ed.Id = str;
                        ed.SubId = "000";

                        arrayC.Add(ed);

                        // percentage reaches 100 after 100 records, so DoEvents first runs on the
                        // 101st record and then once every 100 records.
                        if (percentage.Equals(100))
                        {
                            Application.DoEvents();
                            percentage = 0;
                        }

                        percentage++;
                    }

                    i++;
                }
                sr.Close();

                pbd.Dispose();
                pbd = null;

                // All records are added in one call after the file is closed, and UserDic_Optimize
                // runs only when that add succeeds.
                retBoo = Program.se.UserDic_AddDocs(ref arrayC);

                if (retBoo)
                {
                    Program.se.UserDic_Optimize();
                }
            }
            catch (Exception ex)
            {
                if (sr != null) sr.Close();
                if (pbd != null)
                {
                    pbd.Dispose();
                    pbd = null;
                }

                LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", ex.Message, ex.StackTrace, ex.Source, ex.InnerException);

                retBoo = false;
            }

            return retBoo;
        }

        /// <summary>
        /// ユーザー辞書のKeyを取得します
        /// </summary>
        /// <returns></returns>
        private int GetUserDicKey()
        {
            EDictRecord ed = new EDictRecord();

            int retKey = 0;

            // Returns the highest ID stored under "U_000", or 0 when there is none.
            ed = Program.se.GetLastDoc("U_000");

            if (ed != null)
            {
                // Convert.ToInt32 throws on a non-numeric ID, and ReadCSV's catch then logs the
                // exception and returns false.
                retKey = Convert.ToInt32(ed.Id);
            }

            return retKey;
        }

        /// <summary>
        /// 区切りのチャーを変更する（書込み用）
        /// </summary>
        /// <param name="value">原の値</param>
        /// <returns>ダブルクオーテーションの値</returns>
        private string ChangeWriteSeparator(string value)
        {
            // Quotes a field as CSV needs: embedded quotes are doubled and the field is wrapped.
            // For example, a"b becomes "a""b", and a,b and a field with a line break are wrapped.
            int index = -2;

            string strC = string.Empty;

            int mark = value.IndexOf('"');

            // A quote forces wrapping even without a comma, and the doubling lets
            // TrimDoubleQuotation restore the single quote on read.
            if (mark > -1)
            {
                strC = value.Replace("\"", "\"\"");
                strC = "\"" + strC + "\"";
            }
            else
            {
                // Separator is used only on the write path; ChangeReadSeparator splits on a
                // literal comma, so the two must change together.
                index = value.IndexOf(Separator);

                // Checking for '\n' catches both \n and \r\n line breaks.
                if (index > -1 || value.IndexOf('\n') > -1)
                {
                    strC = "\"" + value + "\"";
                }
                else
                {
                    strC = value;
                }
            }

            return strC;
        }

        /// <summary>
        /// 区切りのチャーを変更する（読込み用）
        /// </summary>
        /// <param name="value">原の値</param>
        /// <returns>ダブルクオーテーションが付いた値</returns>
        private string[] ChangeReadSeparator(string value)
        {
            string[] strC = new string[4];

            bool inQuotes = false;

            int index = 0;

            int num = 0;

            int mark = value.IndexOf('"');

            string tempStr = string.Empty;

            // Lines that contain a quote are scanned one character at a time, and lines with no
            // quote are simply split on commas.
            if (mark > -1)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    // This check runs on the character right after the third unquoted comma, where
                    // i equals index, so the substring is the whole rest of the line.
                    if (num.Equals(3))
                    {
                        tempStr = value.Substring(index, value.Length - i);
                        strC[num] = TrimDoubleQuotation(tempStr);
                        break;
                    }

                    // A doubled quote toggles the flag twice and leaves it unchanged: in "a""b",c
                    // the comma at position 6 is the first one found outside quotes.
                    if (value[i].Equals('"'))
                    {
                        if (!inQuotes)
                        {
                            inQuotes = true;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else if (value[i].Equals(',') && !inQuotes)
                    {
                        // The field text keeps its quotes here, and TrimDoubleQuotation removes
                        // them.
                        tempStr = value.Substring(index, i - index);
                        strC[num] = TrimDoubleQuotation(tempStr);
                        index = i + 1;
                        num++;
                    }
                }
            }
            else
            {
                string[] tempStrArray = value.Split(',');

                // Only one to four parts are accepted; the caller reads entries 0 to 3, so a line
                // with fewer parts throws there and the import returns false.
                if (tempStrArray.Length > 4 || tempStrArray.Length < 1)
                {
                    throw new Exception("形式が間違いました。");
                }

                strC = tempStrArray;
            }

            return strC;
        }


        /// <summary>
        /// Doubled quotes are collapsed first, so "a""b" becomes "a"b" and then loses its outer
        /// pair to give a"b.
        /// </summary>
        private string TrimDoubleQuotation(string value)
        {
            string tempStr = value.Replace("\"\"", "\"");

            // Outer quotes are stripped only when both the first and the last character are
            // quotes.
            if (tempStr.IndexOf('"').Equals(0))
            {
                if (tempStr[tempStr.Length - 1].Equals('"'))
                {
                    tempStr = tempStr.Substring(1, tempStr.Length - 2);
                }
            }

            return tempStr;
        }
    }
}
