/*
 * Runs dictionary lookups across a set of Lucene-backed tables, with one SearchWorker per table
 * described in the Edic2Config. The constructor builds the workers, gathers their finish events
 * and indexes them by table name. Start must run before SearchWord or AutoSearch, which throw
 * otherwise. SearchWord fans a query out to each enabled worker and then waits through a
 * WaitAllThread, while single-record lookups pick one worker by table name. The UserDic_ methods
 * and AppendEdicUserData all work on the U_000 table, and static helpers fold or escape search
 * text before it reaches a worker.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Collections;

using SupportClassCJK;

using EDIC2;

namespace Drarenor.Search
{
	/// <summary>
	/// SearchEngine : 全テーブルの検索処理。
	/// </summary>
	internal class SearchEngine
	{
        /// <summary>
        /// Number of tables, taken from config.TbCount; it sizes both arrays and bounds every loop
        /// over the workers.
        /// </summary>
        private int tableCount;
        /// <summary>
        /// Set by Start and cleared by Stop and Exit; SearchWord and AutoSearch throw while it is
        /// false, and it turns a second Start into a no-op.
        /// </summary>
        private bool m_bStarted;
        /// <summary>
        /// Index i matches config.InfoTables[i], which SearchWord relies on when it reads each
        /// table's enable flag.
        /// </summary>
        private SearchWorker[]				searchWorkers;
        /// <summary>
        /// Parallel to searchWorkers: entry i is worker i's FinishEvent, gathered once so
        /// SearchWord can hand the whole array to WaitAll.
        /// </summary>
        private System.Threading.ManualResetEvent[] finishEvents;
        /// <summary>
        /// Maps tableName to its SearchWorker; the single-record, user-dictionary, propose and
        /// auto-search paths all look workers up here, and an unknown name yields null from the
        /// Hashtable indexer.
        /// </summary>
        private Hashtable hashSearchWorker;
        /// <summary>
        /// One table passed by ref to every worker in the constructor, so all workers share the
        /// same instance that HtAryEdic2Datas exposes.
        /// </summary>
        private Hashtable htAryEdic2Datas;
        private WaitAllThread waitAllThread;
        public Hashtable HtAryEdic2Datas
        {
            get { return htAryEdic2Datas; }
        }
        /// <summary>
        /// Builds one SearchWorker per configured table, in config.InfoTables order, and registers
        /// it under its tableName. Hashtable.Add throws ArgumentException on a repeated name, so
        /// table names must be unique. The workers are only started later, by Start.
        /// </summary>
        public SearchEngine(ref EDIC2.Edic2Config config)
		{
            htAryEdic2Datas = new Hashtable();

            hashSearchWorker = new Hashtable();
            tableCount = config.TbCount;
            searchWorkers = new SearchWorker[tableCount];
            finishEvents = new System.Threading.ManualResetEvent[tableCount];
            for (int i = 0; i < tableCount; i++)
            {
                searchWorkers[i] = new SearchWorker(ref config.InfoTables[i],ref htAryEdic2Datas);
                finishEvents[i] = searchWorkers[i].FinishEvent;
                hashSearchWorker.Add(config.InfoTables[i].tableName,searchWorkers[i]);
            }
            // SetMaxClauseCount is static, so the 20000 limit applies to every BooleanQuery in the
            // process, not only to this engine's queries.
            Lucene.Net.Search.BooleanQuery.SetMaxClauseCount(20000);
            waitAllThread = new WaitAllThread();
		}

        public void Start()
        {
            // A repeated Start returns here, so neither the workers nor waitAllThread are started
            // twice.
            if (m_bStarted)
            {
                return;
            }
            waitAllThread.Start();

            for (int i = 0; i < tableCount; i++)
            {
                searchWorkers[i].Start();
            }

            m_bStarted = true;
        }

        /// <summary>
        /// Unlike Start, Stop does not check m_bStarted; it stops each worker and then
        /// waitAllThread, and clears the flag so SearchWord throws until Start runs again.
        /// </summary>
        public void Stop()
        {
            for (int i = 0; i < tableCount; i++)
            {
                searchWorkers[i].Stop();
            }
            waitAllThread.Stop();
            m_bStarted = false;
        }

        /// <summary>
        /// Same shape as Stop, but it calls Exit on each worker and on waitAllThread.
        /// </summary>
        public void Exit()
        {
            for (int i = 0; i < tableCount; i++)
            {
                searchWorkers[i].Exit();
            }
            m_bStarted = false;
            waitAllThread.Exit();
        }

        /// <summary>
        /// Sends up to three search words to each enabled table and then calls
        /// waitAllThread.WaitAll with the finish events. The words are passed by ref to every
        /// worker in turn, so if one worker changes them, the next table receives the changed text.
        /// </summary>
        public void SearchWord(ref EDIC2.Edic2Config config,bool bIndex, bool bExample, string sSearchWord1, string sSearchWord2,
							   string sSearchWord3, bool isPerfect)
		{
			if (!m_bStarted)
			{
				throw new Exception("Not yet initiaized.");
			}
            // A word that is only a right single quotation mark after trimming, such as "’" or " ’
            // ", is searched as an empty string.
            if (sSearchWord1.Trim().Equals("’")) sSearchWord1 = "";
            if (sSearchWord2.Trim().Equals("’")) sSearchWord2 = "";
            if (sSearchWord3.Trim().Equals("’")) sSearchWord3 = "";

            for (int i = 0; i < tableCount; i++)
            {
                // Disabled tables are not searched; instead their worker's AryEDictRecord is
                // cleared to null for this search.
                if (!config.InfoTables[i].enable)
                {
                    searchWorkers[i].AryEDictRecord = null;
                    continue;
                }
                searchWorkers[i].SearchWord(bIndex, bExample, ref sSearchWord1, ref sSearchWord2, ref sSearchWord3, isPerfect);
            }

            // WaitAll receives the finish events of every worker, disabled tables included.
            waitAllThread.WaitAll(finishEvents);
        }

        /// <summary>
        /// Folds text in place for matching. It drops every ー and ・, removes hyphens except for a
        /// single one kept at the start, then converts full-width ASCII forms to half-width.
        /// Example: "-ＡＢ-ー１" becomes "-ＡＢ１" after the removals and "-AB1" after folding.
        /// </summary>
        public static void Normalize(ref string text)
        {
            text = text.Replace("ー", "");
            text = text.Replace("・", "");
            // An empty string, also one that held only ー and ・, is returned empty, and the
            // text[0] check below needs at least one character.
            if (text.Length == 0) return;
            // A leading '-' survives, but only once: "--a-b" becomes "-ab".
            if (text[0] == '-')
            {
                text = text.Replace("-", "");
                text = "-" + text;
            }
            else
            {
                text = text.Replace("-", "");
            }
            UnicodeSetSupport block;
            char ch;

            System.Text.StringBuilder buffer1 = new System.Text.StringBuilder(text);

            for (int i = 0; i < buffer1.Length; i++)
            {
                {
                    ch = buffer1[i];
                    block = UnicodeSetSupport.BlockOf(ch);
                    // Only characters that BlockOf places in HalfWidthAndFullWidthForms are
                    // touched. U+FF01 to U+FF5E shift down by 65248 to U+0021 to U+007E, so 'Ａ'
                    // (U+FF21) becomes 'A' (U+0041). Other characters of the block are written
                    // back unchanged.
                    if (block == UnicodeSetSupport.HalfWidthAndFullWidthForms)
                    {
                        if (ch >= '！' && ch <= '～')
                            ch = (char)(ch - 65248);
                        else if (ch == '　')
                            ch = ' ';
                        else if (ch == '￦')
                            ch = '\\';
                        buffer1[i] = ch;
                    }
                }
            }
            text = buffer1.ToString();
        }

        /// <summary>
        /// 特殊文字を?に置換する
        /// </summary>
        /// <param name="text"></param>
        public static void change_SpecialCharacterEscaping(ref string text)
        {
            // Replaces each of fifteen query-syntax characters with '?', so "c++ (lang)" becomes
            // "c?? ?lang?". Unlike change_SpecialCharacterEscaping2, it leaves '"' unchanged.
            text = text.Replace('\\', '?');
            text = text.Replace('+', '?');
            text = text.Replace('-', '?');
            text = text.Replace('!', '?');
            text = text.Replace('(', '?');
            text = text.Replace(')', '?');
            text = text.Replace(':', '?');
            text = text.Replace('^', '?');
            text = text.Replace('[', '?');
            text = text.Replace(']', '?');
            text = text.Replace('{', '?');
            text = text.Replace('}', '?');
            text = text.Replace('~', '?');
            text = text.Replace('*', '?');
            text = text.Replace(',', '?');
        }

        public static void change_SpecialCharacterEscaping2(ref string text)
        {
            // Backslash-escapes the same fifteen characters plus '"'. The backslash is doubled
            // first, because doing it later would also double the escapes added for the other
            // characters. Example: a-b\c becomes a\-b\\c.
            text = text.Replace("\\", "\\\\");
            text = text.Replace("+", "\\+");
            text = text.Replace("-", "\\-");
            text = text.Replace("!", "\\!");
            text = text.Replace("(", "\\(");
            text = text.Replace(")", "\\)");
            text = text.Replace(":", "\\:");
            text = text.Replace("^", "\\^");
            text = text.Replace("[", "\\[");
            text = text.Replace("]", "\\]");
            text = text.Replace("{", "\\{");
            text = text.Replace("}", "\\}");
            text = text.Replace("~", "\\~");
            text = text.Replace("*", "\\*");
            text = text.Replace(",", "\\,");
            text = text.Replace("\"", "\\\"");
        }

        public EDIC2.EDictRecord Query(string id, string subid)
        {
            // Finds one record by Id and SubId, and the first three characters of id name the
            // table, so "01500001" is looked up in "U_015". An id shorter than five characters, an
            // unknown table or no hits all give null. Otherwise only the first hit is mapped, with
            // InterId set to its Lucene document number.
            if (id.Length < 5) return null;
            string tname = "U_" + id[0] + id[1] + id[2];
            SearchWorker sw = (SearchWorker)hashSearchWorker[tname];
            if (sw == null) return null;
            Lucene.Net.Search.Hits hits = sw.Query(id, subid);
            if (hits.Length() == 0) return null;
            Lucene.Net.Documents.Document doc = hits.Doc(0);
            EDIC2.EDictRecord record = new EDIC2.EDictRecord();
            record.InterId = hits.Id(0);
            record.Id = doc.Get("Id");
            record.SubId = doc.Get("SubId");
            string[] temp;
            // Index and Example hold English and Japanese text split by '|'. For example, "apple |
            // りんご" gives IndexEn "apple" and IndexJp "りんご". With no '|', both fields keep the ""
            // the constructor set, and any parts after the second are ignored.
            temp = doc.Get("Index").Split('|');
            if (temp.Length > 1)
            {
                record.IndexEn = temp[0].Trim();
                record.IndexJp = temp[1].Trim();
            }
            record.Comment = doc.Get("Comment");
            temp = doc.Get("Example").Split('|');
            if (temp.Length > 1)
            {
                record.ExampleEn = temp[0].Trim();
                record.ExampleJp = temp[1].Trim();
            }
            record.WordForm1 = doc.Get("WordForm1");
            record.WordForm2 = doc.Get("WordForm2");
            record.WordForm3 = doc.Get("WordForm3");
            record.WordForm4 = doc.Get("WordForm4");
            record.Speech = doc.Get("Speech");
            return record;
        }

        public EDIC2.EDictRecord GetLastDoc(string tablename)
        {
            // Returns whatever the named table's worker reports as its last document.
            SearchWorker sw = (SearchWorker)hashSearchWorker[tablename];
            return sw.GetLastDoc();
        }
        public EDIC2.EDictRecord Query(int interid, string tablename)
        {
            // Fetches a record by Lucene document number in the named table, returning null when
            // the table is unknown or InterIdQuery finds nothing. The field mapping matches
            // Query(id, subid), except that InterId is the argument itself.
            SearchWorker sw = (SearchWorker)hashSearchWorker[tablename];
            if (sw == null) return null;
            Lucene.Net.Documents.Document doc = sw.InterIdQuery(interid);
            if (doc == null) return null;
            EDIC2.EDictRecord record = new EDIC2.EDictRecord();
            record.InterId = interid;
            record.Id = doc.Get("Id");
            record.SubId = doc.Get("SubId");
            string[] temp;
            temp = doc.Get("Index").Split('|');
            if (temp.Length > 1)
            {
                record.IndexEn = temp[0].Trim();
                record.IndexJp = temp[1].Trim();
            }
            record.Comment = doc.Get("Comment");
            temp = doc.Get("Example").Split('|');
            if (temp.Length > 1)
            {
                record.ExampleEn = temp[0].Trim();
                record.ExampleJp = temp[1].Trim();
            }
            record.WordForm1 = doc.Get("WordForm1");
            record.WordForm2 = doc.Get("WordForm2");
            record.WordForm3 = doc.Get("WordForm3");
            record.WordForm4 = doc.Get("WordForm4");
            record.Speech = doc.Get("Speech");
            return record;
        }

        public bool UserDic_GetAllData(ref ArrayList arrList)
        {
            // Each UserDic_ method works on the U_000 worker and returns false when no table of
            // that name is configured; otherwise it returns the worker's own result.
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.GetAllData(ref arrList);
        }

        public bool UserDic_Optimize()
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.Optimize();
        }

        public bool UserDic_DeleteDoc(string id)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.DeleteDoc(id, false);
        }
        public bool UserDic_DeleteDoc(int interid)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.DeleteDoc(interid, false);
        }
        public bool UserDic_DeleteDocs(ref ArrayList arrList)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.DeleteDocs(ref arrList, false);
        }
        public bool UserDic_DeleteDocs(ref int[] interids)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.DeleteDocs(ref interids, false);
        }

        public bool UserDic_AddDoc(ref EDIC2.EDictRecord record)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.AddDoc(ref record);
        }
        public bool UserDic_AddDocs(ref ArrayList arrList)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.AddDocs(ref arrList);
        }

        public bool UserDic_UpdateDoc(string id, ref EDIC2.EDictRecord record)
        {
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return false;
            return sw.UpdateDoc(id, ref record);
        }

        /// <summary>
        /// ユーザーデータファイルのレコードをユーザー辞書に追加する。
        /// </summary>
        /// <returns>エラーメッセージ。成功時はnull。</returns>
        public String AppendEdicUserData()
        {
            // Imports a binary user-data file into U_000. The file holds an Int32 count, then for
            // each record 128, 128, 256 and 256 bytes of NUL-terminated text for English index,
            // Japanese index, English example and Japanese example. These are followed by 1545
            // bytes that are read and discarded, making 2313 bytes per record.
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_000"];
            if (sw == null) return "Failed";

            System.IO.FileStream fs = null;
            System.IO.BinaryReader br = null;
            int iID;
            int i;
            EDIC2.ProgressBar pBar = new EDIC2.ProgressBar();
            // The file name is fixed and sits directly in the current user's roaming application
            // data folder.
            string fn = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\SENTENC2-USERDATA.dat";
            byte[] buf;

            try
            {
                // New ids continue from the highest Id in the user table, or from 0 when there
                // is none. That Id must parse as an Int32.
                EDIC2.EDictRecord r = sw.GetLastDoc();
                // Convert.ToInt32 throws on a non-numeric Id, which ends the import through the
                // catch before the file is opened.
                if (r != null)
                {
                    iID = Convert.ToInt32(r.Id);
                    //Now iID has id max.
                }
                else
                {
                    iID = 0;
                }

                // FileMode.Open throws on a missing file; the catch then optimizes the user table
                // and returns the exception's message.
                fs = new System.IO.FileStream(fn,
                System.IO.FileMode.Open);
                br = new System.IO.BinaryReader(fs);
                // The count is read as a little-endian Int32 by BinaryReader; when it is zero or
                // negative, the loop body never runs.
                int cnt = br.ReadInt32();

                // The same EDictRecord is filled and passed to UserDic_AddDoc on every iteration;
                // the loop never sets its WordForm and Speech fields.
                EDIC2.EDictRecord record = new EDIC2.EDictRecord();
                pBar.MyShow();
                pBar.progressBar1.Minimum = 0;
                pBar.progressBar1.Maximum = 100;
                pBar.progressBar1.Value = 0;
                // DoEvents lets the progress form paint before the blocking read loop begins.
                System.Windows.Forms.Application.DoEvents();
                string stemp;
                int itemp;

                // Encoding.Default is the system's ANSI code page, so the file's text bytes must
                // be in that encoding.
                System.Text.Encoding enc = System.Text.Encoding.Default;

                for (i = 0; i < cnt; i++)
                {
                    //Create New id
                    record.Id = AddUserDictionary.GenerationUserItemID(iID.ToString());
                    // A generated Id of "full" ends the import early; records added so far stay,
                    // and the method still optimizes and returns null.
                    if (record.Id.Equals("full")) break;
                    iID++;

                    // Progress is an integer percent: record 5 of 20 shows 5*100/20 = 25.
                    pBar.progressBar1.Value = i * 100 / cnt;

                    record.SubId = "000";

                    //EN
                    buf = br.ReadBytes(128);
                    stemp = enc.GetString(buf);
                    // Each field is cut at its first NUL. When the NUL is at position 0, or
                    // IndexOf finds none and returns -1, the field becomes "", so only text
                    // followed by a NUL inside its slot is kept.
                    itemp = stemp.IndexOf('\0');
                    if (itemp > 0) record.IndexEn = stemp.Substring(0, stemp.IndexOf('\0'));
                    else record.IndexEn = "";

                    //JP
                    buf = br.ReadBytes(128);
                    stemp = enc.GetString(buf);
                    itemp = stemp.IndexOf('\0');
                    if (itemp > 0) record.IndexJp = stemp.Substring(0, stemp.IndexOf('\0'));
                    else record.IndexJp = "";

                    //ENEX
                    buf = br.ReadBytes(256);
                    stemp = enc.GetString(buf);
                    itemp = stemp.IndexOf('\0');
                    if (itemp > 0) record.ExampleEn = stemp.Substring(0, stemp.IndexOf('\0'));
                    else record.ExampleEn = "";
                    // Comment receives a copy of the English example text.
                    record.Comment = record.ExampleEn;

                    //JPEX
                    buf = br.ReadBytes(256);
                    stemp = enc.GetString(buf);
                    itemp = stemp.IndexOf('\0');
                    if (itemp > 0) record.ExampleJp = stemp.Substring(0, stemp.IndexOf('\0'));
                    else record.ExampleJp = "";

                    UserDic_AddDoc(ref record);

                    // The trailing 1545-byte block is read only to move the stream to the start of
                    // the next record.
                    buf = br.ReadBytes(1545);
                }
            }
            catch (Exception ex)
            {
                // On any exception the records added so far are kept: the user table is optimized,
                // the file is closed and the exception message is returned instead of null.
                UserDic_Optimize();
                if (fs != null) fs.Close();
                return ex.Message;
            }
            finally
            {
                // The finally block runs on the normal, early-break and error paths alike, so the
                // progress form is always set to 100 and disposed.
                pBar.progressBar1.Value = 100;
                System.Windows.Forms.Application.DoEvents();
                pBar.Dispose();
                pBar = null;
            }
            UserDic_Optimize();
            if (fs != null) fs.Close();
            return null;
        }

        public static void kata2hira(ref string text)
        {
            // Maps full-width katakana to hiragana one character at a time. The table covers the
            // small vowels, small tsu, small ya/yu/yo, the basic syllables from ア to ン, and the
            // voiced and semi-voiced syllables. Anything else, such as ヴ, ー or half-width
            // katakana, is left as is, so "カーテン" becomes "かーてん".
            char[] ca = text.ToCharArray();
            for (int i = 0; i < ca.Length; i++)
            {
                switch (ca[i])
                {
                    #region switch
                    case 'ィ':
                        ca[i] = 'ぃ';
                        break;
                    case 'ゥ':
                        ca[i] = 'ぅ';
                        break;
                    case 'ェ':
                        ca[i] = 'ぇ';
                        break;
                    case 'ォ':
                        ca[i] = 'ぉ';
                        break;
                    case 'ッ':
                        ca[i] = 'っ';
                        break;
                    case 'ァ':
                        ca[i] = 'ぁ';
                        break;
                    case 'ア':
                        ca[i] = 'あ';
                        break;
                    case 'イ':
                        ca[i] = 'い';
                        break;
                    case 'ウ':
                        ca[i] = 'う';
                        break;
                    case 'エ':
                        ca[i] = 'え';
                        break;
                    case 'オ':
                        ca[i] = 'お';
                        break;
                    case 'カ':
                        ca[i] = 'か';
                        break;
                    case 'キ':
                        ca[i] = 'き';
                        break;
                    case 'ク':
                        ca[i] = 'く';
                        break;
                    case 'ケ':
                        ca[i] = 'け';
                        break;
                    case 'コ':
                        ca[i] = 'こ';
                        break;
                    case 'サ':
                        ca[i] = 'さ';
                        break;
                    case 'シ':
                        ca[i] = 'し';
                        break;
                    case 'ス':
                        ca[i] = 'す';
                        break;
                    case 'セ':
                        ca[i] = 'せ';
                        break;
                    case 'ソ':
                        ca[i] = 'そ';
                        break;
                    case 'タ':
                        ca[i] = 'た';
                        break;
                    case 'チ':
                        ca[i] = 'ち';
                        break;
                    case 'ツ':
                        ca[i] = 'つ';
                        break;
                    case 'テ':
                        ca[i] = 'て';
                        break;
                    case 'ト':
                        ca[i] = 'と';
                        break;
                    case 'ナ':
                        ca[i] = 'な';
                        break;
                    case 'ニ':
                        ca[i] = 'に';
                        break;
                    case 'ヌ':
                        ca[i] = 'ぬ';
                        break;
                    case 'ネ':
                        ca[i] = 'ね';
                        break;
                    case 'ノ':
                        ca[i] = 'の';
                        break;
                    case 'ハ':
                        ca[i] = 'は';
                        break;
                    case 'ヒ':
                        ca[i] = 'ひ';
                        break;
                    case 'フ':
                        ca[i] = 'ふ';
                        break;
                    case 'ヘ':
                        ca[i] = 'へ';
                        break;
                    case 'ホ':
                        ca[i] = 'ほ';
                        break;
                    case 'マ':
                        ca[i] = 'ま';
                        break;
                    case 'ミ':
                        ca[i] = 'み';
                        break;
                    case 'ム':
                        ca[i] = 'む';
                        break;
                    case 'メ':
                        ca[i] = 'め';
                        break;
                    case 'モ':
                        ca[i] = 'も';
                        break;
                    case 'ヤ':
                        ca[i] = 'や';
                        break;
                    case 'ユ':
                        ca[i] = 'ゆ';
                        break;
                    case 'ヨ':
                        ca[i] = 'よ';
                        break;
                    case 'ラ':
                        ca[i] = 'ら';
                        break;
                    case 'リ':
                        ca[i] = 'り';
                        break;
                    case 'ル':
                        ca[i] = 'る';
                        break;
                    case 'レ':
                        ca[i] = 'れ';
                        break;
                    case 'ロ':
                        ca[i] = 'ろ';
                        break;
                    case 'ワ':
                        ca[i] = 'わ';
                        break;
                    case 'ヲ':
                        ca[i] = 'を';
                        break;
                    case 'ン':
                        ca[i] = 'ん';
                        break;
                    case 'ガ':
                        ca[i] = 'が';
                        break;
                    case 'ギ':
                        ca[i] = 'ぎ';
                        break;
                    case 'グ':
                        ca[i] = 'ぐ';
                        break;
                    case 'ゲ':
                        ca[i] = 'げ';
                        break;
                    case 'ゴ':
                        ca[i] = 'ご';
                        break;
                    case 'ザ':
                        ca[i] = 'ざ';
                        break;
                    case 'ジ':
                        ca[i] = 'じ';
                        break;
                    case 'ズ':
                        ca[i] = 'ず';
                        break;
                    case 'ゼ':
                        ca[i] = 'ぜ';
                        break;
                    case 'ゾ':
                        ca[i] = 'ぞ';
                        break;
                    case 'ダ':
                        ca[i] = 'だ';
                        break;
                    case 'ヂ':
                        ca[i] = 'ぢ';
                        break;
                    case 'ヅ':
                        ca[i] = 'づ';
                        break;
                    case 'デ':
                        ca[i] = 'で';
                        break;
                    case 'ド':
                        ca[i] = 'ど';
                        break;
                    case 'バ':
                        ca[i] = 'ば';
                        break;
                    case 'ビ':
                        ca[i] = 'び';
                        break;
                    case 'ブ':
                        ca[i] = 'ぶ';
                        break;
                    case 'ベ':
                        ca[i] = 'べ';
                        break;
                    case 'ボ':
                        ca[i] = 'ぼ';
                        break;
                    case 'パ':
                        ca[i] = 'ぱ';
                        break;
                    case 'ピ':
                        ca[i] = 'ぴ';
                        break;
                    case 'プ':
                        ca[i] = 'ぷ';
                        break;
                    case 'ペ':
                        ca[i] = 'ぺ';
                        break;
                    case 'ポ':
                        ca[i] = 'ぽ';
                        break;
                    case 'ャ':
                        ca[i] = 'ゃ';
                        break;
                    case 'ュ':
                        ca[i] = 'ゅ';
                        break;
                    case 'ョ':
                        ca[i] = 'ょ';
                        break;
                        #endregion switch
                }
            }
            text = new string(ca);
        }

        /// <summary>
        /// 検索語の空白をワイルドカードにして候補を検索する
        /// </summary>
        /// <param name="sSearchWord"></param>
        public void Propose_Search(string sSearchWord)
        {
            // Candidate search runs only on the U_015 table and does nothing if that table is
            // absent; any exception from the worker is swallowed.
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_015"];
            if (sw == null) return;
            //?はワイルドカードの働きをする
            sSearchWord = sSearchWord.Replace(' ', '?');
            // Lowercasing comes after the space replacement, so "New York" is passed as
            // "new?york".
            try { sw.Propose_Search(sSearchWord.ToLower()); }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 検索語を正規化して自動検索する
        /// </summary>
        /// <param name="sSearchWord"></param>
        /// <returns></returns>
        public EDIC2.EDictRecord AutoSearch(string sSearchWord)
        {
            // Like SearchWord, this requires Start to have run.
            if (!m_bStarted)
            {
                throw new Exception("Not yet initiaized.");
            }

            // Lowercasing runs before Normalize, so full-width capitals are lowercased as
            // full-width and then folded. "ＡＢ" ends up as "ab".
            sSearchWord = sSearchWord.ToLower();
            Normalize(ref sSearchWord);

            // Any exception becomes a null result, including the one raised when no U_015 worker
            // exists and sw is null.
            SearchWorker sw = (SearchWorker)hashSearchWorker["U_015"];
            try { return sw.AutoSearch(sSearchWord); }
            catch (Exception e)
            {
            }
            return null;
        }
    }
}
