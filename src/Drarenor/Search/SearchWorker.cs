/*
 * Runs Lucene searches over one dictionary table's index and edits that index. A caller starts a
 * background thread with Start, hands it up to three words with SearchWord, and waits on
 * FinishEvent. The thread builds a prefix or exact BooleanQuery over the Index and WordForm fields
 * or over the Example field, sorts the hits by Id, and publishes them through AryEDictRecord into
 * a hashtable shared with the caller and keyed by table name. The add, delete and optimize methods
 * run on the caller's thread: they close the shared IndexSearcher, change the index through an
 * IndexReader or IndexWriter, then open a new searcher so later reads see the change. Records are
 * stored with Index and Example as "En | Jp" pairs, which the reading methods split back apart.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.IO;
using Lucene.Net;
using Lucene.Net.Search;
using Lucene.Net.QueryParsers;
using Lucene.Net.Index;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.CJK;
using Lucene.Net.Documents;
using EDIC2;
using System.Windows.Forms;

namespace Drarenor.Search
{
    /// <summary>
    /// Holds one IndexSearcher on m_DirName that the worker thread and every public read or edit
    /// method use; the edit methods close and replace it, so the worker has to be idle while they
    /// run.
    /// </summary>
    class SearchWorker
    {
        /// <summary>
        /// The up to three words of the pending search. SearchWord writes them on the caller's
        /// thread and the worker reads them after m_SearchEvent wakes it. An empty string marks a
        /// slot as unused.
        /// </summary>
        private string m_sSearchWord1 = "";
        private string m_sSearchWord2 = "";
        private string m_sSearchWord3 = "";
        /// <summary>
        /// True searches Index plus WordForm1-4; false searches only Example.
        /// </summary>
        private bool m_bIndex = true;
        private bool m_bExample = true;
        /// <summary>
        /// Its tableName picks the index folder and is the key of this worker's entry in the shared
        /// hashtable.
        /// </summary>
        private TableInfo m_TableInfo;
        private Thread m_ts;
        /// <summary>
        /// Stops Start from creating a second thread. Exit clears it, after which SearchWord throws
        /// until Start runs again.
        /// </summary>
        private bool m_bStarted = false;
        /// <summary>
        /// SearchProc checks this after each wake and, when it is set, signals finishEvent and
        /// leaves its loop.
        /// </summary>
        private bool m_bExit = false;
        /// <summary>
        /// Picks PerfectSearching2 instead of Searching2 for the next run.
        /// </summary>
        private bool m_isPerfect = false;
        /// <summary>
        /// True from the worker's wake until it returns to WaitOne. Stop acts only while it is
        /// true.
        /// </summary>
        private bool m_isWorking = false;

        /// <summary>
        /// The index folder, fixed in the constructor, used to reopen the searcher and to open
        /// readers and writers.
        /// </summary>
        private string m_DirName;
        /// <summary>
        /// Auto-reset, so each Set releases a single WaitOne. Several SearchWord calls made before
        /// the worker wakes merge into one run that uses the latest words.
        /// </summary>
        private AutoResetEvent m_SearchEvent;
        /// <summary>
        /// Manual-reset and created signaled, so a wait before any search returns at once.
        /// SearchWord resets it, and SearchProc's finally sets it after each run, whether the run
        /// succeeded or threw.
        /// </summary>
        private ManualResetEvent finishEvent;
        private Hits aryEDictRecord;
        private Searcher searcher;

        /// <summary>
        /// The caller's table, passed in. This worker keeps its own entry, under
        /// m_TableInfo.tableName, pointed at the current Hits.
        /// </summary>
        private Hashtable htAryEdic2Datas;

        private char[] separator = { ' ' };

        /// <summary>
        /// The default field is null, so every clause of a parsed string has to name its field, and
        /// wildcard terms keep their case. Only Searching and PerfectSearching parse with it.
        /// </summary>
        private QueryParser queryParser;

        // コンストラクタ

        public SearchWorker(ref TableInfo tableInfo, ref Hashtable htAryEdic2Datas)
        {
            this.htAryEdic2Datas = htAryEdic2Datas;
            this.queryParser = new QueryParser(null, new CJKAnalyzer());
            this.queryParser.SetLowercaseWildcardTerms(false);
            this.m_TableInfo = tableInfo;
            // Assigning through the property also puts a null entry for this table into the shared
            // hashtable.
            this.AryEDictRecord = null;
            this.finishEvent = new ManualResetEvent(true);
            this.m_SearchEvent = new AutoResetEvent(false);
            // Only the table named U_000 keeps its index under the common application data folder;
            // every other table opens its folder under Dicts in the configured install path.
            if (this.m_TableInfo.tableName.Equals("U_000"))
            {
                //インデックスフォルダの作成
                string sSpecialPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                this.m_DirName = sSpecialPath + @"\E-DIC2\" + this.m_TableInfo.tableName;
                // The presence of the segments file marks a user index as already set up. When it
                // is missing, the seed copy from the install folder is placed there once. Later
                // runs keep the user's edits because the copy is skipped.
                if (!System.IO.File.Exists(this.m_DirName + @"\segments"))
                {
                    // CreateDirectory does nothing when the folder already exists, so a folder
                    // that lacks only its segments file is reused.
                    System.IO.Directory.CreateDirectory(this.m_DirName);

                    // Only the segments file is copied. If the install folder lacks it, File.Copy
                    // throws and the constructor does not catch the exception.
                    System.IO.File.Copy(Program.p_config.strPath + @"\Dicts\U_000\segments", this.m_DirName + @"\segments");
                }
            }
            else
            {
                this.m_DirName = Program.p_config.strPath + @"\Dicts\" + this.m_TableInfo.tableName;
            }
            // Every read method uses this searcher until an edit method closes it and opens a
            // replacement.
            this.searcher = new IndexSearcher(this.m_DirName);
        }

        /// <summary>
        /// Callers wait on this after SearchWord. It is signaled again when the run ends or fails,
        /// or when Exit is called.
        /// </summary>
        public ManualResetEvent FinishEvent
        {
            get
            {
                return this.finishEvent;
            }
        }

        /// <summary>
        /// Every assignment, null included, also replaces this table's entry in the shared
        /// hashtable, so the caller can read the latest Hits there by table name.
        /// </summary>
        public Hits AryEDictRecord
        {
            get
            {
                return this.aryEDictRecord;
            }
            set
            {
                this.aryEDictRecord = value;
                // Remove on a missing key does nothing, and Hashtable.Add throws on a duplicate
                // key. Removing first therefore lets every set replace the entry.
                this.htAryEdic2Datas.Remove(this.m_TableInfo.tableName);
                this.htAryEdic2Datas.Add(this.m_TableInfo.tableName, this.aryEDictRecord);
            }
        }

        /// <summary>
        /// A second Start while the worker runs returns at once. Because the search event is reset
        /// before the thread starts, a Set left over from earlier does not make the new thread
        /// search straight away.
        /// </summary>
        public void Start()
        {
            if (this.m_bStarted == true)
                return;

            this.m_bExit = false;
            this.m_bStarted = true;
            this.m_ts = new Thread(new ThreadStart(this.SearchProc));
            this.m_SearchEvent.Reset();
            this.m_ts.Start();
        }

        public void Stop()
        {
            // While the worker sits idle in WaitOne, Stop does nothing; it aborts only a search in
            // progress. Exit stops the thread in either state.
            if(false == this.m_isWorking)
                return;

            this.Exit();
        }


        /// <summary>
        /// Abort raises ThreadAbortException inside SearchProc. The catch there cannot keep it from
        /// rising again, but the finally still runs. Setting finishEvent here as well releases any
        /// waiter without relying on the worker.
        /// </summary>
        public void Exit()
        {
            this.m_bExit = true;
            this.m_bStarted = false;
            this.m_ts.Abort();
            this.finishEvent.Set();

        }

        /// <summary>
        /// One more than the highest internal document number, deleted slots included, so it can be
        /// larger than the count of live documents.
        /// </summary>
        public int MaxDoc()
        {
            return this.searcher.MaxDoc();
        }

        /// <summary>
        /// Hands a search to the worker and returns without waiting; the ref words are only read.
        /// Because AryEDictRecord is cleared first, a run that throws leaves null rather than the
        /// previous Hits. Throws when Start has not run, or when Exit has run since.
        /// </summary>
        public void SearchWord(bool bIndex, bool bExample, ref string sSearchWord1, ref string sSearchWord2, ref string sSearchWord3, bool isPerfect)
        {
            if (this.m_bStarted == false)
                throw new Exception("Not yet started.");

            this.m_sSearchWord1 = sSearchWord1;
            this.m_sSearchWord2 = sSearchWord2;
            this.m_sSearchWord3 = sSearchWord3;
            this.AryEDictRecord = null;
            this.m_bIndex = bIndex;
            this.m_bExample = bExample;
            this.m_isPerfect = isPerfect;
            // finishEvent is reset before the worker is woken, so the worker's set for this run
            // always comes after the reset and is never undone by it.
            this.finishEvent.Reset();
            this.m_SearchEvent.Set();

        }
        /// <summary>
        /// The worker's loop: wait for a search, run it, signal finishEvent. The catch swallows
        /// every exception from a search, so a bad query or a closed searcher ends that run with
        /// AryEDictRecord still null, and the loop goes back to waiting.
        /// </summary>
        private void SearchProc()
        {
            while (true)
            {
                try
                {
                    this.m_isWorking = false;
                    this.m_SearchEvent.WaitOne();                    
                    this.m_isWorking = true;
                    // The break sits inside the try, so finally still runs and sets finishEvent a
                    // second time, which has no further effect on a manual-reset event.
                    if (this.m_bExit == true)
                    {
                        this.finishEvent.Set();                        
                        break;
                    }
                    if (this.m_isPerfect == true)
                    {
                        this.PerfectSearching2();
                    }
                    else
                    {
                        this.Searching2();
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    this.finishEvent.Set();
                }

            }
        }

        /// <summary>
        /// Builds query text for the parser. The Index group uses prefix matching unless
        /// m_isPerfect is set, while the four WordForm groups always pass true and so never get an
        /// asterisk. With one single-term word x in prefix mode the text begins "( Index:( +x*)) (
        /// WordForm1:( +x))". The groups carry no +, so a match in any one group is enough.
        /// </summary>
        private void Searching()
        {
            string queryStr = "";
            string escSearchWord1 = this.m_sSearchWord1;
            string escSearchWord2 = this.m_sSearchWord2;
            string escSearchWord3 = this.m_sSearchWord3;

            // The escaping is applied to local copies; the m_sSearchWord fields keep the words as
            // given.
            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord1);
            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord2);
            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord3);

            if (this.m_bIndex==true)
            {
                queryStr += "(";
                queryStr += this._make_query("Index", escSearchWord1, escSearchWord2, escSearchWord3, this.m_isPerfect);
                queryStr += ")";
                queryStr += " (";
                queryStr += this._make_query("WordForm1", escSearchWord1, escSearchWord2, escSearchWord3,true);
                queryStr += ")";
                queryStr += " (";
                queryStr += this._make_query("WordForm2", escSearchWord1, escSearchWord2, escSearchWord3, true);
                queryStr += ")";
                queryStr += " (";
                queryStr += this._make_query("WordForm3", escSearchWord1, escSearchWord2, escSearchWord3, true);
                queryStr += ")";
                queryStr += " (";
                queryStr += this._make_query("WordForm4", escSearchWord1, escSearchWord2, escSearchWord3, true);
                queryStr += ")";
            }
            else
            {
                queryStr += this._make_query("Example", escSearchWord1, escSearchWord2, escSearchWord3, this.m_isPerfect);
            }

            if (queryStr.Equals(""))
                return;

            Query query = this.queryParser.Parse(queryStr);

            // Sorting on Id orders the hits by the Id field rather than by score.
            this.AryEDictRecord = this.searcher.Search(query, new Sort("Id"));            
            
        }

        /// <summary>
        /// Each non-empty word becomes a required quoted phrase inside each field group, so all the
        /// words must match within one group, while the groups themselves are optional. Words "a b"
        /// and "c" give "( +Index:"a b" +Index:"c") ( +WordForm1:"a b" +WordForm1:"c")" and so on
        /// for the other fields.
        /// </summary>
        private void PerfectSearching()
        {
            string queryStr = "";
            string escSearchWord1 = this.m_sSearchWord1;
            string escSearchWord2 = this.m_sSearchWord2;
            string escSearchWord3 = this.m_sSearchWord3;

            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord1);
            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord2);
            SearchEngine.change_SpecialCharacterEscaping2(ref escSearchWord3);

            if (this.m_bIndex == true)
            {
                queryStr += "(";
                if (escSearchWord1 != "")
                    queryStr += " +Index:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +Index:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +Index:\"" + escSearchWord3 + "\"";
                queryStr += ")";
                queryStr += " (";
                if (escSearchWord1 != "")
                    queryStr += " +WordForm1:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +WordForm1:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +WordForm1:\"" + escSearchWord3 + "\"";
                queryStr += ")";
                queryStr += " (";
                if (escSearchWord1 != "")
                    queryStr += " +WordForm2:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +WordForm2:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +WordForm2:\"" + escSearchWord3 + "\"";
                queryStr += ")";
                queryStr += " (";
                if (escSearchWord1 != "")
                    queryStr += " +WordForm3:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +WordForm3:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +WordForm3:\"" + escSearchWord3 + "\"";
                queryStr += ")";
                queryStr += " (";
                if (escSearchWord1 != "")
                    queryStr += " +WordForm4:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +WordForm4:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +WordForm4:\"" + escSearchWord3 + "\"";
                queryStr += ")";
            }
            else
            {
                if (escSearchWord1 != "")
                    queryStr += " +Example:\"" + escSearchWord1 + "\"";
                if (escSearchWord2 != "")
                    queryStr += " +Example:\"" + escSearchWord2 + "\"";
                if (escSearchWord3 != "")
                    queryStr += " +Example:\"" + escSearchWord3 + "\"";
            }

            // Only the Example branch can leave the text empty, when all three words are empty.
            // The method then returns and keeps the null that SearchWord set.
            if (queryStr.Equals(""))
                return;

            Query query = this.queryParser.Parse(queryStr);

            this.AryEDictRecord = this.searcher.Search(query, new Sort("Id"));

        }

        /// <summary>
        /// Builds the prefix search from query objects instead of parsed text. _make_query2 gives
        /// each field a BooleanQuery whose clauses are all required. Those field queries are added
        /// as optional (required false, prohibited false), so a document matches when every search
        /// term matches within any one field.
        /// </summary>
        private void Searching2()
        {
            // 1．由索引字段中查询二
            BooleanQuery quickPrefixQuery = new BooleanQuery();
            string sSearchWord1 = this.m_sSearchWord1;
            string sSearchWord2 = this.m_sSearchWord2;
            string sSearchWord3 = this.m_sSearchWord3;
            if (this.m_bIndex == true)
            {
                BooleanQuery terms = new BooleanQuery();
                _make_query2(ref terms, "Index", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);

                terms = new BooleanQuery();
                _make_query2(ref terms, "WordForm1", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);

                terms = new BooleanQuery();
                _make_query2(ref terms, "WordForm2", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);

                terms = new BooleanQuery();
                _make_query2(ref terms, "WordForm3", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);

                terms = new BooleanQuery();
                _make_query2(ref terms, "WordForm4", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);
            }
            else
            {
                BooleanQuery terms = new BooleanQuery();
                _make_query2(ref terms, "Example", sSearchWord1, sSearchWord2, sSearchWord3);
                quickPrefixQuery.Add(terms, false, false);
            }

            // A prefix that expands to more terms than BooleanQuery's clause limit makes Search
            // throw. SearchProc swallows that, and the result stays null.
            this.AryEDictRecord = this.searcher.Search(quickPrefixQuery, new Sort("Id"));
        }

        /// <summary>
        /// Laid out like Searching2, but each field's clauses come from _make_Perfectquery: exact
        /// phrases for words without Japanese characters, and per-term prefixes for words that have
        /// them.
        /// </summary>
        private void PerfectSearching2()
        {
            // 1．由索引字段中查询
            BooleanQuery bquery = new BooleanQuery();
            string sSearchWord1 = this.m_sSearchWord1;
            string sSearchWord2 = this.m_sSearchWord2;
            string sSearchWord3 = this.m_sSearchWord3;
            if (this.m_bIndex == true)
            {
                BooleanQuery phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "Index", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);

                phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "WordForm1", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);

                phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "WordForm2", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);

                phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "WordForm3", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);

                phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "WordForm4", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);
            }
            else
            {
                BooleanQuery phrasequery = new BooleanQuery();
                _make_Perfectquery(ref phrasequery, "Example", sSearchWord1, sSearchWord2, sSearchWord3);
                bquery.Add(phrasequery, false, false);
            }
            this.AryEDictRecord = this.searcher.Search(bquery, new Sort("Id"));            
        }

        // ユーティリティ

        private string CheckNull(string item)
        {
            // Turns null into the empty string and returns any other value unchanged.
            if (item == null)
                item = "";

            return item;
        }

        
        /// <summary>
        /// Finds documents whose Id and SubId keyword fields equal the given values; both clauses
        /// are required. WhitespaceAnalyzer keeps each value as one term, which fits the
        /// untokenized Keyword fields that AddDoc writes. The :S specifier has no effect on string
        /// arguments. Hits come back in score order.
        /// </summary>
        public Hits Query(string id, string subid)
        {
            string queryStr = string.Format("+Id:{0:S} +SubId:{1:S}", id, subid);

            Query query = QueryParser.Parse(queryStr, null, new WhitespaceAnalyzer());

            return this.searcher.Search(query);
        }

        /// <summary>
        /// Reads the stored document at an internal number. Any exception, such as for a deleted or
        /// out-of-range number, gives null, and GetLastDoc relies on that to pass over empty slots.
        /// </summary>
        public Document InterIdQuery(int interid)
        {
            Document doc;
            try
            {
                doc = this.searcher.Doc(interid);
            }
            catch (Exception)
            {
                return null;
            }

            return doc;
        }

        /// <summary>
        /// Appends one EDictRecord per readable document to arrList without clearing it first;
        /// InterId is the slot number. The inner catch skips deleted slots and documents that fail
        /// to convert, so the list can come out shorter than MaxDoc. Returns false only when MaxDoc
        /// itself throws, and in that case nothing has been added.
        /// </summary>
        public bool GetAllData(ref ArrayList arrList)
        {
            try
            {
                int jMax = this.searcher.MaxDoc();
                for (int j = 0; j < jMax; j++)
                {
                    try
                    {
                        Document doc = this.searcher.Doc(j);
                        EDictRecord edictRecord = new EDictRecord();
                        edictRecord.InterId = j;
                        edictRecord.Id = doc.Get("Id");
                        edictRecord.SubId = doc.Get("SubId");

                        // 必ずしも見よ、例文が En|Jp の形でくるとは限らない
                        string s = doc.Get("Index");
                        // A stored "cat | neko" splits into "cat " and " neko", trimmed to cat and
                        // neko. With fewer than two parts, IndexEn and IndexJp stay unset, and
                        // parts after the second are dropped. A missing Index field gives null,
                        // Split throws, and the document is skipped.
                        string[] sa = s.Split('|');
                        if (sa.Length > 1)
                        {
                            edictRecord.IndexEn = sa[0].Trim();
                            edictRecord.IndexJp = sa[1].Trim();
                        }
                        edictRecord.Comment = doc.Get("Comment");
                        s = doc.Get("Example");
                        sa = s.Split('|');
                        if (sa.Length > 1)
                        {
                            edictRecord.ExampleEn = sa[0].Trim();
                            edictRecord.ExampleJp = sa[1].Trim();
                        }
                        edictRecord.Comment = doc.Get("Comment");
                        edictRecord.WordForm1 = doc.Get("WordForm1");
                        edictRecord.WordForm2 = doc.Get("WordForm2");
                        edictRecord.WordForm3 = doc.Get("WordForm3");
                        edictRecord.WordForm4 = doc.Get("WordForm4");
                        edictRecord.Speech = doc.Get("Speech");

                        arrList.Add(edictRecord);
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces " Field:( ... )" with one required term for each analyzer term of each
        /// non-empty word. In prefix mode an asterisk follows each word's last term: terms x and y
        /// from word 1 plus z from word 2 give " Index:( +x +y* +z*)". Exact mode leaves out the
        /// asterisks. With all three words empty the result is " Index:()".
        /// </summary>
        private string _make_query(string sSearchField, string sSearchWord1, string sSearchWord2, string sSearchWord3,
                                   bool bperfect_search)
        {
            string queryStr = "";

            queryStr += string.Format(@" {0:S}:(", sSearchField);
            ArrayList aryTerms;

            if (sSearchWord1 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord1);
                foreach (string sTerm in aryTerms)
                {
                    queryStr += string.Format(@" +{0:S}", sTerm);
                }
                if (!bperfect_search)
                {
                    queryStr += (@"*");
                }
            }
            if (sSearchWord2 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord2);
                foreach (string sTerm in aryTerms)
                {
                    queryStr += string.Format(@" +{0:S}", sTerm);
                }
                if (!bperfect_search)
                {
                    queryStr += (@"*");
                }
            }
            if (sSearchWord3 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord3);
                foreach (string sTerm in aryTerms)
                {
                    queryStr += string.Format(@" +{0:S}", sTerm);
                }
                if (!bperfect_search)
                {
                    queryStr += (@"*");
                }
            }
            queryStr += (@")");

            return queryStr;
        }


        //only not perfect
        private void _make_query2(ref BooleanQuery bquery, string sSearchField, string sSearchWord1, string sSearchWord2, string sSearchWord3)
        {
            // For each non-empty word, adds to bquery a required TermQuery for every analyzer term
            // except the last and a required PrefixQuery for the last, so the final term may still
            // be incomplete: terms a, b, c give +a +b +c*. All three word slots add to the same
            // query, so every word has to match in this field.
            ArrayList aryTerms;
            TermQuery cjk_query;
            PrefixQuery prefix_query;

            if (sSearchWord1 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord1);
                // A word that yields no terms adds no clause. The Count check also keeps
                // aryTerms[i] from reading index 0 of an empty list.
                if (aryTerms.Count > 0)
                {
                    int i = 0;
                    // The loop stops one short of the end, leaving i at Count - 1, which is the
                    // last term.
                    for (; i < aryTerms.Count - 1; i++)
                    {
                        string sTerm = (string)aryTerms[i];
                        cjk_query = new TermQuery(new Term(sSearchField, sTerm));
                        bquery.Add(cjk_query, true, false);
                    }
                    string sLastTerm = (string)aryTerms[i];
                    prefix_query = new PrefixQuery(new Term(sSearchField, sLastTerm));
                    bquery.Add(prefix_query, true, false);
                }
            }
            if (sSearchWord2 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord2);
                if (aryTerms.Count > 0)
                {
                    int i = 0;
                    for (; i < aryTerms.Count - 1; i++)
                    {
                        string sTerm = (string)aryTerms[i];
                        cjk_query = new TermQuery(new Term(sSearchField, sTerm));
                        bquery.Add(cjk_query, true, false);
                    }
                    string sLastTerm = (string)aryTerms[i];
                    prefix_query = new PrefixQuery(new Term(sSearchField, sLastTerm));
                    bquery.Add(prefix_query, true, false);
                }
            }
            if (sSearchWord3 != "")
            {
                aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord3);
                if (aryTerms.Count > 0)
                {
                    int i = 0;
                    for (; i < aryTerms.Count - 1; i++)
                    {
                        string sTerm = (string)aryTerms[i];
                        cjk_query = new TermQuery(new Term(sSearchField, sTerm));
                        bquery.Add(cjk_query, true, false);
                    }
                    string sLastTerm = (string)aryTerms[i];
                    prefix_query = new PrefixQuery(new Term(sSearchField, sLastTerm));
                    bquery.Add(prefix_query, true, false);
                }
            }
        }

        //only perfect
        private void _make_Perfectquery(ref BooleanQuery bquery, string sSearchField, string sSearchWord1, string sSearchWord2, string sSearchWord3)
        {
            // For each non-empty word that contains Japanese characters, every analyzer term
            // becomes a required PrefixQuery, with no order between them. For any other word, its
            // terms form one required PhraseQuery, so they must appear adjacent and in order in
            // the field. All clauses share bquery, so every word must match in this field.
            ArrayList aryTerms;
            PhraseQuery phraseQuery;
            PrefixQuery prefix_query;

            if (sSearchWord1 != "")
            {
                if (_make_Perfectquery_HasJapanChar(sSearchWord1))
                {
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord1);
                    foreach (string sTerm in aryTerms)
                    {
                        prefix_query = new PrefixQuery(new Term(sSearchField, sTerm));
                        bquery.Add(prefix_query, true, false);
                    }
                }
                else
                {
                    phraseQuery = new PhraseQuery();
                    // Slop 0 allows no gap and no reordering between the phrase's positions.
                    phraseQuery.SetSlop(0);
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord1);
                    foreach (string sTerm in aryTerms)
                    {
                        phraseQuery.Add(new Term(sSearchField, sTerm));
                    }
                    bquery.Add(phraseQuery, true, false);
                }
            }
            if (sSearchWord2 != "")
            {
                if (_make_Perfectquery_HasJapanChar(sSearchWord2))
                {
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord2);
                    foreach (string sTerm in aryTerms)
                    {
                        prefix_query = new PrefixQuery(new Term(sSearchField, sTerm));
                        bquery.Add(prefix_query, true, false);
                    }
                }
                else
                {
                    phraseQuery = new PhraseQuery();
                    phraseQuery.SetSlop(0);
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord2);
                    foreach (string sTerm in aryTerms)
                    {
                        phraseQuery.Add(new Term(sSearchField, sTerm));
                    }
                    bquery.Add(phraseQuery, true, false);
                }
            }
            if (sSearchWord3 != "")
            {
                if (_make_Perfectquery_HasJapanChar(sSearchWord3))
                {
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord3);
                    foreach (string sTerm in aryTerms)
                    {
                        prefix_query = new PrefixQuery(new Term(sSearchField, sTerm));
                        bquery.Add(prefix_query, true, false);
                    }
                }
                else
                {
                    phraseQuery = new PhraseQuery();
                    phraseQuery.SetSlop(0);
                    aryTerms = Drarenor.Search.SearchWorker.GetTerms(sSearchWord3);
                    foreach (string sTerm in aryTerms)
                    {
                        phraseQuery.Add(new Term(sSearchField, sTerm));
                    }
                    bquery.Add(phraseQuery, true, false);
                }
            }
        }

        //when sSearchWord holds a japan character (kana or kanji), return true
        private bool _make_Perfectquery_HasJapanChar(string sSearchWord)
        {
            // Returns at the first character found in the Hiragana, Katakana or CJK Unified
            // Ideographs block. Characters from other blocks, halfwidth katakana among them, do
            // not count, and an empty word gives false.
            for (int i = 0; i < sSearchWord.Length; i++)
            {
                SupportClassCJK.UnicodeSetSupport sub = SupportClassCJK.UnicodeSetSupport.BlockOf(sSearchWord[i]);
                if (sub == SupportClassCJK.UnicodeSetSupport.Hiragana ||
                    sub == SupportClassCJK.UnicodeSetSupport.Katakana ||
                    sub == SupportClassCJK.UnicodeSetSupport.CjkUnifiedIdeographs)
                {
                    return true;
                }
            }
            return false;
        }
        //'完璧な方法'ではないため、特定の検索条件では正しく検索されない場合があり
        public static bool Is_Correct_IndexFind(Document doc, string sSearchWord1, string sSearchWord2, string sSearchWord3)
        {
            // Rechecks a hit as plain substrings. The Index and four WordForm values are joined
            // with spaces, passed through SearchEngine.Normalize and kata2hira, then lower-cased.
            // Each search word, put through the same calls, must occur somewhere in that text. A
            // null field joins as an empty string.
            string sDocIndex = doc.Get("Index") + " " + doc.Get("WordForm1") + " " + doc.Get("WordForm2") + " " + doc.Get("WordForm3") + " " + doc.Get("WordForm4");
            Drarenor.Search.SearchEngine.Normalize(ref sDocIndex);
            Drarenor.Search.SearchEngine.kata2hira(ref sDocIndex);
            string sIndex = sDocIndex.ToLower();

            // The words are lower-cased before the two calls, while the document text is
            // lower-cased after them. A null word makes ToLower throw, so unused slots must be
            // empty strings.
            string sWord1 = sSearchWord1.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord1);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord1);

            string sWord2 = sSearchWord2.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord2);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord2);

            string sWord3 = sSearchWord3.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord3);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord3);

            // Contains is always true for an empty word, so unused slots never reject a document.
            if (!sIndex.Contains(sWord1))
            {
                return false;
            }
            if (!sIndex.Contains(sWord2))
            {
                return false;
            }
            if (!sIndex.Contains(sWord3))
            {
                return false;
            }

            return true;
        }
        //'完璧な方法'ではないため、特定の検索条件では正しく検索されない場合があり
        public static bool Is_Correct_ExampleFind(Document doc, string sSearchWord1, string sSearchWord2, string sSearchWord3)
        {
            // Runs the same substring check against the Example text alone. That text is stored as
            // "En | Jp", so a word that spans the separator, such as "cat neko", is not found in
            // "cat | neko".
            string sDocExample = doc.Get("Example");
            Drarenor.Search.SearchEngine.Normalize(ref sDocExample);
            Drarenor.Search.SearchEngine.kata2hira(ref sDocExample);
            string sExample = sDocExample.ToLower();

            string sWord1 = sSearchWord1.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord1);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord1);

            string sWord2 = sSearchWord2.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord2);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord2);

            string sWord3 = sSearchWord3.ToLower();
            Drarenor.Search.SearchEngine.Normalize(ref sWord3);
            Drarenor.Search.SearchEngine.kata2hira(ref sWord3);

            if (!sExample.Contains(sWord1))
            {
                return false;
            }
            if (!sExample.Contains(sWord2))
            {
                return false;
            }
            if (!sExample.Contains(sWord3))
            {
                return false;
            }

            return true;
        }

        private string _make_query_jpn(string sSearchField, string sSearchWord)
        {
            // Turns one word into required clauses on a single field. One character becomes a
            // prefix clause, two characters an exact term, and longer words are cut into
            // consecutive pairs that do not overlap: "abcde" gives " +F:ab +F:cd". The leftover e
            // is never added, because st is only flushed when it reaches length 2.
            string queryStr = "";

            if (sSearchWord.Length == 0)
                return queryStr;

            if (sSearchWord.Length == 1)
            {
                queryStr += string.Format(@" +{0:S}:{1:S}*", sSearchField, sSearchWord);
            }
            else if (sSearchWord.Length == 2)
            {
                queryStr += string.Format(@" +{0:S}:{1:S}", sSearchField, sSearchWord);
            }
            else
            {
                string st = "";
                foreach (char ch in sSearchWord)
                {
                    st = st + ch;
                    if (st.Length >= 2)
                    {
                        queryStr += string.Format(@" +{0:S}:{1:S}", sSearchField, st);
                        st = "";
                    }
                }
            }

            return queryStr;
        }

        //---------------------------

        public bool Optimize()
        {
            // Merges the index segments with an IndexWriter opened with create false, which works
            // on the existing index instead of replacing it. A null searcher marks that it has to
            // be reopened, and finally reopens it after success or failure. Optimizing renumbers
            // documents and removes deleted slots, so InterId values taken before the call no
            // longer point at the same documents.
            try
            {
                // search thread is stopped

                this.searcher.Close();
                this.searcher = null;

                IndexWriter w = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                w.Optimize();
                w.Close();
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (null == this.searcher)
                    this.searcher = new IndexSearcher(this.m_DirName);
            }

            return true;
        }

        /// <summary>
        /// Deletes only the first document whose Id equals id; others with the same Id stay. When
        /// nothing matches, hits.Id(0) throws before the searcher is closed, and the method returns
        /// false with the searcher still open. The deletion is written when the reader closes.
        /// </summary>
        public bool DeleteDoc(string id, bool optimize)
        {
            int interid;
            Query query;
            Hits hits;

            try
            {
                // The id is parsed as query text on the Id field. WhitespaceAnalyzer keeps it as a
                // single exact term as long as it has no spaces.
                query = QueryParser.Parse(id, "Id", new WhitespaceAnalyzer());
                hits = this.searcher.Search(query);
                interid = hits.Id(0);

                // search thread is stopped
                this.searcher.Close();
                this.searcher = null;

                // The old searcher's snapshot cannot see this deletion, so the finally block opens
                // a new searcher.
                IndexReader r = IndexReader.Open(this.m_DirName);
                r.Delete(interid);
                r.Close();

                if (optimize == true)
                {
                    IndexWriter w = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                    w.Optimize();
                    w.Close();
                }

            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (null == this.searcher)
                    this.searcher = new IndexSearcher(this.m_DirName);
            }

            return true;
        }

        /// <summary>
        /// Deletes by internal number, which has to come from the current numbering, because an
        /// optimize renumbers documents. Without optimize the slot is only marked deleted, so
        /// MaxDoc does not shrink.
        /// </summary>
        public bool DeleteDoc(int interid, bool optimize)
        {
            try
            {
                // search thread is stopped
                this.searcher.Close();
                this.searcher = null;

                IndexReader r = IndexReader.Open(this.m_DirName);
                r.Delete(interid);
                r.Close();

                if (optimize == true)
                {
                    IndexWriter w = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                    w.Optimize();
                    w.Close();
                }

            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (null == this.searcher)
                    this.searcher = new IndexSearcher(this.m_DirName);
            }

            return true;
        }

        /// <summary>
        /// The reader is opened first, on the same unchanged index that the still-open searcher
        /// uses, so the numbers each lookup returns are valid for the reader's deletions. Ids with
        /// no match are skipped without failing, and only the first match of each id is deleted.
        /// All deletions are written together when the reader closes.
        /// </summary>
        public bool DeleteDocs(ref ArrayList arrList, bool optimize)
        {
            try
            {
                IndexReader r = IndexReader.Open(this.m_DirName);

                for (int i = 0; i < arrList.Count; i++)
                {
                    string sSearchId = (string)arrList[i];
                    Query query = QueryParser.Parse(sSearchId, "Id", new WhitespaceAnalyzer());
                    Hits hits = this.searcher.Search(query);
                    if (hits.Length() != 0)
                    {
                        r.Delete(hits.Id(0));
                    }
                }

                // search thread is stopped
                this.searcher.Close();
                this.searcher = null;

                r.Close();

                if (optimize == true)
                {
                    IndexWriter w = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                    w.Optimize();
                    w.Close();
                }

            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (null == this.searcher)
                    this.searcher = new IndexSearcher(this.m_DirName);
            }

            return true;
        }

        /// <summary>
        /// Deletes each internal number in array order through one reader; the array itself is left
        /// unchanged. A number the reader rejects makes the method return false.
        /// </summary>
        public bool DeleteDocs(ref int[] interids, bool optimize)
        {
            try
            {
                IndexReader r = IndexReader.Open(this.m_DirName);
                this.searcher.Close();
                this.searcher = null;

                for (int i = 0; i < interids.Length; i++)
                {
                    r.Delete(interids[i]);
                }

                r.Close();

                if (optimize == true)
                {
                    IndexWriter w = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                    w.Optimize();
                    w.Close();
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (null == this.searcher)
                    this.searcher = new IndexSearcher(this.m_DirName);
            }

            return true;
        }

        /// <summary>
        /// The searcher is closed before the writer opens, and reopened whatever happens. The final
        /// reopen after the finally block closes and replaces the one made inside it.
        /// </summary>
        public bool AddDoc(ref EDictRecord record)
        {
            this.searcher.Close();
            IndexWriter writer = null;
            try
            {
                // create false makes the writer add to the existing index instead of starting a
                // new one.
                writer = new IndexWriter(this.m_DirName, new CJKAnalyzer(), false);
                Document doc = new Document();

                // Id, SubId and Speech are Keyword fields, stored and indexed as one untokenized
                // term, so they match only exactly. Comment is stored but cannot be searched. The
                // Text fields are tokenized by the writer's CJKAnalyzer.
                doc.Add(Field.Keyword("Id", record.Id));
                doc.Add(Field.Keyword("SubId", record.SubId));

                // Index and Example are stored as "En | Jp", and the readers split them on '|'. A
                // '|' inside the English text would move the split point.
                string data = record.IndexEn + @" | " + record.IndexJp;
                doc.Add(Field.Text("Index", data));
                doc.Add(Field.UnIndexed("Comment", record.Comment));
                data = record.ExampleEn + @" | " + record.ExampleJp;
                doc.Add(Field.Text("Example", data));
                doc.Add(Field.Text("WordForm1", record.WordForm1));
                doc.Add(Field.Text("WordForm2", record.WordForm2));
                doc.Add(Field.Text("WordForm3", record.WordForm3));
                doc.Add(Field.Text("WordForm4", record.WordForm4));
                doc.Add(Field.Keyword("Speech", record.Speech));

                writer.AddDocument(doc);
                writer.Close();
            }
            catch (System.Exception)
            {
                // The writer holds the index's write lock until it is closed.
                if (writer != null) writer.Close();
                return false;
            }
            finally
            {
                this.searcher = new IndexSearcher(this.m_DirName);
            }

            this.searcher.Close();
            this.searcher = new IndexSearcher(this.m_DirName);
            return true;
        }

        /// <summary>
        /// Adds every EDictRecord in arrList through one IndexWriter, building each document field
        /// for field as AddDoc does, and shows a progress form while it runs on the caller's
        /// thread. Returns false on the first exception. The form is disposed and the searcher
        /// reopened either way.
        /// </summary>
        public bool AddDocs(ref ArrayList arrList)
        {
            this.searcher.Close();
            EDIC2.ProgressBar frm = new EDIC2.ProgressBar();

            try
            {
                frm.MyShow();
                frm.progressBar1.Minimum = 0;
                frm.progressBar1.Maximum = 100;
                frm.progressBar1.Value = 0;
                // Application.DoEvents handles pending window messages. That lets the form paint,
                // but it also lets other UI events run before this method returns.
                Application.DoEvents();

                CJKAnalyzer analyzer = new CJKAnalyzer();
                IndexWriter writer = new IndexWriter(this.m_DirName, analyzer, false);

                int iPbarValueOld = -1;

                for (int i = 0; i < arrList.Count; i++)
                {
                    iPbarValueOld = frm.progressBar1.Value;
                    // The percent of records done, in integer math: with 250 records, i = 125
                    // gives 12500 / 250 = 50. An empty list skips the loop, so there is no
                    // division by zero.
                    frm.progressBar1.Value = (i * 100) / arrList.Count;

                    // The form is redrawn only when the percent changes, so at most about a
                    // hundred times however long the list is.
                    if (iPbarValueOld != frm.progressBar1.Value)
                    {
                        frm.Refresh();
                        Application.DoEvents();
                        iPbarValueOld = frm.progressBar1.Value;
                    }

                    EDictRecord record = (EDictRecord)arrList[i];
                    Document doc = new Document();

                    doc.Add(Field.Keyword("Id", record.Id));
                    doc.Add(Field.Keyword("SubId", record.SubId));

                    string data = record.IndexEn + @" | " + record.IndexJp;
                    doc.Add(Field.Text("Index", data));
                    doc.Add(Field.UnIndexed("Comment", record.Comment));
                    data = record.ExampleEn + @" | " + record.ExampleJp;
                    doc.Add(Field.Text("Example", data));
                    doc.Add(Field.Text("WordForm1", record.WordForm1));
                    doc.Add(Field.Text("WordForm2", record.WordForm2));
                    doc.Add(Field.Text("WordForm3", record.WordForm3));
                    doc.Add(Field.Text("WordForm4", record.WordForm4));
                    doc.Add(Field.Keyword("Speech", record.Speech));

                    writer.AddDocument(doc);

                }

                // Closing the writer once writes every added document together.
                writer.Close();

            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                frm.progressBar1.Value = 100;
                Application.DoEvents();
                frm.Dispose();
                frm = null;
                this.searcher = new IndexSearcher(this.m_DirName);
            }

            this.searcher.Close();
            this.searcher = new IndexSearcher(this.m_DirName);
            return true;
        }

        /// <summary>
        /// Deletes the first document with this Id without optimizing, then adds record as a new
        /// document; the Id stored is the record's own, not the id argument. If no document has the
        /// id, nothing is added and false is returned. If the add fails after the delete succeeded,
        /// the old document stays deleted.
        /// </summary>
        public bool UpdateDoc(string id, ref EDictRecord record)
        {
            if (this.DeleteDoc(id, false) == false)
                return false;

            return this.AddDoc(ref record);
        }

        public void Propose_Search(string sSearchWord)
        {
            // Runs on the caller's thread. The Hits, in score order, go into AryEDictRecord and so
            // into the shared hashtable, and an empty word leaves that entry null.
            this.AryEDictRecord = null;
            if (sSearchWord.Equals(""))
                return;

            BooleanQuery jpQuery = new BooleanQuery();
            // The filter admits only documents whose Speech keyword exactly equals one of these
            // six values. The clauses are optional, so matching any one of them is enough.
            jpQuery.Add(new TermQuery(new Term("Speech", "名詞")), false, false);
            jpQuery.Add(new TermQuery(new Term("Speech", "形容詞")), false, false);
            jpQuery.Add(new TermQuery(new Term("Speech", "名詞・複数")), false, false);
            jpQuery.Add(new TermQuery(new Term("Speech", "動詞")), false, false);
            jpQuery.Add(new TermQuery(new Term("Speech", "副詞")), false, false);
            jpQuery.Add(new TermQuery(new Term("Speech", "前置詞")), false, false);

            QueryFilter jpFilter = new QueryFilter(jpQuery);
            // ~0.63 makes the parser build a fuzzy query on Index that accepts terms whose
            // similarity to the word is at least 0.63. SimpleAnalyzer lower-cases the word and
            // splits it at non-letters.
            string queryStr = "Index:" + sSearchWord + "~0.63";
            Query query = QueryParser.Parse(queryStr, null, new SimpleAnalyzer());

            this.AryEDictRecord = this.searcher.Search(query, jpFilter);
        }

        /// <summary>
        /// Returns the single best-scoring document whose Index or any WordForm field holds the
        /// word as a term, or null for an empty word or no hit. WhitespaceAnalyzer keeps the word's
        /// case and punctuation as typed. InterId is that hit's internal number.
        /// </summary>
        public EDictRecord AutoSearch(string sSearchWord)
        {
            if (sSearchWord.Equals(""))
                return null;

            string[] sa = { "Index", "WordForm1", "WordForm2", "WordForm3", "WordForm4" };
            Query query = MultiFieldQueryParser.Parse(sSearchWord, sa, new WhitespaceAnalyzer());

            Hits hits = this.searcher.Search(query);
            if (0 == hits.Length())
                return null;

            Document doc = hits.Doc(0);
            EDictRecord record = new EDictRecord();
            record.WordForm1 = doc.Get("WordForm1");
            record.WordForm2 = doc.Get("WordForm2");
            record.WordForm3 = doc.Get("WordForm3");
            record.WordForm4 = doc.Get("WordForm4");
            record.InterId = hits.Id(0);
            record.Id = doc.Get("Id");
            record.SubId = doc.Get("SubId");

            string s = doc.Get("Index");
            string[] ss = s.Split('|');
            if (ss.Length > 1)
            {
                record.IndexEn = ss[0].Trim();
                record.IndexJp = ss[1].Trim();
            }

            record.Comment = doc.Get("Comment");
            s = doc.Get("Example");
            ss = s.Split('|');
            if (ss.Length > 1)
            {
                record.ExampleEn = ss[0].Trim();
                record.ExampleJp = ss[1].Trim();
            }

            record.Speech = doc.Get("Speech");

            return record;
        }

        /// <summary>
        /// Tokenizes text with the same CJKAnalyzer that the writers index with and returns the
        /// token texts in order, so query terms line up with indexed terms. A run of CJK characters
        /// comes out as overlapping two-character tokens, and a Latin word as one lower-cased
        /// token.
        /// </summary>
        public static ArrayList GetTerms(string streamdata)
        {
            ArrayList termlist = new ArrayList();

            System.IO.TextReader reader = new StringReader(streamdata);
            CJKAnalyzer analyzer = new CJKAnalyzer();

            TokenStream stream = analyzer.TokenStream(null, reader);

            try
            {
                Token token = stream.Next();
                while (token != null)
                {
                    string termText = token.TermText();
                    termText.Trim();
                    if (!termText.Equals(""))
                    {
                        // The token text is added as produced. The Trim call above does not change
                        // termText.
                        termlist.Add(token.TermText());
                    }
                    token = stream.Next();
                }
            }
            finally
            {
                // The stream is closed even when Next throws.
                stream.Close();
            }

            return termlist;
        }

        /// <summary>
        /// The live document with the highest Id (Ids are fixed-width digits), null when there is
        /// none. Not simply the last slot: an edit re-adds an older Id at the end, and a deleted
        /// last slot reads as null.
        /// </summary>
        public EDictRecord GetLastDoc()
        {
            int n = this.searcher.MaxDoc();
            int last = -1;
            Document doc = null;

            if (0 == n)
                return null;

            for (int j = 0; j < n; j++)
            {
                Document d = this.InterIdQuery(j);
                // Only a strictly greater Id replaces the current pick, so on a tie the earliest
                // slot wins. With Ids 0005, 0012 and 0007 in slots 0 to 2, the loop ends on slot
                // 1. CompareOrdinal compares character codes, which puts digit strings of equal
                // width in numeric order.
                if (null != d && (null == doc || string.CompareOrdinal(d.Get("Id"), doc.Get("Id")) > 0))
                {
                    doc = d;
                    last = j;
                }
            }
            // Every slot was deleted or unreadable.
            if (null == doc)
                return null;

            EDictRecord record = new EDictRecord();
            // The slot found, which stays valid only until the next optimize renumbers documents.
            record.InterId = last;
            record.Id = doc.Get("Id");
            record.SubId = doc.Get("SubId");

            string s = doc.Get("Index");
            string[] ss = s.Split('|');
            if (ss.Length > 1)
            {
                record.IndexEn = ss[0].Trim();
                record.IndexJp = ss[1].Trim();
            }

            record.Comment = doc.Get("Comment");
            s = doc.Get("Example");
            ss = s.Split('|');
            if (ss.Length > 1)
            {
                record.ExampleEn = ss[0].Trim();
                record.ExampleJp = ss[1].Trim();
            }

            record.WordForm1 = doc.Get("WordForm1");
            record.WordForm2 = doc.Get("WordForm2");
            record.WordForm3 = doc.Get("WordForm3");
            record.WordForm4 = doc.Get("WordForm4");
            record.Speech = doc.Get("Speech");


            return record;
        }
    }
}
