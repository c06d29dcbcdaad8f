/*
 * Main window of a dictionary lookup: up to three typed words are searched through Program.se,
 * matches are listed in dgvList through m_Table, and one record is shown in rtbView. SelectWord
 * queries on the window's thread and then starts up to two background threads: ReceivePerfect for
 * exact matches, then ReceiveOrder for the rest, which skips records in m_hash. Rows are added
 * only through Invoke-marshalled helpers, and FinalProcessing ends each listing. Every list,
 * catalog or record view is pushed onto back history for Back and Next to replay. The constructor
 * creates Program.p_config and Program.se, which LoadSettings and every search read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Security.Permissions;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Drarenor.TextOut;
using Drarenor.Search;
using System.Drawing.Text;
using System.Drawing.Printing;

namespace EDIC2
{
	/// <summary>
	/// Several fields are shared between the window's thread and the two listing threads. m_RowCnt,
	/// m_hash, m_srcMode, m_srcWordInfo and the thread fields are read by ReceivePerfect and
	/// ReceiveOrder. Changes to m_Table and to the controls go through Invoke in the helper
	/// methods.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Cap on listed entries. SelectWord compares the summed hit counts with it, and each
		/// listing thread stops itself once m_RowCnt passes 19999, which is the same 20000.
		/// </summary>
		private const int MAX_ROW_COUNT = 20000;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem mmFile;
		private System.Windows.Forms.ToolStripMenuItem mmEdit;
		private System.Windows.Forms.ToolStripMenuItem mmPrint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mmExit;
		private System.Windows.Forms.ToolStripMenuItem mmHelps;
		private System.Windows.Forms.ToolStripMenuItem mmView;
		private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.Panel panelSearch;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.TextBox txtWordBox3;
        private System.Windows.Forms.ComboBox cbWordBox1;
		private System.Windows.Forms.TextBox txtWordBox2;
		private System.Windows.Forms.Button btnClear;
		/// <summary>
		/// The search being shown: its words, modes, view mode and record ids. SearchingSrcWord,
		/// btnCatalog_Click, ViewRichText and SearchHistoryWord fill it, BuildSrcHistory pushes it
		/// onto m_backHistoryList, and the listing threads read its words to filter hits.
		/// </summary>
		private SrcWordInfo m_srcWordInfo;
		/// <summary>
		/// Keys of the records ReceivePerfect has listed, each being the Id followed by the InterId
		/// as text. ReceiveOrder skips any key found here, so a record found by both passes is
		/// listed once. SelectWord clears it before each search.
		/// </summary>
		private Hashtable m_hash = new Hashtable();
		/// <summary>
		/// Counts listed entries, not grid rows. ListingListView adds one per call and one more
		/// when an index record gets both its plain rows and its form rows. An index entry is
		/// therefore 3 or 6 rows, and an example entry is 2.
		/// </summary>
		private int m_RowCnt = 0;
		private SearchMode m_srcMode = SearchMode.index;
		/// <summary>
		/// Set only by ShowMessage when the user cancels at the 20000 limit. btnClear_Click then
		/// skips its own stop message and clears the flag again.
		/// </summary>
		private bool m_MaxCheck = false;
		private bool m_ClickDgv = false;
		/// <summary>
		/// Print flags read by pDoc_BeginPrint and docToPrint_PrintPage. m_Preview marks the next
		/// BeginPrint as the preview's own job. m_PreviewPrint records that a preview has started.
		/// m_UsePrint decides whether any page is drawn at all.
		/// </summary>
		private bool m_Preview = false;
		private bool m_PreviewPrint = false;
		private bool m_UsePrint = false;
		/// <summary>
		/// Page numbering for printing the detail view. m_PageNo is the page being drawn, and
		/// m_StartPage and m_EndPage hold the print dialog's range, taken in pDoc_BeginPrint.
		/// </summary>
		private int m_PageNo = 1;
		private int m_StartPage = 1;
		private int m_EndPage = 1;
		/// <summary>
		/// Arrangement (first, fstAndPft or perfect) used by the next search.
		/// ChangeSearchArrangeMethod sets it and also writes it to the config.
		/// </summary>
		private SearchArrMode m_srcArrMode;
		/// <summary>
		/// Widths read by GetColumnMenuWidth. For index lists they give the second column's width
		/// and the width kept free for it; the Ex pair does the same for example lists. SetFontSize
		/// replaces all four for each font size.
		/// </summary>
		private int m_ColumnMenuSize = 185;
		private int m_ColumnMenuGapSize = 176;
		private int m_ColumnMenuExSize = 120;
		private int m_ColumnMenuExGapSize = 120;

        /// <summary>
        /// The grid's data. col1 holds the shown text, col2 a dictionary name or an action label
        /// such as "[全文を表示]", and col3 a record Id or InterId that dgvList_CellDoubleClick reads
        /// back. ChangeSizeDgvColumn hides col3.
        /// </summary>
        System.Data.DataTable m_Table = new DataTable("ResultTB");
        System.Data.DataColumn m_Column1 = new DataColumn("col1", System.Type.GetType("System.String"));
        System.Data.DataColumn m_Column2 = new DataColumn("col2", System.Type.GetType("System.String"));
        System.Data.DataColumn m_Column3 = new DataColumn("col3", System.Type.GetType("System.String"));

		/// <summary>
		/// True while the detail view shows an example, so that CatalogNextBack and ListingCatalog
		/// step through examples instead of headwords. ViewRichText sets it.
		/// </summary>
		private bool m_isLookViewExam = false;
		/// <summary>
		/// Record shown in the detail view. CatalogNextBack and ListingCatalog start from its
		/// InterId, in the table named by the first three characters of its Id. It is null while
		/// proposals are shown instead.
		/// </summary>
		private EDictRecord m_CurrRow = null;
		/// <summary>
		/// While true, dgvList_CellEnter keeps any cell selectable. It is on while rows are being
		/// added, and FinalProcessing and ListCatalog turn it off; after that only the action
		/// labels in column 1 stay selected.
		/// </summary>
		private bool m_IsCellClickPass;
		/// <summary>
		/// Colour pattern for dgvList_CellFormatting: the integer value of m_srcMode when the list
		/// was last sized. A value of 0 gives three-row bands, and any other value gives two-row
		/// bands.
		/// </summary>
		private int m_lstFormatColor = 0;
		/// <summary>
		/// Point size for the detail view's bold headings and enlarged words, set by SetFontSize
		/// from the config.
		/// </summary>
		private int m_FontContentSize = 0;
		/// <summary>
		/// Back and next navigation. The last item of m_backHistoryList is the current view, and
		/// the item before it is where Back goes. m_nextHistoryList is a stack that Back pushes and
		/// Next pops, and each new entry empties it.
		/// </summary>
		private IList<SrcWordInfo> m_backHistoryList = new List<SrcWordInfo>();
		private IList<SrcWordInfo> m_nextHistoryList = new List<SrcWordInfo>();
		/// <summary>
		/// Words offered by cbWordBox1, most recent first, at most 50 (see KeepComboBoxSearchWord).
		/// </summary>
		private IList<string> m_ComboboxHistoryList = new List<string>();

		private PrintDialog printdg;
		private PageSettings m_PageSetting = null;
		private DataGridViewPrinter m_MyDataGridViewPrinter = null;
		private int m_PrintCharPos = 0;
		private System.Windows.Forms.ToolStripStatusLabel tsslblNum;
		private DataGridViewEx dgvList;
		/// <summary>
		/// Listing threads started by SelectWord. m_ThreadPerfect lists the exact-match hits, and
		/// m_ThreadOrder lists the other hits after joining m_ThreadPerfect. Both are background
		/// threads, so neither keeps the process alive.
		/// </summary>
		private Thread m_ThreadOrder;
		private Thread m_ThreadPerfect;
		/// <summary>
		/// Copy of the exact-match hits, keyed by dictionary. It is needed because the second
		/// SearchWord call in SelectWord refills Program.se.HtAryEdic2Datas before ReceivePerfect
		/// reads the hits.
		/// </summary>
		private Hashtable m_HtAryEdic2Datas;
		private Drarenor.TextOut.GuyTextOut guyTextOut;
		private System.Windows.Forms.ToolStripMenuItem mmCopy;
		private System.Windows.Forms.ToolStripMenuItem mmAllSelect;
		private System.Windows.Forms.ToolStripMenuItem mmFont;
		private System.Windows.Forms.ToolStripMenuItem mmFontSmall;
		private System.Windows.Forms.ToolStripMenuItem mmFontNormal;
		private System.Windows.Forms.ToolStripMenuItem mmFontLarge;
		private System.Windows.Forms.ToolStripMenuItem mmSetting;
		private System.Windows.Forms.ToolStripMenuItem mmHooking;
		private Font m_ListFont;
		private Font m_ViewFont;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem mmUserDic;
		private System.Windows.Forms.ToolStripMenuItem mmDicSetting;
		private System.Windows.Forms.ToolStripMenuItem mmVersionInfo;
		private bool m_AutoSearch = false;
		private System.Windows.Forms.Panel panelReadingMode;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private RichTextBoxEx rtbView;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCatalog;
		private System.Windows.Forms.Button btnBefore;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolStripMenuItem mmPageSetup;
		private System.Windows.Forms.ToolStripMenuItem mmPreview;
		private System.Windows.Forms.ContextMenuStrip contextMenuRtb;
		private System.Windows.Forms.ToolStripMenuItem cmAllSelect;
		private System.Windows.Forms.ToolStripMenuItem cmCopy;
		private System.Windows.Forms.ToolStripDropDownButton tbmArrSearch;
		private System.Windows.Forms.ToolStripMenuItem tbmArrSearchOrderDic;
		private System.Windows.Forms.ToolStripMenuItem tbmArrSearchOrderPerfect;
		private System.Windows.Forms.ToolStripMenuItem tbmArrSearchAgreePerfect;
        private System.Windows.Forms.ToolStripButton tsbWord;
        private System.Windows.Forms.ToolStripButton tsbExample;
		private Button btnSearBack;
		private Button btnSearNext;
		private ToolStripMenuItem mmImport;
		private ToolStripMenuItem mmExport;
        private ToolStripSeparator toolStripSeparator4;
		private Button btnSearchListView;
        private ToolStripMenuItem mmHelp;
        private ToolStripMenuItem mmEdicUserDataImport;

		/// <summary>
		/// Application main window
		/// </summary>
		public MainForm()
		{
			// The config and search engine are created before the grid is bound and before Load,
			// which reads Program.p_config. Any failure is logged and rethrown, so the window is
			// never used half set up.
			try
			{
				LogPrint.InitLogPrint();
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0}","START MAIN");
				
				InitializeComponent();

				//adjust macro config
				Program.p_config = new Edic2Config(Application.StartupPath);
				// The engine receives the config by ref and is started once here.
				// AbortListViewThread and btnClear_Click stop and start it again when they cancel
				// a search.
				Program.se = new Drarenor.Search.SearchEngine(ref Program.p_config);
				Program.se.Start();

                // Binding gives the grid its three columns in col1, col2, col3 order. The
                // index-based code throughout (Columns[0..2], Cells[0..2]) relies on that order.
                m_Table.Columns.AddRange(new DataColumn[] {m_Column1, m_Column2, m_Column3 });
                dgvList.DataSource = m_Table;

                // Only the first column, which holds the shown text, uses TextRedViewCell.
                dgvList.Columns[0].CellTemplate = new TextRedViewCell();
                // Mono binds again when the grid's handle is made, and the new first column
                // needs the template too.
                dgvList.ColumnAdded += new DataGridViewColumnEventHandler(dgvList_ColumnAdded);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
				throw(Err);
			}
		}

		/// <summary>
		/// Puts TextRedViewCell back on the first column whenever the grid rebuilds its columns;
		/// the other columns keep the default template.
		/// </summary>
		private void dgvList_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			if (e.Column.Index == 0)
			{
				e.Column.CellTemplate = new TextRedViewCell();
			}
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.Text = "E-DIC2(64bit)";

				//check regiskey
				string registAuthorized = Edic2Function.ReadRegistry();
				// The product-key and information dialogs run only when ValidateProductKey returns
				// false for the registry value. The main window stays hidden while they are open.
				bool needToEnter = Edic2Function.ValidateProductKey(registAuthorized);
                if (!needToEnter)
				{
					this.Visible = false;
					var newProductKey = new ProductKey();
                    newProductKey.ShowDialog();
                    newProductKey.Dispose();
                    newProductKey=null;

					// ProductKey_valid is read after the ProductKey dialog closes. If it is still
					// false, the program ends without ever showing the main window.
					if(Program.p_config.ProductKey_valid == false)
					{
						this.Close();
						// Under Mono the message loop outlives a Close inside Load, so the process ends here.
						Environment.Exit(0);
						return;
					}
                    Information newInformation = new Information();
                    newInformation.ShowDialog();
                    newInformation.Dispose();
                    newInformation=null;
				}

				this.Visible = true;
				// The detail pane starts collapsed, so the list pane fills the split container.
				splitContainer1.Panel2Collapsed = true;
				// LoadSettings sets the fonts, column widths, modes and page settings that
				// InitMainForm and every later search and print read.
				LoadSettings();
				InitMainForm();
				rtbView.SelectionIndent = 10;
				rtbView.SelectionRightIndent = 10;


				// The tooltips only name the shortcut keys. Enter and Esc reach btnSearch and
				// btnClear as the form's AcceptButton and CancelButton, and the Ctrl keys are
				// handled in MainForm_KeyDown.
				ToolTip toolTip1 = new ToolTip();
				toolTip1.AutoPopDelay = 2000;
				toolTip1.InitialDelay = 600;
				toolTip1.ReshowDelay = 500;
				toolTip1.ShowAlways = true;

				toolTip1.SetToolTip(this.btnSearBack, "Ctrl+Z");
				toolTip1.SetToolTip(this.btnSearNext, "Ctrl+Y");
				toolTip1.SetToolTip(this.btnSearch, "Enter");
				toolTip1.SetToolTip(this.btnClear, "Esc");
				toolTip1.SetToolTip(this.btnCatalog, "Ctrl+F");
				toolTip1.SetToolTip(this.btnBefore, "Ctrl+S");
				toolTip1.SetToolTip(this.btnNext, "Ctrl+D");
				

				RichTextBoxEx.SendMessage(rtbView.Handle, 1144, new IntPtr(0), new IntPtr(0));
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
				throw(Err);
			}
		}

		/// <summary>
		/// Top is taken from MainWndPosX and Left from MainWndPosY. MainForm_FormClosed saves them
		/// with the same pairing, so a position round-trips unchanged. A position that
		/// CheckPlaceMainForm rejects puts the window at 0,0 instead; the size is always restored.
		/// </summary>
		private void InitMainForm()
		{
			bool placeConfirm = CheckPlaceMainForm();

			if(placeConfirm)
			{
				this.Top = 0;
				this.Left = 0;
			}
			else
			{
				this.Top = Program.p_config.MainWndPosX;
				this.Left = Program.p_config.MainWndPosY;
			}

			this.Width = Program.p_config.MainWndSizeW;
			this.Height = Program.p_config.MainWndSizeH;
		}

		/// <summary>
		/// Returns true when the stored left edge (MainWndPosY) is negative, or when there is a
		/// single screen and the edge lies beyond the primary working area's width. Example: with a
		/// width of 1920 and one screen, a saved left edge of 2000 gives true; with two screens the
		/// same value is kept.
		/// </summary>
		private bool CheckPlaceMainForm()
		{
			bool rtnPlaceConfirm = false;

			int nMainWndPosY = Program.p_config.MainWndPosY;

			System.Windows.Forms.Screen[] sc;
			sc = System.Windows.Forms.Screen.AllScreens;

			int width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;

			//画面の範囲チェック
			if(nMainWndPosY < 0 || 
				(nMainWndPosY > width && sc.Length.Equals(1)))
			{
				rtnPlaceConfirm = true;
			}

			return rtnPlaceConfirm;
		}

		private void LoadSettings()
		{
			// SetFontSize also sets the column widths and the detail font size that later layout
			// reads.
			SetFontSize(Program.p_config.FontSize);

			//connect check
			m_IsCellClickPass = true;

			m_srcArrMode = Program.p_config.SearchArrangeMethod;
			ChangeSearchArrangeMethod(m_srcArrMode);

			// The search mode starts from tsbWord's tag ("0"), and that button is checked to
			// match.
			m_srcMode = (SearchMode)Convert.ToInt32(tsbWord.Tag);
			tsbWord.Checked = true;

			// The page settings are rebuilt from the stored margins and orientation.
			// mmPageSetup_Click copies later changes back to the config.
			m_PageSetting = new PageSettings();
			Margins pMargins = new Margins();
			
			//印刷詳細設定
			pMargins.Top =Program.p_config.PrintMarginTop;
			pMargins.Bottom = Program.p_config.PrintMarginBottom;
			pMargins.Right = Program.p_config.PrintMarginRight;
			pMargins.Left = Program.p_config.PrintMarginLeft;
			m_PageSetting.Margins = pMargins;
			m_PageSetting.Landscape = Program.p_config.PrintLandscape;
		}

		//inspect component message
		protected override void WndProc(ref Message m)
		{
            // Handles the two messages GuyTextOut sends to this window: one shows a translation
            // tooltip for the hooked text, the other hides it.
            if (m.Msg == GuyTextOut.WM_MY_SHOW_TRANSLATION)
            {
                // cbWordBox1 holds the hooked text only for the AutoSearch call and gets its own
                // text back right afterwards. Focus then returns to it.
                string oriText = cbWordBox1.Text;
                cbWordBox1.Text = guyTextOut.GetText();
                EDictRecord edicData = Program.se.AutoSearch(cbWordBox1.Text);
                cbWordBox1.Text = oriText;
                this.cbWordBox1.Focus();

                // When no entry is found, the method returns here, so this message never reaches
                // base.WndProc and no tooltip is shown.
                if (edicData == null)
                {
                    return;
                }
                // LParam carries the point. The Point(int) constructor takes x from the low 16
                // bits and y from the high 16 bits.
                Point point = new Point((int)m.LParam);
                // Stored comments mark line breaks with <CR>, and the tooltip needs real CR LF
                // pairs.
                edicData.Comment = edicData.Comment.Replace("<CR>", "\r\n");
                guyTextOut.gridValidationTooltip.Show(point.X, point.Y, edicData.Comment, null, Drarenor.TextOut.BalloonToolTipIcon.None);
                guyTextOut.SetbShowedTooltip(1);
            }
            else if (m.Msg == GuyTextOut.WM_MY_HIDE_TOOLTIP)
            {
                guyTextOut.gridValidationTooltip.Hide();
            }

			base.WndProc(ref m);
		}


		/// <summary>
		/// Creates a new GuyTextOut and starts it against this window's handle, so its messages
		/// arrive in WndProc. On failure it shows a message, turns the setting off and rethrows, so
		/// callers skip their own success steps.
		/// </summary>
		private void StartHooking()
		{
		    try
			{
				guyTextOut = new GuyTextOut();
				guyTextOut.StartTextOut(this.Handle);
			}
			catch (Exception)
			{
				MessageBox.Show("環境によって、起動時にGuyTextOutSpy Dllがロードできないために、使えない。");
				// The menu stays unticked and the setting off, so the next start does not try again.
				Program.p_config.IsUseHookingText = false;
				throw;
			}
		}

		/// <summary>
		/// Errors while stopping are swallowed, so closing the window or unticking the menu item
		/// completes even if the hook cannot be stopped cleanly.
		/// </summary>
		private void StopHooking()
		{
			if (guyTextOut != null)
			{
				try
				{
					guyTextOut.StopTextOut();
				}
				catch (Exception)
				{
				}
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
            string srcWord1 = this.cbWordBox1.Text.Trim();
			string srcWord2 = this.txtWordBox2.Text.Trim();
			string srcWord3 = this.txtWordBox3.Text.Trim();
			bool ret = false;

			LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0} [{1}] [{2}] [{3}] is_word({4}) list_mode({5}) ","START SEARCH",srcWord1,srcWord2,srcWord3,tsbWord.Checked,tbmArrSearch.Text);

			try
			{
				// Any listing still running is stopped first. This also restarts the engine and
				// stores the old list's row count in its history entry.
				AbortListViewThread();

				// The mode comes from the headword button's state, not from m_srcMode, so a
				// ChangeSearchMode button toggle takes effect at this point. Errors anywhere below
				// are only logged.
				m_srcMode = (SearchMode)Edic2Function.GetSearchMode(tsbWord.Checked);
				ret = Edic2Function.ValidateSearchWords(srcWord1, srcWord2, srcWord3);

				if (ret)
				{
					SearchingSrcWord(srcWord1, srcWord2, srcWord3, true);
				}
				else
				{
					MessageBox.Show("検索語を入力してください。","検索語",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Runs a search for up to three words. With history true it records a new list entry
		/// first. With history false (replaying an entry) it keeps m_srcWordInfo as
		/// SearchHistoryWord set it.
		/// </summary>
		private void SearchingSrcWord(string word1, string word2, string word3,bool history)
		{
			if (history == true)
			{
				// The new entry stores the current mode, arrangement and dictionary settings, so
				// SearchHistoryWord can restore them later.
				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,word1,word2,word3
					,m_srcMode,m_srcArrMode,HistoryMode.list,string.Empty,-1,-1,-1,Program.p_config.Setting_OrderDics,Program.p_config.IsDicTotalSearch,history);

				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,false);

				// MarkSearching must run before BuildSrcHistory pushes the new entry, so that only
				// older entries are marked.
				MarkSearching();
				BuildSrcHistory();
			}
			// -1 is also what ViewRowCount passes while no count is final; the status text is
			// reset before any result arrives.
			this.tsslblNum.Text = Edic2Function.InputTsslblText(-1,-1);

			// DoEvents lets the status bar and history buttons repaint before the search blocks
			// this thread.
			Application.DoEvents(); 

			//init row total count
			InitTotalRowCount();

			// The count was set to 0 just above, and it must be 0 before SelectWord starts the
			// threads. The first hit clears the old rows only while m_RowCnt is below 1, and cell
			// selection stays free until FinalProcessing.
			this.Cursor = Cursors.WaitCursor;
			//fix connect check
			m_IsCellClickPass = true;
			Edic2Function.SaveRedWords(word1,word2,word3);

			if (m_AutoSearch == true)
			{
				return;
			}

			//listing query
			SelectWord(word1, word2, word3);

			// The cursor returns as soon as the threads have started, not when they finish.
			this.Cursor = Cursors.Arrow;

            this.cbWordBox1.Focus();
		}

        /// <summary>
        /// 検索を実行する。
        /// </summary>
        /// <param name="word1">検索語句１</param>
        /// <param name="word2">検索語句２</param>
        /// <param name="word3">検索語句３</param>
        private void SelectWord(string word1, string word2, string word3)
		{
			// m_srcMode sets exactly one of index_find and example_find. totalCnt sums hit counts
			// across both passes, and maxRowCheck records that the 20000 cap was exceeded.
			bool index_find = false;
			bool example_find = false;
			int totalCnt = 0;
            bool maxRowCheck = false;


			switch (m_srcMode)
			{
				case SearchMode.index: 
					index_find = true;
					break;
				case SearchMode.example:
					example_find = true;
					break;
			}

			//Clear HashList
		    m_hash.Clear();

		    m_ClickDgv = false;

            // The arrangement decides which passes run. first runs only the second pass
            // (ReceiveOrder), perfect runs only the first (ReceivePerfect), and fstAndPft runs
            // both, exact matches first. The last argument of SearchWord selects the pass.
            if (!this.m_srcArrMode.Equals(SearchArrMode.first))
            {
                // Program.se leaves the hits of its latest SearchWord call in HtAryEdic2Datas,
                // keyed by dictionary.
                Program.se.SearchWord(ref Program.p_config,index_find, example_find, word1, word2, word3, true);

			    try
			    {
				    this.m_HtAryEdic2Datas = new Hashtable();

				    // Dictionaries are visited in SearchingOrder. A dictionary without hits is
				    // stored as null and counts as 0.
				    foreach (string strSrcOrder in Program.p_config.SearchingOrder)
				    {
					    Lucene.Net.Search.Hits hits = (Lucene.Net.Search.Hits)Program.se.HtAryEdic2Datas[strSrcOrder];

					    if (hits != null) totalCnt += hits.Length();

					    this.m_HtAryEdic2Datas.Add(strSrcOrder, hits);
				    }

				    // Above the cap, the count is set to 0 here and maxRowCheck skips the second
				    // count, so the warning appears once. With zero hits, the list pane collapses
				    // and the detail view is cleared before the thread starts.
				    if (totalCnt > MAX_ROW_COUNT)
				    {
					    maxRowCheck = true;
					    totalCnt = 0;
				    }
				    else if (totalCnt <= 0) 
				    {
					    splitContainer1.Panel1Collapsed = true;
					    rtbView.Clear();
				    }
                    // The thread starts whatever the count. With zero hits it lists nothing, and
                    // in perfect arrangement its FinalProcessing call then shows proposals.
                    m_ThreadPerfect = new Thread(new ThreadStart(ReceivePerfect));
                    m_ThreadPerfect.IsBackground=true;
				    m_ThreadPerfect.Start();
			    }
			    catch (Exception Err)
			    {
				    LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			    }
            }

			if (!this.m_srcArrMode.Equals(SearchArrMode.perfect))
			{
				Program.se.SearchWord(ref Program.p_config,index_find, example_find, word1, word2, word3, false);
			
				try
				{
					// The second pass adds its counts to the first pass's, so under fstAndPft the
					// cap applies to the sum. Example: 15000 exact hits plus 6000 other hits make
					// 21000, which shows the warning.
					if (!maxRowCheck)
					{
						foreach (string strSrcOrder in Program.p_config.SearchingOrder)
						{
							Lucene.Net.Search.Hits hits = (Lucene.Net.Search.Hits)Program.se.HtAryEdic2Datas[strSrcOrder];
							
							if (hits != null) totalCnt += hits.Length();
						}

						if (totalCnt > MAX_ROW_COUNT)
						{
							maxRowCheck = true;
						}
						else if (totalCnt <= 0) 
						{
							splitContainer1.Panel1Collapsed = true;
							rtbView.Clear();
						}
					}
                    // ReceiveOrder joins m_ThreadPerfect before listing anything, so it adds no
                    // rows until the first pass has finished.
                    m_ThreadOrder = new Thread(new ThreadStart(ReceiveOrder));
                    m_ThreadOrder.IsBackground=true;
					m_ThreadOrder.Start();
				}
				catch (Exception Err)
				{
					LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
				}
			}
			// ShowMessage runs on this thread while the listing threads keep adding rows. Choosing
			// Cancel stops them through btnClear_Click.
			if (maxRowCheck)
			{
				ShowMessage();
			}
		}

		/// <summary>
		/// 辞書検索の結果を受け取り、完全一致の検索結果を処理する。
		/// </summary>
		private void ReceivePerfect()
		{
            // priorityFind marks records CheckPriorityOrder accepts. insert is the grid index
            // where the next accepted record goes, and it grows by the rows each accepted record
            // added.
            bool priorityFind = false;
            Lucene.Net.Search.Hits hits;
			// A single EDictRecord is reused for every hit, so a field that a hit does not set
			// keeps the previous hit's value. ListingListView copies the values into new rows, so
			// rows already listed are unaffected.
			EDictRecord edicData = new EDictRecord();
		    Lucene.Net.Documents.Document doc;
		    string sentence=string.Empty;
			int insert = 0;

			try
			{
				// Dictionaries are read in SearchingOrder from this window's copy of the
				// exact-match hits.
				foreach (string strSrcOrder in Program.p_config.SearchingOrder)
				{
					hits = (Lucene.Net.Search.Hits)this.m_HtAryEdic2Datas[strSrcOrder];

					if (hits != null)
					{
						// Old rows are cleared only when the first dictionary with hits is
						// reached. The previous list stays on screen until there is something to
						// replace it.
						if (m_RowCnt < 1 && hits.Length() > 0)
						{
							ClearTableRows();
						}

						for (int i = 0; i < hits.Length(); i++)
						{
                            edicData.InterId = hits.Id(i);
							doc = hits.Doc(i);

							edicData.Id = doc.Get("Id");

                            // At exactly 100 entries the column widths are recomputed, so
                            // GetColumnMenuWidth can allow for the scroll bar once the rows
                            // outgrow the grid.
                            if (m_RowCnt.Equals(100))
                            {
                                ChangeSizeDgvColumn();
                            }
                            else if (m_RowCnt > 19999)
                            {
                                // Past 19999 entries, which is 20000 listed, the list is finalized
                                // and this thread aborts itself.
                                FinalProcessing();
                                m_ThreadPerfect.Abort();
                            }

							switch (m_srcMode)
							{
								case SearchMode.index:
                                    // Is_Correct_IndexFind drops hits that do not fit the words. A
                                    // dropped hit is neither listed nor put in m_hash, so
                                    // ReceiveOrder checks it again on its own.
                                    if (!Drarenor.Search.SearchWorker.Is_Correct_IndexFind(doc, m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3))
                                    {
                                        continue;
                                    }

                                    // Index holds the English and Japanese headwords separated by
                                    // '|'. A value without '|' leaves both fields as they were.
                                    sentence = doc.Get("Index");
                                    string[] indexes = sentence.Split('|');
                                    if (1 < indexes.Length)
                                    {
                                        edicData.IndexEn = indexes[0].Trim();
                                        edicData.IndexJp = indexes[1].Trim();
                                    }

                                    edicData.Comment = doc.Get("Comment");
                                    edicData.WordForm1 = doc.Get("WordForm1").Trim();
                                    edicData.WordForm2 = doc.Get("WordForm2").Trim();
                                    edicData.WordForm3 = doc.Get("WordForm3").Trim();
                                    edicData.WordForm4 = doc.Get("WordForm4").Trim();
                                    edicData.Speech = doc.Get("Speech");

                                    // The search words are lowercased before CheckPriorityOrder
                                    // compares them with the record.
                                    priorityFind = Edic2Function.CheckPriorityOrder(ref edicData, m_srcWordInfo.srcWord1.ToLower(), m_srcWordInfo.srcWord2.ToLower(), m_srcWordInfo.srcWord3.ToLower());
                                    if (priorityFind)
                                    {
                                        // Records that CheckPriorityOrder accepts go to the top in
                                        // the order found, each below the rows of the one before
                                        // (three, or six with a form's rows); all other records
                                        // are appended.
                                        int rows = m_Table.Rows.Count;
                                        ListingListView(ref edicData, string.Empty, string.Empty, insert);
                                        insert += m_Table.Rows.Count - rows;
                                    }
                                    else
                                    {
                                        ListingListView(ref edicData, string.Empty, string.Empty, -1);
                                    }
                                    break;
								case SearchMode.example:
                                    if (!Drarenor.Search.SearchWorker.Is_Correct_ExampleFind(doc, m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3))
							        {
							            continue;
							        }

                                    // Example holds the English and Japanese sentences separated
                                    // by '|'.
                                    sentence = doc.Get("Example");
							        string[] examples = sentence.Split('|');
							        if (1 < examples.Length)
							        {
							            edicData.ExampleEn = examples[0].Trim();
							            edicData.ExampleJp = examples[1].Trim();
							        }

							        ListingListView(ref edicData, edicData.ExampleEn, edicData.ExampleJp, -1);
									break;
							}
							// The key concatenates Id and InterId, so Id "A" with InterId 42 gives
							// "A42". Adding a key that is already present makes Hashtable.Add
							// throw; the catch below logs it, and this pass ends.
							m_hash.Add(edicData.Id + edicData.InterId, "");
						}
					}
				}
				// Scrolls back to the top, since rows inserted at the top may have moved the view.
				if (!m_RowCnt.Equals(0))
				{
					dgvList.FirstDisplayedScrollingRowIndex = 0;
				}
				// The arrangement this search was started with: a clicked word's search puts
				// m_srcArrMode back while this thread still runs.
				if ( this.m_srcWordInfo.srcArrMode.Equals(SearchArrMode.perfect))
				{
					// Only under perfect arrangement is this the last pass. Otherwise ReceiveOrder
					// calls FinalProcessing.
					FinalProcessing();
					LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0} Rows({1})","END SEARCH",m_RowCnt);
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}


		/// <summary>
		/// 辞書検索の結果を受け取り、完全一致以外の検索結果を処理する。
		/// </summary>
		private void ReceiveOrder()
		{
			// Waits for the exact-match pass, so its rows come first and m_hash is complete before
			// duplicates are checked.
			if (m_ThreadPerfect != null)
			{
                //thread busy checker
                m_ThreadPerfect.Join();
			}
			EDictRecord edicData = new EDictRecord();

            string sentence = string.Empty;
			try
			{
				foreach (string strSrcOrder in Program.p_config.SearchingOrder)
				{
					Lucene.Net.Search.Hits hits = (Lucene.Net.Search.Hits)Program.se.HtAryEdic2Datas[strSrcOrder];

					if (hits != null)
					{
						// Old rows are cleared here only if the first pass listed nothing.
						if (m_RowCnt < 1 && hits.Length() > 0)
						{
							ClearTableRows();
						}

						for (int i = 0; i < hits.Length(); i++)
						{
                            edicData.InterId = hits.Id(i);
							Lucene.Net.Documents.Document doc = hits.Doc(i);

							edicData.Id = doc.Get("Id");

                            if (m_RowCnt.Equals(100))
                            {
                                ChangeSizeDgvColumn();
                            }
                            else if (m_RowCnt > 19999)
                            {
                                FinalProcessing();
                                m_ThreadOrder.Abort();
                            }

							// Hashtable's indexer returns null for a missing key. The stored value
							// is "", so any record the first pass listed is skipped.
							if (m_hash[edicData.Id + edicData.InterId] == null)
							{
								switch (m_srcMode)
								{
									case SearchMode.example:
                                        if (!Drarenor.Search.SearchWorker.Is_Correct_ExampleFind(doc, m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3))
                                        {
                                            continue;
                                        }

										sentence = doc.Get("Example");
										string[] examples = sentence.Split('|');
										if (1 < examples.Length)
										{
											edicData.ExampleEn = examples[0].Trim();
											edicData.ExampleJp = examples[1].Trim();
										}

										ListingListView(ref edicData, edicData.ExampleEn, edicData.ExampleJp, -1);
										break;
									case SearchMode.index:
                                        if (!Drarenor.Search.SearchWorker.Is_Correct_IndexFind(doc, m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3))
                                        {
                                            continue;
                                        }

                                        sentence = doc.Get("Index");
										string[] indexes = sentence.Split('|');
										if (1 < indexes.Length)
										{
											edicData.IndexEn = indexes[0].Trim();
											edicData.IndexJp = indexes[1].Trim();
										}

									    edicData.Comment = doc.Get("Comment");
									    edicData.WordForm1 = doc.Get("WordForm1").Trim();
									    edicData.WordForm2 = doc.Get("WordForm2").Trim();
									    edicData.WordForm3 = doc.Get("WordForm3").Trim();
									    edicData.WordForm4 = doc.Get("WordForm4").Trim();
									    edicData.Speech = doc.Get("Speech");

									    // Rows are always appended here; only the first pass
									    // inserts at the top.
									    ListingListView(ref edicData, string.Empty, string.Empty, -1);
									 break;
								}
 							}
						}
					}
				}

				// This pass is the last of every search that runs it, so it finalizes the list and
				// logs the end.
				FinalProcessing();
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0} Rows({1})","END SEARCH",m_RowCnt);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// 検索作業終了後の画面の後始末を行う。
		/// </summary>
        private void FinalProcessing()
        {
            // The listing threads call this; the status bar is laid out and painted by the
            // window's thread only.
            if (this.dgvList.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(FinalProcessing));
                return;
            }
            // The status bar shows the number of entries listed.
            this.tsslblNum.Text = Edic2Function.InputTsslblText(this.m_RowCnt, -1);
            // When nothing was listed, proposals replace the list, the newest history entry
            // becomes a zero entry, and the nearest older list or catalog entry is passed to
            // SetNowSrcWordInfo with false.
            if (m_RowCnt < 1)
            {
                FindProposeWord();

                SrcWordInfo srcWordInfo = new SrcWordInfo();

                // HistoryParam.zero passes true to the boolean SetNowSrcWordInfo and sets the view
                // mode to zero. SearchHistoryWord answers a zero entry by calling FindProposeWord
                // again.
                SetHistoryParam(BackNext.back, HistoryParam.zero, true, HistoryMode.zero);
                // The walk starts at Count - 2, which skips the entry just changed. Only the first
                // list or catalog entry found is changed.
                if (m_backHistoryList.Count > 1)
                {
                    //data search
                    for (int cntH = m_backHistoryList.Count - 2; 0 <= cntH; cntH--)
                    {
                        srcWordInfo = m_backHistoryList[cntH];
                        //list search
                        if (srcWordInfo.viewMode.Equals(HistoryMode.list) ||
                            srcWordInfo.viewMode.Equals(HistoryMode.catalog))
                        {
                            Edic2Function.SetNowSrcWordInfo(ref srcWordInfo, false);
                            m_backHistoryList[cntH] = srcWordInfo;
                            break;
                        }
                    }
                }
            }
            // Widths are fitted to the final row count, Copy and Select All are disabled, cell
            // clicks are restricted again, and the count is stored in the history entry.
            ChangeSizeDgvColumn();
            SetEnableMainMenuEdit(false);
            m_IsCellClickPass = false;
            SaveHistoryRowCount();
        }

		/// <summary>
		/// 推奨検索語を表示する。
		/// </summary>
		private void FindProposeWord()
		{
			// Runs on the window's thread. It is reached from FinalProcessing, from FontSize_Click
			// and from replaying a zero history entry.
			if (this.dgvList.InvokeRequired)
			{
				DataSrcProposeWd d = new DataSrcProposeWd(FindProposeWord);
				this.Invoke(d, new object[] {  });
			} 
			else 
			{
				string singleKey = string.Empty;
				bool notFindProp = false;
				// Proposals are looked up only for a single word in index mode with UseU015 on.
				// Every other case prints the plain no-match message.
				int inputCnt = Edic2Function.GetInputCnt(m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3);

				if (inputCnt.Equals(1))
				{
					singleKey = Edic2Function.GetFirstSrcWord(m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3);
				}

				rtbView.Clear();
				rtbView.SelectionAlignment = HorizontalAlignment.Center;

				if (Program.p_config.UseU015.Equals(true) && 
					inputCnt.Equals(1)&& this.m_srcMode.Equals(SearchMode.index))
				{
					// Propose_Search refills the engine's hit table, and the proposals are read
					// from its "U_015" key.
					Program.se.Propose_Search(singleKey); //SearchEngine search
        			Lucene.Net.Search.Hits hitsU015 = (Lucene.Net.Search.Hits)Program.se.HtAryEdic2Datas["U_015"];

                    if (hitsU015 != null && hitsU015.Length() > 0)
                    {
						rtbView.SelectedText = "\n\n";
						rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize, FontStyle.Bold);
						rtbView.SelectedText = "該当する項目がありません。以下の言葉で検索しなおしますか？";
						rtbView.SelectedText = "\n\n";
                        string strEn = string.Empty;
                        string strSp = string.Empty;
						EDictRecord edicData = new EDictRecord();

        				Lucene.Net.Documents.Document doc;
						string preIndex="";
						string[] indexes;

						for (int i = 0; i < hitsU015.Length(); i++)
						{
							edicData.InterId = hitsU015.Id(i);
							doc = hitsU015.Doc(i);
							edicData.Id = doc.Get("Id");
							// Consecutive hits with the same Index are written once, and strEn
							// skips a word equal to the one just linked. Example: IndexEn "Take,
							// take off" splits into "Take,", "take" and "off", giving links "take"
							// and "off".
							if (preIndex != doc.Get("Index"))
							{
								preIndex = doc.Get("Index");
								indexes = preIndex.Split('|');
								if (1 < indexes.Length)
								{
									edicData.IndexEn = indexes[0].Trim();
									indexes = edicData.IndexEn.Split(' ');
									if (1 < indexes.Length)
									{
										foreach (String temp in indexes)
										{
											strSp = temp.Trim();
											strSp = strSp.TrimEnd(new char[] { ',' });

											if (strEn != strSp.ToLower())
											{
												//show
												strEn = strSp.ToLower();
												rtbView.SelectedText = "  ";
												// Each proposal becomes a link, so clicking it goes
												// through rtbView_LinkClicked.
												rtbView.InsertLink(strEn, rtbView.SelectionStart);
											}
										}
									}
									else if (strEn != edicData.IndexEn.ToLower())
									{
										//show
										strEn = edicData.IndexEn.ToLower();
										rtbView.SelectedText = "  ";
										rtbView.InsertLink(strEn, rtbView.SelectionStart);
									}
								}
							}
						}
						rtbView.SelectedText = "\n";
					}
					else
					{
						notFindProp = true;
					}
				}
				else
				{
					notFindProp = true;
				}

				if (notFindProp)
				{
					rtbView.SelectedText = "\n\n";
					rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize, FontStyle.Bold);
					rtbView.SelectedText = "該当する項目がありません。";
				}

				// The list pane is hidden and m_CurrRow is cleared, so FontSize_Click redraws this
				// text with FindProposeWord rather than MakeUpContentText.
				splitContainer1.Panel1Collapsed = true;
				// Mono does not open the other panel when one collapses, as Windows does.
				splitContainer1.Panel2Collapsed = false;
				this.m_CurrRow = null;
			}
        }

        /// <summary>
        /// 検索の結果を表示する。
        /// </summary>
        /// <param name="data">辞書データ</param>
        /// <param name="exampleEn">英文例文</param>
        /// <param name="exampleJp">日本語文例文</param>
        /// <param name="insert">行挿入位置</param>
        private void ListingListView(ref EDictRecord data, string exampleEn, string exampleJp, int insert)
        {
            try
            {
                // Calls from the listing threads are re-run on the window's thread with the same
                // arguments.
                if (this.dgvList.InvokeRequired)
                {
                    DataSetMain d = new DataSetMain(ListingListView);
                    this.Invoke(d, new object[] { data, exampleEn, exampleJp, insert });
                }
                else
                {
                    // The first entry of a new list sizes the columns and brings the list pane
                    // forward through CloseRtb.
                    if (m_RowCnt < 1)
                    {
                        ChangeSizeDgvColumn();
                        CloseRtb();
                    }

                    switch (m_srcMode)
                    {
                        case SearchMode.example:
                            // With insert above -1, rows go in at that index. Each InsertAt pushes
                            // the earlier row down, so rows are inserted last-first to end up in
                            // display order, with the English row above the Japanese row.
                            if (insert > -1)
                            {
                                DataRow dr2 = m_Table.NewRow();
                                dr2["col1"] = exampleJp.Trim();
                                dr2["col2"] = "[全文を表示]";
                                dr2["col3"] = data.Id;
                                m_Table.Rows.InsertAt(dr2, insert);

                                DataRow dr1 = m_Table.NewRow();
                                dr1["col1"] = exampleEn.Trim();
                                dr1["col2"] = Edic2Function.GetDicShortName(data.Id);
                                dr1["col3"] = data.InterId.ToString();
                                m_Table.Rows.InsertAt(dr1, insert);

                            }
                            else
                            {
                                DataRow dr1 = m_Table.NewRow();
                                dr1["col1"] = exampleEn.Trim();
                                dr1["col2"] = Edic2Function.GetDicShortName(data.Id);
                                dr1["col3"] = data.InterId.ToString();
                                m_Table.Rows.Add(dr1);

                                DataRow dr2 = m_Table.NewRow();
                                dr2["col1"] = exampleJp.Trim();
                                dr2["col2"] = "[全文を表示]";
                                dr2["col3"] = data.Id;
                                m_Table.Rows.Add(dr2);
                            }
                            break;

                        case SearchMode.index:
                            // formFind[0..3] tell which word forms matched the search word, and
                            // formFind[4] that the headword itself equals it.
                            bool[] formFind = SelectSrcWordSpeechForm(ref data);

                            if (formFind[0] || formFind[1] || formFind[2] || formFind[3])
                            {
                                string[] formNames = { "", "", "", "" };
                                string formText = string.Empty;

                                // Form labels depend on the part of speech. Example: a verb that
                                // matched WordForm1 and WordForm3 gets "過去形,三人称単数現在形".
                                switch (data.Speech)
                                {
                                    case "名詞":
                                        if (formFind[0]) formNames[0] = "複数形";
                                        break;
                                    case "動詞":
                                        if (formFind[0]) formNames[0] = "過去形";
                                        if (formFind[1]) formNames[1] = "過去分詞形";
                                        if (formFind[2]) formNames[2] = "三人称単数現在形";
                                        if (formFind[3]) formNames[3] = "現在分詞形";
                                        break;
                                    case "形容詞":
                                    case "副詞":
                                        if (formFind[0]) formNames[0] = "比較級";
                                        if (formFind[1]) formNames[1] = "最上級";
                                        break;
                                }

                                for (int i = 0; i < formNames.Length; i++)
                                {
                                    if (formText == string.Empty && formNames[i] != string.Empty)
                                    {
                                        formText = formNames[i];
                                    }
                                    else if (formNames[i] != string.Empty)
                                    {
                                        formText = formText + "," + formNames[i];
                                    }
                                }

                                // When the headword also equals the word, its plain three rows
                                // come before the form rows, and the entry counts twice in
                                // m_RowCnt because of the extra increment below.
                                if (formFind[4])
                                {
                                    if (insert > -1)
                                    {
                                        DataRow dr1 = m_Table.NewRow();
                                        dr1["col1"] = ReplaceLinkSentence(ref data);
                                        dr1["col2"] = "[全文を表示]";
                                        dr1["col3"] = data.Id;
                                        m_Table.Rows.InsertAt(dr1, insert);

                                        DataRow dr2 = m_Table.NewRow();
                                        dr2["col1"] = data.IndexJp;
                                        dr2["col2"] = "[この語句を含む例文を検索]";
                                        dr2["col3"] = data.InterId.ToString();
                                        m_Table.Rows.InsertAt(dr2, insert);

                                        DataRow dr3 = m_Table.NewRow();
                                        dr3["col1"] = data.IndexEn;
                                        dr3["col2"] = Edic2Function.GetDicShortName(data.Id);
                                        m_Table.Rows.InsertAt(dr3, insert);
                                    }
                                    else
                                    {
                                        DataRow dr1 = m_Table.NewRow();
                                        dr1["col1"] = data.IndexEn;
                                        dr1["col2"] = Edic2Function.GetDicShortName(data.Id);
                                        m_Table.Rows.Add(dr1);

                                        DataRow dr2 = m_Table.NewRow();
                                        dr2["col1"] = data.IndexJp;
                                        dr2["col2"] = "[この語句を含む例文を検索]";
                                        dr2["col3"] = data.InterId.ToString();
                                        m_Table.Rows.Add(dr2);

                                        DataRow dr3 = m_Table.NewRow();
                                        dr3["col1"] = ReplaceLinkSentence(ref data);
                                        dr3["col2"] = "[全文を表示]";
                                        dr3["col3"] = data.Id;
                                        m_Table.Rows.Add(dr3);
                                    }
                                    m_RowCnt++;
                                }

                                // The third form row reads like "《動詞》runの過去形". The first form row
                                // shows the lowercased search word rather than the headword.
                                string formSentence = "《" + data.Speech + "》" + data.IndexEn + "の" + formText;
                                string firstWord = Edic2Function.GetFirstSrcWord(m_srcWordInfo.srcWord1.ToLower(), m_srcWordInfo.srcWord2.ToLower(), m_srcWordInfo.srcWord3.ToLower());

                                if (insert > -1)
                                {
                                    DataRow dr1 = m_Table.NewRow();
                                    dr1["col1"] = formSentence;
                                    dr1["col2"] = "[全文を表示]";
                                    dr1["col3"] = data.Id;
                                    m_Table.Rows.InsertAt(dr1, insert);

                                    DataRow dr2 = m_Table.NewRow();
                                    dr2["col1"] = data.IndexJp;
                                    dr2["col2"] = "[この語句を含む例文を検索]";
                                    dr2["col3"] = data.InterId.ToString();
                                    m_Table.Rows.InsertAt(dr2, insert);

                                    DataRow dr3 = m_Table.NewRow();
                                    dr3["col1"] = firstWord;
                                    dr3["col2"] = Edic2Function.GetDicShortName(data.Id);
                                    m_Table.Rows.InsertAt(dr3, insert);
                                }
                                else
                                {
                                    DataRow dr1 = m_Table.NewRow();
                                    dr1["col1"] = firstWord;
                                    dr1["col2"] = Edic2Function.GetDicShortName(data.Id);
                                    m_Table.Rows.Add(dr1);

                                    DataRow dr2 = m_Table.NewRow();
                                    dr2["col1"] = data.IndexJp;
                                    dr2["col2"] = "[この語句を含む例文を検索]";
                                    dr2["col3"] = data.InterId.ToString();
                                    m_Table.Rows.Add(dr2);

                                    DataRow dr3 = m_Table.NewRow();
                                    dr3["col1"] = formSentence;
                                    dr3["col2"] = "[全文を表示]";
                                    dr3["col3"] = data.Id;
                                    m_Table.Rows.Add(dr3);
                                }
                            }
                            else if (insert > -1)
                            {
                                DataRow dr1 = m_Table.NewRow();
                                dr1["col1"] = ReplaceLinkSentence(ref data);
                                dr1["col2"] = "[全文を表示]";
                                dr1["col3"] = data.Id;
                                m_Table.Rows.InsertAt(dr1, insert);

                                DataRow dr2 = m_Table.NewRow();
                                dr2["col1"] = data.IndexJp;
                                dr2["col2"] = "[この語句を含む例文を検索]";
                                dr2["col3"] = data.InterId.ToString();
                                m_Table.Rows.InsertAt(dr2, insert);

                                DataRow dr3 = m_Table.NewRow();
                                dr3["col1"] = data.IndexEn;
                                dr3["col2"] = Edic2Function.GetDicShortName(data.Id);
                                m_Table.Rows.InsertAt(dr3, insert);
                            }
                            else
                            {
                                DataRow dr1 = m_Table.NewRow();
                                dr1["col1"] = data.IndexEn;
                                dr1["col2"] = Edic2Function.GetDicShortName(data.Id);
                                m_Table.Rows.Add(dr1);

                                DataRow dr2 = m_Table.NewRow();
                                dr2["col1"] = data.IndexJp;
                                dr2["col2"] = "[この語句を含む例文を検索]";
                                dr2["col3"] = data.InterId.ToString();
                                m_Table.Rows.Add(dr2);

                                DataRow dr3 = m_Table.NewRow();
                                dr3["col1"] = ReplaceLinkSentence(ref data);
                                dr3["col2"] = "[全文を表示]";
                                dr3["col3"] = data.Id;
                                m_Table.Rows.Add(dr3);
                            }
                            break;
                    }
                    // Counts one entry per call, however many rows were added.
                    m_RowCnt++;
                }
            }
            catch (Exception Err)
            {
                LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
            }
        }

		/// <summary>
		/// Returns five flags. [0..3] are true when the search word is among the '|'-separated
		/// variants of WordForm1..4, and [4] is true when IndexEn equals the word. All stay false
		/// for several words, for catalog view, for a record without WordForm1, and for parts of
		/// speech other than noun, verb, adjective or adverb.
		/// </summary>
		private bool[] SelectSrcWordSpeechForm(ref EDictRecord data)
		{
			bool[] formFind = new bool[5];
			string[] wdForm;
			string[] wdFormArr = { data.WordForm1, data.WordForm2, data.WordForm3, data.WordForm4 };

			//変化形語の有無を調べる
			int inputCnt = Edic2Function.GetInputCnt(m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3);

			//スペースで区切った語数が１以外は終了。
			if (inputCnt > 1 || m_srcWordInfo.viewMode.Equals(HistoryMode.catalog))
			{
				return formFind;
			}

			string[] srcWords = Edic2Function.GetFirstSrcWord(m_srcWordInfo.srcWord1, m_srcWordInfo.srcWord2, m_srcWordInfo.srcWord3).Split(' ');

			//２語以上で一致する検索語があるかをみる。
			if (data.WordForm1 != string.Empty && srcWords.Length == 1)
			{
				for (int j = 0; j < wdFormArr.Length; j++)
				{
					if (wdFormArr[j] != string.Empty && wdFormArr[j] != null)
					{
						wdForm = wdFormArr[j].Split('|');
						switch (data.Speech)
						{
							case "名詞":
								for (int k = 0; k < wdForm.Length; k++)
								{
									// Variants are trimmed and compared with the lowercased word.
									// Example: WordForm1 "ran | runned" and the word "Ran" set
									// flag 0.
									if (wdForm[k].Trim() == srcWords[0].ToLower())
									{
										formFind[j] = true;
										break;
									}
								}
								break;
							case "動詞":
								for (int k = 0; k < wdForm.Length; k++)
								{
									if (wdForm[k].Trim() == srcWords[0].ToLower())
									{
										formFind[j] = true;
										break;
									}
								}
								break;
							case "形容詞":
							case "副詞":
								for (int k = 0; k < wdForm.Length; k++)
								{
									if (wdForm[k].Trim() == srcWords[0].ToLower())
									{
										formFind[j] = true;
										break;
									}
								}
								break;
							default:
								formFind[j] = false;
								break;
						}
					}
				}
				// This comparison uses the word as typed and is case-sensitive, unlike the variant
				// comparison above.
				if (data.IndexEn.Equals(srcWords[0]))
				{
					formFind[4] = true;
				}
			}
			return formFind;
		}

		/// <summary>
		/// Called before dialogs that touch dictionaries or user data: a running listing is stopped
		/// and its partial list finalized first.
		/// </summary>
		private void ChangeCollection()
		{
			if (m_ThreadOrder != null && m_ThreadOrder.IsAlive
				|| m_ThreadPerfect != null && m_ThreadPerfect.IsAlive)
			{
				AbortListViewThread();
				FinalProcessing();
			}
		}

		/// <summary>
		/// Writes m_RowCnt into the newest back entry, so returning to that list later shows its
		/// count. Nothing is written when m_srcWordInfo.useHistory is false or the history is
		/// empty.
		/// </summary>
		private void SaveHistoryRowCount()
		{
			if (m_backHistoryList.Count > 0 && m_srcWordInfo.useHistory)
			{
				//save current max row count
				SetHistoryParam(BackNext.back, HistoryParam.row_count, m_RowCnt);
			}
		}

		/// <summary>
		/// Empties m_Table on the window's thread; the grid follows through its binding.
		/// </summary>
		private void ClearTableRows()
		{
			if (this.dgvList.InvokeRequired)
			{
				DataClear d = new DataClear(ClearTableRows);
				this.Invoke(d, new object[] {  });
			}
			else
			{
				m_Table.Rows.Clear();
			}
		}

		/// <summary>
		/// Aborts both listing threads, stops and restarts the engine, and stores the row count
		/// reached so far in the newest history entry. Any failure is ignored, so the caller always
		/// continues.
		/// </summary>
		private void AbortListViewThread()
		{
			try
			{
				if (m_ThreadOrder != null)
				{
					m_ThreadOrder.Abort();
				}
				if (m_ThreadPerfect != null)
				{
					m_ThreadPerfect.Abort();
				}
				Program.se.Stop();
				Program.se.Start();

				SaveHistoryRowCount();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Asks on the window's thread whether to keep listing past 20000 results.
		/// </summary>
		private void ShowMessage()
		{
			if (this.dgvList.InvokeRequired)
			{
				DataMessageBox d = new DataMessageBox(ShowMessage);
				this.Invoke(d, new object[] {  });
			} 
			else 
			{
				DialogResult selected = MessageBox.Show("検索結果が20,000件以上あります。20,000件まで表示します。\nキャンセルをクリックすると検索を中止します", "検索結果", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk );
				if (selected.Equals(DialogResult.Cancel))
				{
					m_MaxCheck = true;
					this.btnClear_Click(null, null);
				}
			}
		}

		/// <summary>
		/// Turns a stored comment into grid text: each ▲▲text/0id△△ link becomes its text, and each
		/// &lt;CR&gt; becomes a space. Example: "see ▲▲run/0123△△ now&lt;CR&gt;x" gives "see run
		/// now x".
		/// </summary>
		string ReplaceLinkSentence(ref EDictRecord data)
		{
			int link1 = -1, link2 = -1, link3 = -1;
			string strtmp = string.Empty, comment = string.Empty;
			string linkDatas = string.Empty;
			comment = data.Comment;

			if (! comment.Equals(null))
			{
				while (true)
				{
					link1 = comment.IndexOf("▲▲");
					link3 = comment.IndexOf("△△");
					if (link1 < 0) break;

					// The span runs from the first ▲▲ to the first △△, and every copy of that span
					// is replaced at once.
					strtmp = comment.Substring(link1, link3 + 2 - link1);
					link2 = strtmp.IndexOf("/0");
					// A span without "/0" shows a message and ends the loop, leaving the rest of
					// the comment as it is.
					if (link2 < 0)
					{
						MessageBox.Show(this, "FindLinkSentence() problem", "Error");
						break;
					}
					linkDatas = strtmp.Substring(2, link2 - 2);
					comment = comment.Replace(strtmp, linkDatas);
				}
			}
			return comment.Replace("<CR>", " ");
		}

		/// <summary>
		/// Before a new list or catalog entry is pushed, walks back history from the newest entry
		/// and passes each list or catalog entry whose useSearching is false to SetNowSrcWordInfo
		/// with true. If it meets one that is already true, or the history is empty, it does the
		/// same on next history. SearchHistoryWord reruns entries whose useSearching is true and
		/// only reshows m_Table for the others.
		/// </summary>
		private void MarkSearching()
		{
			SrcWordInfo srcWordInfo = new SrcWordInfo();
			
			//Search Back Params
			bool setNextProcGO = false;
			int cntList = 0;

			if (m_backHistoryList.Count > 0)
			{
				//data search
				for (int cntH = m_backHistoryList.Count - 1; 0 <= cntH; cntH--)
				{
					srcWordInfo = m_backHistoryList[cntH];
					//list search
					if (srcWordInfo.viewMode.Equals(HistoryMode.list) ||
						srcWordInfo.viewMode.Equals(HistoryMode.catalog))
					{
						//check true is one
						if (srcWordInfo.useSearching.Equals(false))
						{
							Edic2Function.SetNowSrcWordInfo(ref srcWordInfo, true);
							m_backHistoryList[cntH] = srcWordInfo;
						}
						else
						{
							setNextProcGO = true;
						}

						cntList++;
					}
					// cntList is checked after counting, so at most two list or catalog entries
					// are examined per list. Entries in other view modes are passed over without
					// counting.
					if (cntList > 1)
					{
						break;
					}
				}
			}
			else
			{
				setNextProcGO = true;
			}

			cntList = 0;
			if (setNextProcGO && 0 < m_nextHistoryList.Count)
			{
				for (int cntH = m_nextHistoryList.Count - 1; 0 <= cntH; cntH--)
				{
					srcWordInfo = m_nextHistoryList[cntH];
					//list search
					if (srcWordInfo.viewMode.Equals(HistoryMode.list) ||
						srcWordInfo.viewMode.Equals(HistoryMode.catalog))
					{
						if (srcWordInfo.useSearching.Equals(false))
						{
							Edic2Function.SetNowSrcWordInfo(ref srcWordInfo, true);
							m_nextHistoryList[cntH] = srcWordInfo;
						}
						cntList++;
					}
					if (cntList > 1)
					{
						break;
					}
				}
				return;
			}
			return;
		}

		/// <summary>
		/// 表示結果のテキストボックスの幅を変更する。
		/// </summary>
		private void ChangeSizeDgvColumn()
		{
			if (this.dgvList.InvokeRequired)
			{
				DataColumnsWidthSize d = new DataColumnsWidthSize(ChangeSizeDgvColumn);
				this.Invoke(d, new object[] {  });
			}
			else
			{
				int[] columnSize = GetColumnMenuWidth(m_srcMode);

				// The colour pattern follows the mode of the list being sized.
				m_lstFormatColor = (int)m_srcMode;
				dgvList.ShowCellToolTips = false;

				// Column 0 takes whatever is left. Example: with the Normal font in index mode and
				// a 676-pixel grid, column 0 gets 676 - 236 = 440 and column 1 gets 234, or 218
				// with the scroll bar allowance.
				int cWidth = 0;
				cWidth = dgvList.Width;
				cWidth -= columnSize[1];
				dgvList.Columns[0].Width = cWidth;
				dgvList.Columns[1].Width = columnSize[0];
				//Category column is not showing.
				dgvList.Columns[2].Visible = false;
			}
		}
 
		/// <summary>
		/// Columnのサイズを変更する。
		/// </summary>
		private void ChangedColumnSize()
		{
			// Same widths as ChangeSizeDgvColumn, but applied only once the grid has its three
			// bound columns, so a resize before binding does nothing.
			int colWidth = 0;
			int[] columnSize = GetColumnMenuWidth(m_srcMode);

			if (dgvList.ColumnCount == 3)
			{
				colWidth = dgvList.Width;
				colWidth -= columnSize[1];
				dgvList.Columns[0].Width = colWidth;
				dgvList.Columns[1].Width = columnSize[0];
			}
		}

        private void dgvList_Resize(object sender, EventArgs e)
		{
			ChangedColumnSize();
		}

		/// <summary>
		/// Returns {second column width, width kept free for it}. Rows are estimated at 23 pixels
		/// each, the row template height, plus 1. When that reaches the grid height, a vertical
		/// scroll bar is assumed and 16 pixels come off the second column. Example: 12 rows need
		/// 277 pixels, so a 276-pixel grid takes the allowance.
		/// </summary>
		private int[] GetColumnMenuWidth(SearchMode srcMode)
		{
			int[] columnSize = new int[2];
			int listSBsize = 0;
		
			int dgvDataSize = dgvList.RowCount * 23;
			dgvDataSize ++;

			if (dgvList.Height <= dgvDataSize) listSBsize = 16;

			if (srcMode.Equals(SearchMode.index))
			{
				columnSize[0] = m_ColumnMenuSize - listSBsize;
				columnSize[1] = m_ColumnMenuGapSize;
			}
			else
			{
				columnSize[0] = m_ColumnMenuExSize - listSBsize;
				columnSize[1] = m_ColumnMenuExGapSize;
			}

			return columnSize;
		}

		/// <summary>
		/// Only the action labels in column 1 can stay selected. A click on the text column or on a
		/// dictionary name clears the current cell.
		/// </summary>
		private void dgvList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			try
			{
				if (e.ColumnIndex == 0)
				{
					this.dgvList.CurrentCell = null;
				}
				if (e.ColumnIndex == 1)
				{
					string cell = dgvList[e.ColumnIndex, e.RowIndex].Value.ToString();

					if (cell != "[この語句を含む例文を検索]" &&
						cell != "[全文を表示]" &&
						cell != "[収録辞書見出し]")
					{
						this.dgvList.CurrentCell = null;
					}
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Entering a non-action cell in column 1 clears the selection, except while
		/// m_IsCellClickPass is set during listing. The status bar then shows the entered row's
		/// position.
		/// </summary>
		private void dgvList_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			string cell = dgvList.CurrentRow.Cells[e.ColumnIndex].Value.ToString();
			
			try
			{
				if (e.ColumnIndex == 1)
				{
					if (cell != "[この語句を含む例文を検索]" &&
						cell != "[全文を表示]" &&
						cell != "[収録辞書見出し]" && !m_IsCellClickPass)
					{
						this.dgvList.CurrentCell = null;
					}
					else
					{
						m_ClickDgv = true;
					}
				}
				else
				{
					m_ClickDgv = true;
				}
				ViewRowCount(e.RowIndex);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Tab moves to column 0 of a following row, and Return opens the current cell as a
		/// double-click would.
		/// </summary>
		private void dgvList_KeyDown(object sender, KeyEventArgs e)
		{

			int rowIndex = 0;
			int colIndex = 0;

			try
			{
				DataGridViewCell dgc = null;

				if (e.KeyCode == Keys.Tab)
				{
					try
					{
						rowIndex = this.dgvList.CurrentRow.Index;
						colIndex = dgvList.CurrentCell.ColumnIndex;

						// From row 0, column 0, Tab goes to the next row. From the third row of a
						// three-row group in column 1, or from any row in example mode, it goes
						// two rows on; otherwise one row. Example: index row 5 (5 % 3 == 2),
						// column 1, goes to row 7. Moving past the last row throws, which is
						// ignored, so Tab does nothing there.
						if (rowIndex == 0 && colIndex == 0)
						{
							dgc = dgvList.Rows[1].Cells[0];
						}
						else if (rowIndex % 3 == 2 && colIndex == 1 ||
							this.m_srcMode.Equals(SearchMode.example))
						{
							dgc = dgvList.Rows[rowIndex + 2].Cells[0];
						}
						else
						{
							dgc = dgvList.Rows[rowIndex + 1].Cells[0];
						}

						this.dgvList.CurrentCell = dgc;
					}
					catch (Exception)
					{}
				}
				else if (e.KeyCode == Keys.Return)
				{
					dgvList_CellDoubleClick(null, null);
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Shades alternate entries. In index lists, rows 0-2 of every 6 are pale green, so
		/// three-row entries alternate. In example lists, rows 0-1 of every 4 are khaki, so two-row
		/// entries alternate. A six-row form entry spans two bands.
		/// </summary>
		private void dgvList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{

            if (m_lstFormatColor == 0)
            {
                //見出しカラーリング３種
                if (e.RowIndex % 6 == 0)
                {
                    e.CellStyle.BackColor = Color.PaleGreen;
                }
                if (e.RowIndex % 6 == 1)
                {
                    e.CellStyle.BackColor = Color.PaleGreen;
                }
                if (e.RowIndex % 6 == 2)
                {
                    e.CellStyle.BackColor = Color.PaleGreen;
                }
            }
            else
            {
                //文例カラーリング２種
                if (e.RowIndex % 4 == 0)
                {
                    e.CellStyle.BackColor = Color.Khaki;
                }
                if (e.RowIndex % 4 == 1)
                {
                    e.CellStyle.BackColor = Color.Khaki;
                }
            }
		}


		private DataTable SetDataTable()
		{
            System.Data.DataTable tb = new DataTable("ResultTB");
            System.Data.DataColumn dc2 = new DataColumn("col1", System.Type.GetType("System.String"));
            System.Data.DataColumn dc1 = new DataColumn("col2", System.Type.GetType("System.String"));
            System.Data.DataColumn dc0 = new DataColumn("col3", System.Type.GetType("System.String"));

			tb.Columns.AddRange(new DataColumn[] { dc2, dc1, dc0 });

			dgvList.DataSource = tb;

            dgvList.Columns[0].CellTemplate = new TextRedViewCell();

			return tb;
		}

		private void InitTotalRowCount()
		{
			m_RowCnt = 0;
		}

		private void OpenRtb()
		{
			btnSearchListView.Enabled = true;
			btnCatalog.Enabled = true;
			btnBefore.Enabled = true;
			btnNext.Enabled = true;
			rtbView.Clear();
		}

		/// <summary>
		/// Shows the list pane, and disables the detail-view buttons and the Copy and Select All
		/// items.
		/// </summary>
		private void CloseRtb()
		{
			splitContainer1.Panel2Collapsed=true;
			splitContainer1.Panel1Collapsed = false;
            btnSearchListView.Enabled = false;
            btnCatalog.Enabled = false;
            btnBefore.Enabled = false;
            btnNext.Enabled = false;
			SetEnableMainMenuEdit(false);
		}

		/// <summary>
		/// The total is shown only once every listing thread that was started has ended and at
		/// least one entry was listed; until then -1 is passed. GetRowIndex turns the grid row into
		/// an entry position for the current mode.
		/// </summary>
		private void ViewRowCount(int currRow)
		{
			int viewRowCnt = -1;

			if (this.m_ThreadOrder != null && !this.m_ThreadOrder.IsAlive && 0 < m_RowCnt)
			{
				if (m_ThreadPerfect == null)
				{
					viewRowCnt = m_RowCnt;
				}
				else if (!m_ThreadPerfect.IsAlive)
				{
					viewRowCnt = this.m_RowCnt;
				}
			}
			else if (this.m_ThreadPerfect != null && !this.m_ThreadPerfect.IsAlive && 0 < m_RowCnt)
			{
				if (m_ThreadOrder == null)
				{
					viewRowCnt = this.m_RowCnt;
				}
				else if (!m_ThreadOrder.IsAlive)
				{
					viewRowCnt = this.m_RowCnt;
				}
			}
			currRow = Edic2Function.GetRowIndex(m_srcMode,currRow);
			this.tsslblNum.Text = Edic2Function.InputTsslblText(viewRowCnt, currRow);
		}

		private void MainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				// The window is set back to normal state first, so the saved bounds are those of
				// the restored window.
				this.WindowState = FormWindowState.Normal;

				// A negative Top or Left is not saved; the previous position stays in the config.
				if (this.Top >= 0 && this.Left >= 0)
				{
					Program.p_config.MainWndPosX = this.Top;
					Program.p_config.MainWndPosY = this.Left;
					Program.p_config.MainWndSizeW = this.Width;
					Program.p_config.MainWndSizeH = this.Height;
				}

				Program.p_config.SaveSettings();

				// The listing threads and the text hook are stopped after the config has been
				// saved.
				AbortListViewThread();

				StopHooking();

				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0}","END MAIN");

				Thread.Sleep(800);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}


		/// <summary>
		/// 検索モード変更
		/// </summary>
		/// <param name="mode"></param>
		private void ChangeSearchMode(SearchMode mode)
		{
			// Only toggles the two buttons. The mode itself takes effect at the next search, which
			// reads tsbWord.Checked.
			switch (mode)
			{
                case SearchMode.index:
                    tsbWord.Checked = true;
                    tsbExample.Checked = false;
                    break;
                case SearchMode.example:
                    tsbWord.Checked = false;
                    tsbExample.Checked = true;
                    break;
			}
		}

		/// <summary>
		/// Tags 0, 1 and 2 on the three menu items map to first, fstAndPft and perfect, matching
		/// the item that ChangeSearchArrangeMethod ticks for each mode.
		/// </summary>
		private void tbmArrSearch_Click(object sender, System.EventArgs e)
		{
			SearchArrMode mode = (SearchArrMode)Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
			ChangeSearchArrangeMethod(mode);
		}

		/// <summary>
		/// Ticks the item for the mode, sets the drop-down text, and stores the mode both in
		/// m_srcArrMode and in the config that is saved on close.
		/// </summary>
		private void ChangeSearchArrangeMethod(SearchArrMode mode)
		{
			switch (mode)
			{
				case SearchArrMode.first:
					tbmArrSearchOrderDic.Checked = true;
					tbmArrSearchOrderPerfect.Checked = false;
					tbmArrSearchAgreePerfect.Checked = false;
					tbmArrSearch.Text ="英語先頭一致検索"; 
					break;
				case SearchArrMode.fstAndPft:
					tbmArrSearchOrderDic.Checked = false;
					tbmArrSearchOrderPerfect.Checked = true;
					tbmArrSearchAgreePerfect.Checked = false;
					tbmArrSearch.Text ="英語完全一致優先検索"; 
					break;
				case SearchArrMode.perfect:
					tbmArrSearchOrderDic.Checked = false;
					tbmArrSearchOrderPerfect.Checked = false;
					tbmArrSearchAgreePerfect.Checked = true;
					tbmArrSearch.Text ="英語完全一致検索"; 
					break;
			}
			m_srcArrMode = mode;
			Program.p_config.SearchArrangeMethod = m_srcArrMode;
		}

		private void mmVersionInfo_Click(object sender, System.EventArgs e)
		{
			About frmInfo = new About();
			frmInfo.ShowDialog(this);
			frmInfo.Dispose();
			frmInfo = null;
		}

        private void mmHelp_Click(object sender, EventArgs e)
        {
            Help frmHelp = new Help();
            frmHelp.ShowDialog(this);
            frmHelp.Dispose();
            frmHelp = null;
        }
		
		/// <summary>
		/// Rebuilds the detail view with the new font. A shown record goes through
		/// MakeUpContentText, with the box hidden while it redraws; when no record is shown, the
		/// proposals are redrawn instead.
		/// </summary>
		private void FontSize_Click(object sender, System.EventArgs e)
		{
			int cnt = mmFont.DropDownItems.Count;
			string fontSize = ((ToolStripMenuItem)sender).Tag.ToString();

			for (int i = 0; i < cnt; i++)
			{
				((ToolStripMenuItem)mmFont.DropDownItems[i]).Checked = false;
			}
			SetFontSize(fontSize);
			ChangedColumnSize();

			if (!splitContainer1.Panel2Collapsed && m_CurrRow != null)
			{
				rtbView.Visible = false;
				MakeUpContentText();
				rtbView.Visible = true;
			}
			else if (!splitContainer1.Panel2Collapsed)
			{
				FindProposeWord();
			}
		}

		/// <summary>
		/// Each size also sets the column widths that GetColumnMenuWidth uses. An unknown size
		/// string leaves the fonts and widths unchanged.
		/// </summary>
		private void SetFontSize(string strFontSize)
		{
			switch(strFontSize)
			{
				case "Small":
					mmFontSmall.Checked = true;
					m_ListFont = new Font(Program.p_config.FontListName, Program.p_config.FontListSmallSize);
					m_ViewFont = new Font(Program.p_config.FontContentName, Program.p_config.FontContentSmallSize);
					Program.p_config.FontSize = "Small";
					m_FontContentSize = Program.p_config.FontContentSmallSize;

					m_ColumnMenuSize = 179;
					m_ColumnMenuGapSize = 182;
					m_ColumnMenuExSize = 108;
					m_ColumnMenuExGapSize = 110;
					break;
				case "Normal":
					mmFontNormal.Checked = true;
					m_ListFont = new Font(Program.p_config.FontListName, Program.p_config.FontListNormalSize);
					m_ViewFont = new Font(Program.p_config.FontContentName, Program.p_config.FontContentNormalSize);
					Program.p_config.FontSize = "Normal";
					m_FontContentSize = Program.p_config.FontContentNormalSize;

					m_ColumnMenuSize = 234;
					m_ColumnMenuGapSize = 236;
					m_ColumnMenuExSize = 128;
					m_ColumnMenuExGapSize = 130;
					break;
				case "Large":
					mmFontLarge.Checked = true;
					m_ListFont = new Font(Program.p_config.FontListName, Program.p_config.FontListLargeSize);
					m_ViewFont = new Font(Program.p_config.FontContentName, Program.p_config.FontContentLargeSize);
					Program.p_config.FontSize = "Large";
					m_FontContentSize = Program.p_config.FontContentLargeSize;

					m_ColumnMenuSize = 285;
					m_ColumnMenuGapSize = 287;
					m_ColumnMenuExSize = 148;
					m_ColumnMenuExGapSize = 150;
					break;
			}
			dgvList.DefaultCellStyle.Font = m_ListFont;
			rtbView.Font = m_ViewFont;
		}

		private void mmExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void mmUserDic_Click(object sender, System.EventArgs e)
		{
			try
			{
				ChangeCollection();

				UserDictionary dlgUserDic = new UserDictionary();
				dlgUserDic.ShowDialog(this);
				dlgUserDic.Dispose();
				dlgUserDic = null;
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

        private void mmDicSetting_Click(object sender, System.EventArgs e)
		{
			try
			{
				ChangeCollection();

				DictionarySettingForm dlgDicSet = new DictionarySettingForm();
				dlgDicSet.ShowDialog(this);
				dlgDicSet.Dispose();
				dlgDicSet = null;
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_GATE,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Toggles the text hook. The config flag follows the menu tick, which an exception from
		/// StartHooking leaves unchanged.
		/// </summary>
		private void mmHooking_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (mmHooking.Checked)
				{
					StopHooking();
					mmHooking.Checked = false;
				}
				else
				{
					StartHooking();
					mmHooking.Checked = true;
				}
				Program.p_config.IsUseHookingText = mmHooking.Checked;
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// The menu item's Tag, "import" or "export", picks the action. Any running listing is
		/// stopped first.
		/// </summary>
		private void mmSetUpUserDic_Click(object sender, EventArgs e)
		{
			string status = ((ToolStripMenuItem)sender).Tag.ToString();
			ChangeCollection();

			switch (status)
			{
				case "import":
					ImportUserDic();
					break;
				case "export":
					ExportUserDic();
					break;
			}
		}

        /// <summary>
        /// Esc,検索停止押下のイベントデータ
        /// </summary>
        private void btnClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0}","SEARCH STOP");

                // A running listing is stopped, finalized and the handler returns; only a press
                // with nothing running clears the three boxes. So the first Esc during a search
                // stops it, and a second Esc clears the boxes.
                if (m_ThreadPerfect != null)
                {
                    if (m_ThreadPerfect.IsAlive.Equals(true))
                    {
                        m_ThreadPerfect.Abort();
                        if (m_ThreadOrder != null)
                        {
                            m_ThreadOrder.Abort();
                        }

                        Program.se.Stop();
                        Program.se.Start();

                        FinalProcessing();

                        // m_MaxCheck means ShowMessage has already asked the user, so no second
                        // message is shown.
                        if (m_MaxCheck)
                        {
                            m_MaxCheck = false;
                        }
                        else
                        {
                            MessageBox.Show("検索を中止しますか。", "検索", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        return;
                    }
                }

                if (m_ThreadOrder != null)
                {
                    if (m_ThreadOrder.IsAlive.Equals(true))
                    {
                        m_ThreadOrder.Abort();
                        FinalProcessing();
                        Program.se.Stop();
                        Program.se.Start();

                        if (m_MaxCheck)
                        {
                            m_MaxCheck = false;
                        }
                        else
                        {
                            MessageBox.Show("検索を中止しますか。", "検索", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        return;
                    }
                }

                this.cbWordBox1.Text = string.Empty;
				this.txtWordBox2.Text = string.Empty;
				this.txtWordBox3.Text = string.Empty;
				Edic2Function.ClearSrcWordInfo(ref m_srcWordInfo);
                this.cbWordBox1.Focus();
            }
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
			
		}

		/// <summary>
		/// メニューのコピーと、すべて選択の項目を変更する。trueで有効になる。
		/// </summary>
		/// <param name="enable"></param>
		private void SetEnableMainMenuEdit(bool enable)
		{
			if (this.dgvList.InvokeRequired)
			{
				DataSetEnable d = new DataSetEnable(SetEnableMainMenuEdit);
				this.Invoke(d, new object[] { enable });
			}
			else
			{
				mmCopy.Enabled = enable;
				mmAllSelect.Enabled = enable;
			}
		}

		private void btnSearchListView_Click(object sender, System.EventArgs e)
		{
			splitContainer1.Panel2Collapsed = true;
			splitContainer1.Panel1Collapsed = false;
			btnSearchListView.Enabled = false;
            btnCatalog.Enabled = false;
            btnBefore.Enabled = false;
            btnNext.Enabled = false;
			SetEnableMainMenuEdit(false);
		}

		/// <summary>
		/// The newest back entry is the current view. Back moves it onto next history and replays
		/// the entry before it. With fewer than two entries the index is out of range, and the
		/// exception is logged.
		/// </summary>
		private void btnSearBack_Click(object sender, EventArgs e)
		{
			int historyCnt = m_backHistoryList.Count;
			SrcWordInfo backWordInfo;
			SrcWordInfo currWordInfo;

			try
			{
				// Get one step back
				backWordInfo = m_backHistoryList[historyCnt - 2];

				currWordInfo = m_backHistoryList[historyCnt - 1];

				//cut back history
				m_backHistoryList.RemoveAt(historyCnt - 1);

				//ADD nextHistory
				m_nextHistoryList.Add(currWordInfo);
				btnSearNext.Enabled = true;

				SearchHistoryWord(backWordInfo);

				// Back stays enabled only while an older entry remains.
				if (m_backHistoryList.Count <= 1)
				{
					btnSearBack.Enabled = false;
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Pops the newest next entry, makes it the current back entry and replays it. With an
		/// empty list the index is out of range, and the exception is logged.
		/// </summary>
		private void btnSearNext_Click(object sender, System.EventArgs e)
		{
			int historyCnt = m_nextHistoryList.Count;
			SrcWordInfo nextWordInfo = new SrcWordInfo();

			try
			{
				//Get one step next
				nextWordInfo = m_nextHistoryList[historyCnt - 1];

				//cut next history
				m_nextHistoryList.RemoveAt(historyCnt - 1);

				//Add back history
				m_backHistoryList.Add(nextWordInfo);
				btnSearBack.Enabled = true;

				SearchHistoryWord(nextWordInfo);
				
				if (m_nextHistoryList.Count < 1)
				{
					btnSearNext.Enabled = false;
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Restores a history entry: the modes, arrangement, words and dictionary settings first.
		/// It then either reruns the entry's view (useSearching true) or reshows the current
		/// m_Table with the stored count.
		/// </summary>
		private void SearchHistoryWord(SrcWordInfo wordInfo)
		{
			AbortListViewThread();

			m_srcMode = wordInfo.srcMode;
			ChangeSearchMode(m_srcMode);
			ChangeSearchArrangeMethod(wordInfo.srcArrMode);

            this.cbWordBox1.Text = wordInfo.srcWord1;
			this.txtWordBox2.Text = wordInfo.srcWord2;
			this.txtWordBox3.Text = wordInfo.srcWord3;

			Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,wordInfo.srcWord1,wordInfo.srcWord2,wordInfo.srcWord3
				,wordInfo.srcMode,wordInfo.srcArrMode,wordInfo.viewMode,wordInfo.rowId,wordInfo.interId
				,wordInfo.rowCnt,wordInfo.rowIndex,wordInfo.orderDic,wordInfo.totalDic,wordInfo.useHistory);

			Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,wordInfo.useSearching);

			// The dictionary order is switched only when the entry's differs from the current
			// settings.
			if (!wordInfo.orderDic.Equals(Program.p_config.Setting_OrderDics) ||
			    !wordInfo.totalDic.Equals(Program.p_config.IsDicTotalSearch))
			{
				Edic2Function.ChangeOrderDic(wordInfo.orderDic,wordInfo.totalDic);
			}

			if (wordInfo.useSearching)
			{
				switch(wordInfo.viewMode)
				{
					// A list is rerun without adding a history entry. ChangeNotSrcHistory marks
					// entries before the search replaces m_Table.
					case HistoryMode.list:
						ChangeNotSrcHistory();
						SearchingSrcWord(wordInfo.srcWord1, wordInfo.srcWord2, wordInfo.srcWord3, false);
						break;
					case HistoryMode.view_example:
						if (!wordInfo.rowId.Equals(string.Empty))
						{
							ViewRichText(wordInfo.rowId,wordInfo.interId,SearchMode.example,wordInfo.rowCnt,wordInfo.rowIndex,false);
						}
						break;
					case HistoryMode.view_index:
						if (wordInfo.rowId != null && !wordInfo.rowId.Equals(string.Empty))
						{
							ViewRichText(wordInfo.rowId,wordInfo.interId,SearchMode.index,wordInfo.rowCnt,wordInfo.rowIndex,false);
						}
						break;
					case HistoryMode.catalog:
						if (!wordInfo.rowId.Equals(string.Empty))
						{
							// A catalog entry is rebuilt around its stored record, in the table
							// named by the first three characters of rowId.
							m_CurrRow = Program.se.Query(wordInfo.interId,
								Edic2Function.GetTableName(wordInfo.rowId.Substring(0,3)));
							ChangeNotSrcHistory();
							Edic2Function.SaveRedWords(wordInfo.srcWord1,wordInfo.srcWord2,wordInfo.srcWord3);
							ListCatalog();
						}
						break;
					case HistoryMode.zero:
						FindProposeWord();
						break;
				}
			}
			else
			{
				//Search Attrib
				m_lstFormatColor = (int)m_srcMode;

				//Get Red Key
				Edic2Function.SaveRedWords(wordInfo.srcWord1,wordInfo.srcWord2,wordInfo.srcWord3);

				// In this branch m_Table still holds the list the entry refers to, so it is shown
				// again as it is. A stored count of 0 leaves m_RowCnt and the status bar
				// unchanged.
				if (0 < wordInfo.rowCnt)
				{
					this.m_RowCnt = wordInfo.rowCnt;
					this.tsslblNum.Text = Edic2Function.InputTsslblText(wordInfo.rowCnt,-1);
				}

				CloseRtb();
			}
		}

		/// <summary>
		/// Runs MarkSearching, then passes false for the searching flag of the newest back entry,
		/// or of the newest next entry when back history is empty.
		/// </summary>
		private void ChangeNotSrcHistory()
		{
			MarkSearching();
			if (m_backHistoryList.Count > 0)
			{
				SetHistoryParam(BackNext.back, HistoryParam.searching, false);
			}
			else
			{
				SetHistoryParam(BackNext.next, HistoryParam.searching, false);
			}
		}

		/// <summary>
		/// Changes one value of the newest back or next entry and writes the entry back into its
		/// list. values[0] is a bool for searching and zero and an int for row_count; zero also
		/// takes a HistoryMode in values[1]. An empty list or a wrong value type throws, and the
		/// exception is ignored.
		/// </summary>
		private void SetHistoryParam(BackNext type, HistoryParam param, params object[] values)
		{
			SrcWordInfo wordInfo = new SrcWordInfo();

			try
			{
				if (type.Equals(BackNext.back))
				{
					wordInfo = m_backHistoryList[m_backHistoryList.Count - 1];
				}
				else
				{
					wordInfo = m_nextHistoryList[m_nextHistoryList.Count - 1];
				}

				switch (param)
				{
					case HistoryParam.searching:
						Edic2Function.SetNowSrcWordInfo(ref wordInfo, (bool)values[0]);
						break;
					case HistoryParam.row_count:
						wordInfo.rowCnt = (int)values[0];
						break;
					case HistoryParam.zero:
						Edic2Function.SetNowSrcWordInfo(ref wordInfo, (bool)values[0]);
						wordInfo.viewMode = (HistoryMode)values[1];
						break;
				}

                if (type.Equals(BackNext.back))
				{
					m_backHistoryList[m_backHistoryList.Count - 1] = wordInfo;
				}
				else
				{
					m_nextHistoryList[m_nextHistoryList.Count - 1] = wordInfo;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Pushes m_srcWordInfo as the new current entry and records its first word in the combo
		/// history.
		/// </summary>
		private void BuildSrcHistory()
		{
			KeepComboBoxSearchWord(m_srcWordInfo.srcWord1);

			m_backHistoryList.Add(m_srcWordInfo);
			//one hundred searching history is maximum
			if (100 <= m_backHistoryList.Count)
			{
				// At 100 entries the oldest is dropped, so at most 99 stay.
				m_backHistoryList.RemoveAt(0);
			}

			// A new entry starts a new branch, so forward history is emptied.
			m_nextHistoryList.Clear();

			if (m_backHistoryList.Count > 1)
			{
				btnSearBack.Enabled = true;
			}

			btnSearNext.Enabled = false;
		}

		/// <summary>
		/// ComboBoxに検索語を記録する。
		/// 並び順は最近検索した順並び、とする。
		/// </summary>
		/// <param name="word">検索語</param>
		private void KeepComboBoxSearchWord(string word)
		{
			// isFind records whether the word is already kept, and findWordIndex counts the
			// entries before it.
			bool isFind = false;
			int maxHistoryCount = m_ComboboxHistoryList.Count;
            int findWordIndex=0;
            

			// A word already kept only moves to the top, so the oldest is dropped for new words only.
			if (maxHistoryCount >= 50 && !m_ComboboxHistoryList.Contains(word))
			{
				m_ComboboxHistoryList.RemoveAt(maxHistoryCount - 1);
			}

			foreach (string strWord in m_ComboboxHistoryList)
			{
				if (word == strWord) { isFind = true; break; }
                findWordIndex++;
			}
			if (!isFind)
			{
				m_ComboboxHistoryList.Add(word);
			}

            // findWordIndex is the word's position, or, for a new word, the index it was appended
            // at. The swaps bubble it up to index 0. Example: [c, b, a] with b gives [b, c, a],
            // and with a new d gives [d, c, b, a].
            for(int i=findWordIndex;i>0;i--){
                string temp=m_ComboboxHistoryList[i];
                m_ComboboxHistoryList[i]=m_ComboboxHistoryList[i-1];
                m_ComboboxHistoryList[i-1]=temp;
            }

			// DataSource is set to null first so the ComboBox rereads the same list object. Index
			// 0 then shows the word just searched.
			this.cbWordBox1.DataSource = null;
			this.cbWordBox1.DataSource = m_ComboboxHistoryList;
			this.cbWordBox1.SelectedIndex = 0;
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			CatalogNextBack(BackNext.next);
		}

		private void btnBefore_Click(object sender, System.EventArgs e)
		{
			CatalogNextBack(BackNext.back);
		}

		/// <summary>
		/// Steps from the shown record through its table with GetNextBackKey until it finds a
		/// record to show. In example view that is the next record with an English example;
		/// otherwise the next record with a headword in either language. At the table's end it
		/// shows a message and leaves the view as it is.
		/// </summary>
		private void CatalogNextBack(BackNext mode)
		{
			try
			{
				int interId = m_CurrRow.InterId;
				string table = Edic2Function.GetTableName(m_CurrRow.Id.Substring(0,3));

				EDictRecord matchdata;

				do 
				{
					interId = Edic2Function.GetNextBackKey(interId, mode);
					matchdata = Program.se.Query(interId, table);

					if (matchdata == null || interId < 0)
					{
						MessageBox.Show("終わりです。", "E-DIC2", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					if (m_isLookViewExam && !matchdata.ExampleEn.Equals(string.Empty))
					{
						ViewRichText(matchdata.Id,matchdata.InterId,SearchMode.example,1,-1,true);
						return;
					}
				} while (m_isLookViewExam || matchdata.IndexEn.Equals(string.Empty) && matchdata.IndexJp.Equals(string.Empty));

				ViewRichText(matchdata.Id,matchdata.InterId,SearchMode.index,1,-1,true);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Records a catalog entry in history, lists the records around the shown one, then stores
		/// the listed count in that new entry.
		/// </summary>
		private void btnCatalog_Click(object sender, System.EventArgs e)
		{
			try
			{
				//catalog history add
				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,
					HistoryMode.catalog,Program.p_config.Setting_OrderDics,Program.p_config.IsDicTotalSearch,false);

				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,false);

				MarkSearching();
				BuildSrcHistory();

				ListCatalog();

				SetHistoryParam(BackNext.back,HistoryParam.row_count,m_RowCnt);
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Rebuilds m_Table around m_CurrRow. SelectSrcWordSpeechForm adds no form rows while
		/// m_srcWordInfo's view mode is catalog, so each entry is exactly 3 rows, or 2 for
		/// examples, which the row arithmetic below needs.
		/// </summary>
		private void ListCatalog()
		{
			int catalogSt = -1;
			int listSrcStart = -1;
			int viewRow = 0;

			//clear table
			m_Table.Rows.Clear();

			InitTotalRowCount();
			//connect dis
			m_IsCellClickPass = true;

			//before data
			catalogSt = ListingCatalog(BackNext.back,0);

			//next data
			ListingCatalog(BackNext.next,-1);
			// catalogSt becomes the index of m_CurrRow's entry, the last one inserted going back.
			// Example: 50 entries going back give 49, and in index view that entry's first row is
			// 147.
			catalogSt --;

			//get disp row center
            if (m_RowCnt > 0)
            {
                ChangeSizeDgvColumn();

                if (m_isLookViewExam)
                {
                    this.dgvList.CurrentCell = this.dgvList.Rows[(catalogSt * 2) + 0].Cells[1];
                    listSrcStart = (catalogSt * 2) + 0;
                    viewRow = this.dgvList.FirstDisplayedScrollingRowIndex;
                    // Scrolls by half the distance between the first shown row and the target row.
                    // Example: first shown row 120 and target 147 scroll by 13.
                    this.dgvList.FirstDisplayedScrollingRowIndex += (listSrcStart - viewRow) / 2;
                }
                else
                {
                    this.dgvList.CurrentCell = this.dgvList.Rows[(catalogSt * 3) + 0].Cells[1];
                    listSrcStart = (catalogSt * 3) + 0;
                    viewRow = this.dgvList.FirstDisplayedScrollingRowIndex;
                    this.dgvList.FirstDisplayedScrollingRowIndex += (listSrcStart - viewRow) / 2;

                }
                this.tsslblNum.Text = Edic2Function.InputTsslblText(this.m_RowCnt, -1);

                CloseRtb();

                m_IsCellClickPass = false;
            }
		}

		/// <summary>
		/// Lists records from m_CurrRow in one direction and returns how many it listed, at most
		/// 50. Going back starts at the current record itself and going forward at the one after
		/// it, so the shown record is listed once. Records without an example (in example view) or
		/// without any headword text are skipped and not counted.
		/// </summary>
		private int ListingCatalog(BackNext mode, int insert)
		{
			int interId = m_CurrRow.InterId;
			string table = Edic2Function.GetTableName(m_CurrRow.Id.Substring(0,3));
			int cntList = 0;

			EDictRecord edicData = new EDictRecord();

			if (mode.Equals(BackNext.next)) 
			{
				interId = Edic2Function.GetNextBackKey(interId,mode);
			}

			while (true)
			{
				edicData = Program.se.Query(interId, table);

				if (edicData == null || interId < 0) break;

				if (m_isLookViewExam && !edicData.ExampleEn.Equals(string.Empty))
				{
					ListingListView(ref edicData, 
						edicData.ExampleEn, edicData.ExampleJp, insert);

					cntList ++;
					if (cntList > 49) 
					{ 
						break; 
					} 
				}
				else if (!m_isLookViewExam)
				{
					if (!edicData.IndexEn.Equals(string.Empty) || !edicData.IndexJp.Equals(string.Empty))
					{
					    ListingListView(ref edicData, string.Empty,
					        string.Empty, insert);
					    cntList++;
					    if (cntList > 49)
					    {
					        break;
					    }
					}
				}
				interId = Edic2Function.GetNextBackKey(interId, mode);
			}
				
			return cntList;
		}

		/// <summary>
		/// Acts only on the two action labels in column 1; the rows next to the clicked row hold
		/// the data the action needs.
		/// </summary>
		private void dgvList_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			string viewMode = String.Empty;
			int rowIndex = 0;
			string colId = string.Empty;
			int colNo = -1;
			string keyWord = string.Empty;
			int firstBracket = -1;
			int lastBracket = -1;
			int interId = -1;

			if (dgvList.CurrentCell == null)
				return;

			try
			{
				if (dgvList.CurrentCell.ColumnIndex == 1)
				{
					viewMode = dgvList.CurrentRow.Cells["col2"].Value.ToString();
					rowIndex = dgvList.CurrentRow.Index;
					switch (viewMode)
					{
						// The keyword is the English headword from the row above. If that is
						// empty, the text between the full-width brackets ［ and ］ in this row is
						// used instead. Example: "abc［xyz］" gives "xyz".
						case "[この語句を含む例文を検索]":
							keyWord = dgvList.Rows[rowIndex - 1].Cells[0].Value.ToString();

							if (keyWord.Equals(string.Empty))
							{
								keyWord = dgvList.Rows[rowIndex].Cells[0].Value.ToString();


								firstBracket = keyWord.IndexOf('［');
								if (!firstBracket.Equals(-1))
								{
									lastBracket = keyWord.IndexOf('］');

									if (!lastBracket.Equals(-1))
									{
										firstBracket++;
										keyWord = keyWord.Substring(firstBracket, lastBracket - firstBracket);
									}
								}
							}

							colId = dgvList.Rows[rowIndex + 1].Cells[2].Value.ToString();
							//ViewExample
							SearchingExample(keyWord,string.Empty,string.Empty,"-1",true);
							break;

						// The Id comes from this row's col3, and the InterId from the row above:
						// the Japanese headword row in index lists, the English example row in
						// example lists.
						case "[全文を表示]":
							colId = dgvList.Rows[rowIndex].Cells[2].Value.ToString();
							interId = Convert.ToInt32(dgvList.Rows[rowIndex - 1].Cells[2].Value);
							colNo = Edic2Function.GetRowIndex(m_srcMode,rowIndex);
							//ViewDesc
							ViewRichText(colId,interId,m_srcMode,m_RowCnt,colNo,true);
							break;

						default:
							dgvList.CurrentCell = null;
							break;
					}
				}
				else
				{
					dgvList.CurrentCell = null;
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Shows one record in the detail view. The headword record is read from table "000" by id.
		/// In example mode, the example's own record is read by interid from the table named by
		/// id's first three characters, and its sentences and InterId are copied in.
		/// </summary>
		private void ViewRichText(string id, int interid,SearchMode srcMode,int rowCnt,int rowIndex,bool history)
		{
			m_CurrRow = Program.se.Query(id, "000");
			HistoryMode viewMode;

			if (srcMode.Equals(SearchMode.example))
			{
				viewMode = HistoryMode.view_example;
				m_isLookViewExam = true;
				EDictRecord r = Program.se.Query(interid, Edic2Function.GetTableName(id.Substring(0,3)));
				m_CurrRow.ExampleEn = r.ExampleEn;
				m_CurrRow.ExampleJp = r.ExampleJp;
				m_CurrRow.InterId = r.InterId;
			}
			else
			{
				viewMode = HistoryMode.view_index;
				m_isLookViewExam = false;
			}

			if (history)
			{
				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo, srcMode,viewMode,id,interid,rowCnt,rowIndex
					,Program.p_config.Setting_OrderDics,Program.p_config.IsDicTotalSearch,history);

				Edic2Function.SetNowSrcWordInfo(ref m_srcWordInfo,true);

				BuildSrcHistory();
			}

			// Coming from the list view, the detail buttons and Copy/Select All are enabled, and
			// the panes are swapped after the text is built. When the detail pane is already
			// showing, the box is hidden while it redraws.
			if (!splitContainer1.Panel1Collapsed)
			{
				btnSearchListView.Enabled = true;
				btnCatalog.Enabled = true;
				btnBefore.Enabled = true;
				btnNext.Enabled = true;
				SetEnableMainMenuEdit(true);
			}
			else
			{
				rtbView.Visible = false;
			}

			// m_srcMode must be set before MakeUpContentText, which lays out the text by mode.
			m_srcMode = srcMode;
			MakeUpContentText();

			if (!splitContainer1.Panel1Collapsed)
			{
				splitContainer1.Panel1Collapsed = true;
				splitContainer1.Panel2Collapsed = false;
			}
			else
			{
				rtbView.Visible = true;
			}

			tsslblNum.Text = Edic2Function.InputTsslblText(rowCnt, rowIndex);
		}

		/// <summary>
		/// Writes m_CurrRow into rtbView in the layout for m_srcMode, then colours every occurrence
		/// of the three search words red.
		/// </summary>
		private void MakeUpContentText()
		{
			string link = string.Empty;
			int commentStart = 0;
			string word;
			int wordLeng;
			int index;
			rtbView.Clear();

			rtbView.SelectionAlignment = HorizontalAlignment.Left;

			//行間固定
			string rtf=rtbView.Rtf;
			// Fixes the line spacing. The search string is 10 characters long, and start + 9
			// inserts "\sl350" right after "\pard", before its trailing backslash. If the marker
			// is not found, the RTF is left alone.
			int start = rtf.IndexOf("\\uc1\\pard\\");
			if (!start.Equals(-1))
			{
				rtf=rtf.Insert((start+9), "\\sl350");
				rtbView.Rtf = rtf;
			}
			
			switch(m_srcMode)
			{
				case SearchMode.index:

					rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize, FontStyle.Bold);
					rtbView.SelectedText = m_CurrRow.IndexEn;
					rtbView.SelectedText = "\n";

					// Records whose Id starts with "017" show only their two headwords, and "000"
					// records show their example sentences. All other records show the comment
					// with its links and enlarged English words.
					if (!m_CurrRow.Id.Substring(0, 3).Equals("017"))
					{
						rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize, FontStyle.Bold);
						rtbView.SelectedText = m_CurrRow.IndexJp;
						rtbView.SelectedText = "\n";
						if (!m_CurrRow.Id.Substring(0,3).Equals("000"))
						{
							// commentStart marks where the comment begins, so ShowCommentEngLarge
							// leaves the headwords alone.
							commentStart = rtbView.Text.Length;
							ReplaceRichTextComment(m_CurrRow.Comment.Trim());
							ShowCommentEngLarge(commentStart);
						}
						else
						{
							rtbView.SelectedText = m_CurrRow.ExampleEn;
							rtbView.SelectedText = "\n";
							rtbView.SelectedText = m_CurrRow.ExampleJp;
						}
					}
					else
					{
						rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize, FontStyle.Bold);
						rtbView.SelectedText = m_CurrRow.IndexJp;
					}

					break;
				case SearchMode.example:

					// In example view the two sentences are followed by a link to the headword
					// record, labelled by MakeLinkWord.
					link = Edic2Function.MakeLinkWord(m_CurrRow.IndexEn,m_CurrRow.IndexJp,m_CurrRow.Id);
					rtbView.SelectedText = m_CurrRow.ExampleEn.Trim();
					rtbView.SelectedText = "\n";
					rtbView.SelectedText = m_CurrRow.ExampleJp.Trim();
					rtbView.SelectedText = "\n";

					rtbView.SelectedText = "[収録辞書見出し:(";
					rtbView.InsertLink(link,m_CurrRow.Id);
					rtbView.SelectedText = ")]";
	
					break;
			}
            // The text and each word pass through kata2hira before a case-insensitive search.
            // Positions found in the converted copy are applied to rtbView with the word's
            // original length.
            string strData = rtbView.Text;
            Drarenor.Search.SearchEngine.kata2hira(ref strData);
    		index = -1;
			wordLeng = 0;
			string[] arrSrc=new string[3];
			arrSrc[0]=m_srcWordInfo.srcWord1;
			arrSrc[1]=m_srcWordInfo.srcWord2;
			arrSrc[2]=m_srcWordInfo.srcWord3;

			for (int i = 0; i < 3; i++)
			{
				wordLeng = arrSrc[i].Length;
				index = 0;
				word = arrSrc[i];
				Drarenor.Search.SearchEngine.kata2hira(ref word);

				for(int a = 0; a < strData.Length; a = index + 1)
				{
					// Each search restarts one character after the last match start, so
					// overlapping matches are found too. Example: "aa" in "aaa" matches at 0 and
					// 1.
					index = a;
					index = strData.IndexOf(word, index, StringComparison.CurrentCultureIgnoreCase);

					if (index < 0) break;

					rtbView.SelectionStart = index;
					rtbView.SelectionLength = wordLeng;
					rtbView.SelectionColor = Color.Red;
				}
			}
			// The caret goes to the end for a final newline, then back to the top.
			rtbView.SelectionStart = rtbView.TextLength;
			rtbView.SelectedText = "\n";
			rtbView.SelectionStart = 0;

			this.cbWordBox1.Focus();
		}

		/// <summary>
		/// Switches to example mode and searches srcWd1 alone, clearing boxes 2 and 3. m_srcMode is
		/// read back from the buttons that were just set.
		/// </summary>
		private void SearchingExample(string srcWd1, string srcWd2, string srcWd3, string row, bool history)
		{
			AbortListViewThread();
			ChangeSearchMode(SearchMode.example);

            this.cbWordBox1.Text = srcWd1;
			this.txtWordBox2.Text = string.Empty;
			this.txtWordBox3.Text = string.Empty;

			m_srcMode = (SearchMode)Edic2Function.GetSearchMode(tsbWord.Checked);
			SearchingSrcWord(srcWd1, srcWd2, srcWd3, history);
		}

		/// <summary>
		/// A link whose text has a non-empty part after '#' opens that id as a headword record. Any
		/// other link text is searched as a new word.
		/// </summary>
		private void rtbView_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			try
			{
				string[] linkDatas;
				SearchArrMode srcArrMode;

				linkDatas = e.LinkText.Split('#');

				if (1 < linkDatas.Length && !linkDatas[1].Equals(string.Empty))
				{
					ViewRichText(linkDatas[1],-1,SearchMode.index,1,-1,true);
				}
				else
				{
					// The perfect arrangement is replaced by fstAndPft only for the search started
					// here, so a link word also lists non-exact hits. The user's setting is put
					// back after btnSearch_Click returns.
					srcArrMode = m_srcArrMode;
					if (m_srcArrMode.Equals(SearchArrMode.perfect))
					{
						m_srcArrMode = SearchArrMode.fstAndPft;
					}
                    this.cbWordBox1.Text = linkDatas[0];
					this.txtWordBox2.Text = string.Empty;
					this.txtWordBox3.Text = string.Empty;
					btnSearch_Click(null, null);

					m_srcArrMode = srcArrMode;
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Enlarges the comment's English words by 2 points, skipping text inside links, then
		/// replaces each link marker pair with a single space.
		/// </summary>
		private void ShowCommentEngLarge(int nCommentStart)
		{
			int wdIndex			= -1;
			int wdLast			= -1;
			int nASCII			= 0;
			int nCalcSelection	= 0;
			bool bInLink			= false;

			char[] array = rtbView.Text.ToCharArray();

			// bInLink turns on at an opening marker pair and off at a closing one, so link text
			// keeps its size.
			for (int nIdx = nCommentStart; nIdx < array.Length; nIdx++)
			{
				nASCII = Convert.ToInt32(array[nIdx]);
				if (nASCII.Equals(9650))
				{
					if (nIdx + 1 < array.Length && array[nIdx + 1].Equals('▲'))
					{
						bInLink = true;
					}
				}
				else if (nASCII.Equals(9651))
				{
                    if (nIdx + 1 < array.Length && array[nIdx + 1].Equals('△'))
					{
						bInLink = false;
					}
				}
				// A word starts at a character that is in the listed code ranges, or is 47, but is
				// not 32. It ends just before the first character outside those ranges, or at the
				// end of the text, including the last character.
				if (!bInLink)
				{
					if (array.Length - 1 == nIdx && wdIndex != -1)
					{
						wdLast = nIdx + 1;
						nCalcSelection = wdLast - wdIndex;
						rtbView.SelectionStart = wdIndex;
						rtbView.SelectionLength = nCalcSelection;
						rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize + 2);
						wdIndex = -1;
					}
					else if ((nASCII < 65 || 90 < nASCII) &&
						(nASCII < 97 || 122 < nASCII) &&
						nASCII != 32 &&
						nASCII != 47 &&
						(nASCII < 184 || 382 < nASCII) &&
						(nASCII < 8451 || 8457 < nASCII))
					{
						if (!wdIndex.Equals(-1))
						{
							wdLast = nIdx;
							nCalcSelection = wdLast - wdIndex;
							rtbView.SelectionStart = wdIndex;
							rtbView.SelectionLength = nCalcSelection;
							rtbView.SelectionFont = new Font(Program.p_config.FontContentName, m_FontContentSize + 2);
							wdIndex = -1;
						}
					}
					else if (wdIndex.Equals(-1) && !nASCII.Equals(32))
					{
						wdIndex = nIdx;
					}
				}
			}

			//Comment size修正
			int index = -1;
			// Markers are replaced only after sizing, so the offsets used above still match the
			// text. Each replacement shortens the text by one character, and the next search
			// starts one past the replaced spot.
			string[] strLink = { "▲▲", "△△" };
			for (int i = 0; i < strLink.Length; i ++)
			{
				index = rtbView.Find(strLink[i], 0, RichTextBoxFinds.None);
				while (0 <= index)
				{
					//リンク左
					rtbView.Select(index, strLink[i].Length);
					rtbView.SelectedText = " ";

					if((index + 1) <= rtbView.Text.Length)
					{
						//search next dis link
						index = rtbView.Find(strLink[i], index + 1, RichTextBoxFinds.None);
					}
					else
					{
						index = -1;
					}
				}
			}
		}

		/// <summary>
		/// Writes a stored comment at the caret. Text before the first ▲▲ goes in as it is. Each
		/// "text/0rest△△after" piece writes the markers, a link that shows text and carries "0" +
		/// rest, then the following text; &lt;CR&gt; becomes a newline. Example: "see ▲▲run/0123△△
		/// now" writes "see ", ▲▲, link "run" carrying "0123", △△ and " now".
		/// </summary>
		private void ReplaceRichTextComment(string comment)
		{
			string[] splitFrontBack ={ "▲▲" };
			string[] splitLL ={ "△△" };
			string[] splitLinkId ={ "/0" };

			int link1 = -1;
			var strLinkAndRest = new string[2];
			string[] strSentence;
			string[] strtmp;

			link1 = comment.IndexOf("▲▲");
			if (!link1.Equals(-1))
			{
				strSentence = comment.Split(splitFrontBack, StringSplitOptions.None);

				//▲以降上下矢印追加
				for (int cntLink = 0; cntLink < strSentence.Length; cntLink++)
				{
					if (cntLink == 0)
					{
						strSentence[cntLink] = strSentence[cntLink].Replace("<CR>", "\n");
						rtbView.SelectedText = strSentence[cntLink];
					}
					else
					{
						strLinkAndRest = strSentence[cntLink].Split(splitLL, StringSplitOptions.None);
						strtmp = strLinkAndRest[0].Split(splitLinkId, StringSplitOptions.None);
						rtbView.SelectedText = "▲▲";
						//Links
						rtbView.InsertLink(strtmp[0], "0" + strtmp[1]);
						rtbView.SelectedText = "△△";
						strLinkAndRest[1] = strLinkAndRest[1].Replace("<CR>", "\n");
						rtbView.SelectedText = strLinkAndRest[1];
					}
				}
				return;
			}
			else
			{
				comment = comment.Replace("<CR>", "\n");
				rtbView.SelectedText = comment;
			}
		}

		/// <summary>
		/// The preview dialog's own print button starts a second BeginPrint while m_PreviewPrint is
		/// set. That job is cancelled through m_UsePrint being false and replaced by the normal
		/// print dialog, so page-range selection still applies.
		/// </summary>
		private void pDoc_BeginPrint(object sender, PrintEventArgs e)
		{
			// The first BeginPrint after mmPreview_Click is the preview's own job. It turns
			// m_Preview into m_PreviewPrint and is then set up like a normal job.
			if (m_Preview)
			{
				m_Preview = false;
				m_PreviewPrint = true;

			}
			else
			{
				// Mono's preview may make its pages a second time while making them; that job is
				// a preview too, not the print button's.
				if (m_PreviewPrint && !((PrintDocument)sender).PrintController.IsPreview)
				{
					m_UsePrint = false;
					// mmPrint_Click prints synchronously. Its own job runs with m_UsePrint true
					// and m_PreviewPrint false, so it draws normally; m_UsePrint is cleared again
					// afterwards, so every page of this preview-button job is cancelled.
					mmPrint_Click(null, null);
					m_UsePrint = false;
					return;

				}
			}

			// The dialog's page range is taken for both views.
			PrintDocument doc = ((PrintDocument)sender);
			m_StartPage = doc.PrinterSettings.FromPage;
			m_EndPage = doc.PrinterSettings.ToPage;

			if (splitContainer1.Panel2Collapsed)
			{
				// The list is printed by a new DataGridViewPrinter built for this job with the
				// mode and page range.
				m_MyDataGridViewPrinter = new DataGridViewPrinter(dgvList, doc, false, "EDIC2 Print", true, (int) m_srcMode, m_StartPage, m_EndPage);
			}
			else
			{
				// A FromPage below 1 means no range was chosen. m_StartPage becomes 0 and
				// m_EndPage 100, so at most 100 pages print; m_PageNo keeps its value, which is 1
				// after any finished job.
				if (m_StartPage < 1) 
				{ 
					m_StartPage = 0; 
					m_EndPage = 100; 
					return;
				}
				m_PageNo = m_StartPage;
			}
		}

		private void docToPrint_PrintPage(System.Object sender, PrintPageEventArgs e)
		{
			Font footerF = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point);
			// Mono's printer page draws text in points whatever the page unit, and fills in the
			// page unit: drawing both in points, scaled from 1/100 inch, keeps them together.
			if (Type.GetType("Mono.Runtime") != null && !((PrintDocument)sender).PrintController.IsPreview)
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				e.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
			}

			// Every page of a job is cancelled unless mmPrint_Click or mmPreview_Click set
			// m_UsePrint; a cancelled page is not drawn, so it moves no page or text position.
			if (!m_UsePrint)
			{
				e.Cancel = true;
				return;
			}

			if (splitContainer1.Panel2Collapsed)
			{
				// DrawDataGridView returns 1 while pages remain and -1 when there is nothing to
				// print, which cancels the job with a message.
				int morePages = m_MyDataGridViewPrinter.DrawDataGridView(e.Graphics);

				if (morePages == 1) { e.HasMorePages = true; }
				else
				{
					if (morePages == -1)
					{
						e.Cancel = true;
						MessageBox.Show("印刷する内容がないです。", "E-DIC2", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			else
			{
				string pager = "page " + m_PageNo;
				// Right-aligned just above the margin: rtbView.Print fills MarginBounds from its top.
				RectangleF rectPageNo = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top - e.Graphics.MeasureString(pager, footerF).Height, e.MarginBounds.Width, e.Graphics.MeasureString(pager, footerF).Height);

				StringFormat strFormat = new StringFormat();
				strFormat.Trimming = StringTrimming.Word;
				strFormat.Alignment = StringAlignment.Far;
				// m_PrintCharPos is the next character to print and carries over between pages. It
				// is reset to 0 after the last page so the next job starts at the top.
				m_PrintCharPos = rtbView.Print(m_PrintCharPos, rtbView.TextLength, m_StartPage, e);
				e.Graphics.DrawString(pager, footerF, new SolidBrush(Color.Black), rectPageNo, strFormat);

				// Example with pages 2 to 3: m_PageNo starts at 2 and becomes 3 after the first
				// page, and the second page ends the job even if text remains.
				if (m_PrintCharPos < rtbView.TextLength && m_PageNo < m_EndPage)
				{
					m_PageNo ++;
					e.HasMorePages = true;
				}
				else
				{
					m_PrintCharPos = 0;
					m_PageNo = 1;
					e.HasMorePages = false;
				}
			}
		}
		/// <summary>
		/// The dialog edits m_PageSetting in place. Its margins and orientation are copied to the
		/// config after the dialog closes, whichever button closed it.
		/// </summary>
		private void mmPageSetup_Click(object sender, EventArgs e)
		{
			try
			{
				PageSetupDialog ps = new PageSetupDialog();
				ps.PageSettings = m_PageSetting;
				ps.EnableMetric = true;
				ps.ShowDialog();

				Margins pMargins = m_PageSetting.Margins;
				
				Program.p_config.PrintMarginTop = pMargins.Top;
				Program.p_config.PrintMarginBottom = pMargins.Bottom;
				Program.p_config.PrintMarginRight = pMargins.Right;
				Program.p_config.PrintMarginLeft = pMargins.Left;
				Program.p_config.PrintLandscape = m_PageSetting.Landscape;
			}
			catch (Exception Err)
			{
				MessageBox.Show(this,Err.Message);
			}
		}

		/// <summary>
		/// Each print builds a new PrintDocument with both handlers and the stored page settings.
		/// Page ranges are allowed; current page and print to file are not.
		/// </summary>
		private void mmPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0}","START PRINT");

				if (dgvList.ColumnCount > 0)
				{
					PrintDocument docToPrint = new PrintDocument();
					
					docToPrint.DefaultPageSettings = m_PageSetting;

					printdg = new PrintDialog();

					printdg.UseEXDialog = true;
					printdg.Document = docToPrint;

					printdg.AllowSomePages = true;
					printdg.AllowPrintToFile = false;
					printdg.AllowCurrentPage = false;

					docToPrint.BeginPrint += new PrintEventHandler(pDoc_BeginPrint);
					docToPrint.PrintPage += new PrintPageEventHandler(docToPrint_PrintPage);
			
					if (printdg.ShowDialog() == DialogResult.OK)
					{
						// m_UsePrint must be true before Print(), or docToPrint_PrintPage cancels
						// every page. Setting m_PreviewPrint to false stops BeginPrint from
						// treating this job as the preview's print button.
						m_UsePrint = true;
						m_PreviewPrint = false;
						docToPrint.Print();
					}
				}
				else
				{
					MessageBox.Show(this, "印刷する対象がないです。");
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_PRINT,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Needs at least one listed entry. m_Preview marks the first BeginPrint as the preview's
		/// own, and m_UsePrint lets its pages draw.
		/// </summary>
		private void mmPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN,eLevel.D_ESSENTIAL," : {0}","START PRINT PREVIEW");

				if (m_RowCnt > 0)
				{
					PrintDocument docToPrint = new PrintDocument();
					docToPrint.BeginPrint += new PrintEventHandler(pDoc_BeginPrint);
					docToPrint.PrintPage += new PrintPageEventHandler(docToPrint_PrintPage);
					docToPrint.DefaultPageSettings = m_PageSetting;

					PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
					printPreviewDialog1.Document = docToPrint;

					m_Preview = true;
					m_UsePrint = true;

					printPreviewDialog1.ShowDialog();
					printPreviewDialog1.Dispose();
				}
				else
				{
					MessageBox.Show(this, "印刷する対象がないです。");
				}
			}
			catch (Exception Err)
			{
				MessageBox.Show(this, Err.Message);
				LogPrint.LogWriteLine(eBlk.BLK_PRINT,eLevel.D_ERROR," : {0} \r\n {1} \r\n {2} \r\n {3}",Err.Message,Err.StackTrace,Err.Source,Err.InnerException);
			}
		}

		/// <summary>
		/// Writes the user data to a CSV file chosen under the Documents folder. A false result
		/// from MakeCSV shows an error, and exceptions are logged.
		/// </summary>
		private void ExportUserDic()
		{
			CsvFunc upload = new CsvFunc();

			try
			{
				using (SaveFileDialog saveDialog = new SaveFileDialog())
				{
					saveDialog.InitialDirectory =
						Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					saveDialog.FileName = "E-DIC2UserData.csv";
					saveDialog.Filter = @"CSV files (*.csv)|*.csv";
					saveDialog.Title = "エクスポート";
					saveDialog.DefaultExt = "csv";

					if (saveDialog.ShowDialog() == DialogResult.OK)
					{
						if (upload.MakeCSV(saveDialog.FileName))
						{
							MessageBox.Show("ユーザーデータをエクスポートしました。", "完了", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							MessageBox.Show("ユーザー辞書にエクスポートできません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", Err.Message, Err.StackTrace, Err.Source, Err.InnerException);
			}
		}

		/// <summary>
		/// Reads user data from a CSV file chosen under the Documents folder. A false result from
		/// ReadCSV shows an error, and exceptions are logged.
		/// </summary>
		private void ImportUserDic()
		{
			CsvFunc upload = new CsvFunc();

			try
			{
				using (OpenFileDialog openDialog = new OpenFileDialog())
				{

					openDialog.InitialDirectory =
						Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					openDialog.Filter = @"CSV files (*.csv)|*.csv";
					openDialog.Title = "インポート";
					openDialog.DefaultExt = "csv";

					if (openDialog.ShowDialog() == DialogResult.OK)
					{
						if (upload.ReadCSV(openDialog.FileName))
						{
							MessageBox.Show("ユーザーデータをインポートしました。", "完了", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							MessageBox.Show("ユーザー辞書にインポートできません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", Err.Message, Err.StackTrace, Err.Source, Err.InnerException);
			}
		}

		/// <summary>
		/// The hook starts only after the window is shown, when its handle exists. A failure is
		/// logged and the menu item stays unticked.
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			try
			{
				if (Program.p_config.IsUseHookingText)
				{
					StartHooking();

					mmHooking.Checked = true;
				}
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", Err.Message, Err.StackTrace, Err.Source, Err.InnerException);
			}
		}

        /// <summary>
        /// KeyPreview is on, so these shortcuts reach the form before the focused control. Each one
        /// acts only while its button is enabled, matching the tooltips set in MainForm_Load.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.W)
            {
                this.ChangeSearchMode(SearchMode.index);
            }
            else if (e.Control && e.KeyCode == Keys.E)
            {
                this.ChangeSearchMode(SearchMode.example);
            }
            else if (e.Control && e.KeyCode == Keys.Z && this.btnSearBack.Enabled)
            {
                this.btnSearBack_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.Y && this.btnSearNext.Enabled)
            {
                this.btnSearNext_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.S && this.btnBefore.Enabled)
            {
                this.btnBefore_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.D && this.btnNext.Enabled)
            {
                this.btnNext_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.F && this.btnCatalog.Enabled)
            {
                this.btnCatalog_Click(null, null);
            }
            else
            {
                return;
            }
            // Handled, so that Mono's ComboBox does not pass the same key on to the form again.
            e.Handled = true;
        }

        private void cmAllSelect_Click(object sender, EventArgs e)
		{
			rtbView.Focus();
			this.rtbView.SelectAll();
		}

		/// <summary>
		/// Copies the selection as plain text through txtWordBox3, whose own text is put back
		/// afterwards. If the selection contains "#0", 12 characters are removed from that point
		/// first.
		/// </summary>
		private void cmCopy_Click(object sender, EventArgs e)
		{
			string srcWd3 = txtWordBox3.Text;
			string copyText = rtbView.SelectedText;

			int work = copyText.IndexOf("#0",0);
			if (work > -1) copyText = copyText.Remove(work, 12);

			txtWordBox3.Text = copyText;
			txtWordBox3.SelectAll();
			txtWordBox3.Copy();
			txtWordBox3.Text = srcWd3;
		}

		/// <summary>
		/// AppendEdicUserData returning null counts as success; any other result shows the error
		/// message.
		/// </summary>
		private void mmEdicUserDataImport_Click(object sender, EventArgs e)
		{
			try
			{
                if (Program.se.AppendEdicUserData() == null)
                {
                    MessageBox.Show("E-DICユーザーデータをインポートしました。", "完了", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("E-DICユーザー辞書にインポートできません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
			}
			catch (Exception Err)
			{
				LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", Err.Message, Err.StackTrace, Err.Source, Err.InnerException);
			}
		}

        /// <summary>
        /// Button tags "0" and "1" become the SearchMode to select.
        /// </summary>
        private void tbmSearch_Click(object sender, EventArgs e)
        {
            ChangeSearchMode((SearchMode)Convert.ToInt32(((ToolStripButton)sender).Tag));
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls. The menus and tool bar carry the tags that the click handlers read.
		/// There is a search panel, a status bar, and reading-mode buttons that all start disabled.
		/// A split container holds dgvList above rtbView. The grid has read-only cells and 23-pixel
		/// rows, which GetColumnMenuWidth assumes. btnSearch and btnClear are the accept and cancel
		/// buttons, and KeyPreview lets MainForm_KeyDown see keys first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.mmFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mmPageSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.mmPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.mmPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mmExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mmEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mmAllSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.mmCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mmView = new System.Windows.Forms.ToolStripMenuItem();
			this.mmFont = new System.Windows.Forms.ToolStripMenuItem();
			this.mmFontSmall = new System.Windows.Forms.ToolStripMenuItem();
			this.mmFontNormal = new System.Windows.Forms.ToolStripMenuItem();
			this.mmFontLarge = new System.Windows.Forms.ToolStripMenuItem();
			this.mmSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.mmDicSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mmUserDic = new System.Windows.Forms.ToolStripMenuItem();
			this.mmImport = new System.Windows.Forms.ToolStripMenuItem();
			this.mmExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mmEdicUserDataImport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mmHooking = new System.Windows.Forms.ToolStripMenuItem();
			this.mmHelps = new System.Windows.Forms.ToolStripMenuItem();
			this.mmHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mmVersionInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolBar = new System.Windows.Forms.ToolStrip();
			this.tsbWord = new System.Windows.Forms.ToolStripButton();
			this.tsbExample = new System.Windows.Forms.ToolStripButton();
			this.tbmArrSearch = new System.Windows.Forms.ToolStripDropDownButton();
			this.tbmArrSearchOrderDic = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmArrSearchOrderPerfect = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmArrSearchAgreePerfect = new System.Windows.Forms.ToolStripMenuItem();
			this.panelSearch = new System.Windows.Forms.Panel();
			this.btnSearNext = new System.Windows.Forms.Button();
			this.btnSearBack = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.txtWordBox3 = new System.Windows.Forms.TextBox();
			this.cbWordBox1 = new System.Windows.Forms.ComboBox();
			this.txtWordBox2 = new System.Windows.Forms.TextBox();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.tsslblNum = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelReadingMode = new System.Windows.Forms.Panel();
			this.btnSearchListView = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCatalog = new System.Windows.Forms.Button();
			this.btnBefore = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.contextMenuRtb = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmAllSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.cmCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.dgvList = new DataGridViewEx();
			this.rtbView = new RichTextBoxEx();
			this.mainMenu.SuspendLayout();
			this.toolBar.SuspendLayout();
			this.panelSearch.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.panelReadingMode.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuRtb.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmFile,
			this.mmEdit,
			this.mmView,
			this.mmSetting,
			this.mmHelps});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(676, 24);
			this.mainMenu.TabIndex = 0;
			this.mainMenu.Text = "menuStrip1";
			// 
			// mmFile
			// 
			this.mmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmPageSetup,
			this.mmPrint,
			this.mmPreview,
			this.toolStripSeparator1,
			this.mmExit});
			this.mmFile.Name = "mmFile";
			this.mmFile.Size = new System.Drawing.Size(82, 20);
			this.mmFile.Text = "ファイル(&F)";
			// 
			// mmPageSetup
			// 
			this.mmPageSetup.Image = global::EDIC2.Properties.Resources.page_gear;
			this.mmPageSetup.Name = "mmPageSetup";
			this.mmPageSetup.Size = new System.Drawing.Size(176, 22);
			this.mmPageSetup.Text = "ページ設定";
			this.mmPageSetup.Click += new System.EventHandler(this.mmPageSetup_Click);
			// 
			// mmPrint
			// 
			this.mmPrint.Image = global::EDIC2.Properties.Resources.printer;
			this.mmPrint.Name = "mmPrint";
			this.mmPrint.Size = new System.Drawing.Size(176, 22);
			this.mmPrint.Text = "印刷(&P)";
			this.mmPrint.Click += new System.EventHandler(this.mmPrint_Click);
			// 
			// mmPreview
			// 
			this.mmPreview.Image = global::EDIC2.Properties.Resources.preview_16x16;
			this.mmPreview.Name = "mmPreview";
			this.mmPreview.Size = new System.Drawing.Size(176, 22);
			this.mmPreview.Text = "印刷プレビュー(&V)";
			this.mmPreview.Click += new System.EventHandler(this.mmPreview_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
			// 
			// mmExit
			// 
			this.mmExit.Name = "mmExit";
			this.mmExit.Size = new System.Drawing.Size(176, 22);
			this.mmExit.Text = "終了(&X)";
			this.mmExit.Click += new System.EventHandler(this.mmExit_Click);
			// 
			// mmEdit
			// 
			this.mmEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmAllSelect,
			this.mmCopy});
			this.mmEdit.Name = "mmEdit";
			this.mmEdit.Size = new System.Drawing.Size(59, 20);
			this.mmEdit.Text = "編集(&E)";
			// 
			// mmAllSelect
			// 
			this.mmAllSelect.Enabled = false;
			this.mmAllSelect.Image = global::EDIC2.Properties.Resources.select_all_16x16;
			this.mmAllSelect.Name = "mmAllSelect";
			this.mmAllSelect.Size = new System.Drawing.Size(191, 22);
			this.mmAllSelect.Text = "すべて選択(&A) Ctrl+A";
			this.mmAllSelect.Click += new System.EventHandler(this.cmAllSelect_Click);
			// 
			// mmCopy
			// 
			this.mmCopy.Enabled = false;
			this.mmCopy.Image = global::EDIC2.Properties.Resources.copy_16x16;
			this.mmCopy.Name = "mmCopy";
			this.mmCopy.Size = new System.Drawing.Size(191, 22);
			this.mmCopy.Text = "コピー(&C)       Ctrl+C";
			this.mmCopy.Click += new System.EventHandler(this.cmCopy_Click);
			// 
			// mmView
			// 
			this.mmView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmFont});
			this.mmView.Name = "mmView";
			this.mmView.Size = new System.Drawing.Size(59, 20);
			this.mmView.Text = "表示(&V)";
			// 
			// mmFont
			// 
			this.mmFont.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmFontSmall,
			this.mmFontNormal,
			this.mmFontLarge});
			this.mmFont.Image = global::EDIC2.Properties.Resources.style;
			this.mmFont.Name = "mmFont";
			this.mmFont.Size = new System.Drawing.Size(124, 22);
			this.mmFont.Text = "フォント";
			// 
			// mmFontSmall
			// 
			this.mmFontSmall.Name = "mmFontSmall";
			this.mmFontSmall.Size = new System.Drawing.Size(88, 22);
			this.mmFontSmall.Tag = "Small";
			this.mmFontSmall.Text = "小";
			this.mmFontSmall.Click += new System.EventHandler(this.FontSize_Click);
			// 
			// mmFontNormal
			// 
			this.mmFontNormal.Name = "mmFontNormal";
			this.mmFontNormal.Size = new System.Drawing.Size(88, 22);
			this.mmFontNormal.Tag = "Normal";
			this.mmFontNormal.Text = "中";
			this.mmFontNormal.Click += new System.EventHandler(this.FontSize_Click);
			// 
			// mmFontLarge
			// 
			this.mmFontLarge.Name = "mmFontLarge";
			this.mmFontLarge.Size = new System.Drawing.Size(88, 22);
			this.mmFontLarge.Tag = "Large";
			this.mmFontLarge.Text = "大";
			this.mmFontLarge.Click += new System.EventHandler(this.FontSize_Click);
			// 
			// mmSetting
			// 
			this.mmSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmDicSetting,
			this.toolStripSeparator4,
			this.mmUserDic,
			this.mmImport,
			this.mmExport,
			this.mmEdicUserDataImport,
			this.toolStripSeparator3,
			this.mmHooking});
			this.mmSetting.Name = "mmSetting";
			this.mmSetting.Size = new System.Drawing.Size(59, 20);
			this.mmSetting.Text = "設定(&S)";
			// 
			// mmDicSetting
			// 
			this.mmDicSetting.Image = global::EDIC2.Properties.Resources.cog;
			this.mmDicSetting.Name = "mmDicSetting";
			this.mmDicSetting.Size = new System.Drawing.Size(242, 22);
			this.mmDicSetting.Text = "表示辞書設定(&S)";
			this.mmDicSetting.Click += new System.EventHandler(this.mmDicSetting_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(239, 6);
			// 
			// mmUserDic
			// 
			this.mmUserDic.Image = global::EDIC2.Properties.Resources.report_user;
			this.mmUserDic.Name = "mmUserDic";
			this.mmUserDic.Size = new System.Drawing.Size(242, 22);
			this.mmUserDic.Text = "ユーザー辞書(&U)";
			this.mmUserDic.Click += new System.EventHandler(this.mmUserDic_Click);
			// 
			// mmImport
			// 
			this.mmImport.Image = global::EDIC2.Properties.Resources.basket_put;
			this.mmImport.Name = "mmImport";
			this.mmImport.Size = new System.Drawing.Size(242, 22);
			this.mmImport.Tag = "import";
			this.mmImport.Text = "インポート";
			this.mmImport.Click += new System.EventHandler(this.mmSetUpUserDic_Click);
			// 
			// mmExport
			// 
			this.mmExport.Image = global::EDIC2.Properties.Resources.basket_remove;
			this.mmExport.Name = "mmExport";
			this.mmExport.Size = new System.Drawing.Size(242, 22);
			this.mmExport.Tag = "export";
			this.mmExport.Text = "エクスポート";
			this.mmExport.Click += new System.EventHandler(this.mmSetUpUserDic_Click);
			// 
			// mmEdicUserDataImport
			// 
			this.mmEdicUserDataImport.Name = "mmEdicUserDataImport";
			this.mmEdicUserDataImport.Size = new System.Drawing.Size(242, 22);
			this.mmEdicUserDataImport.Text = "E-DIC1ユーザー辞書インポート";
			this.mmEdicUserDataImport.Click += new System.EventHandler(this.mmEdicUserDataImport_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(239, 6);
			// 
			// mmHooking
			// 
			this.mmHooking.Name = "mmHooking";
			this.mmHooking.Size = new System.Drawing.Size(242, 22);
			this.mmHooking.Text = "インターネット対応";
			this.mmHooking.Click += new System.EventHandler(this.mmHooking_Click);
			// 
			// mmHelps
			// 
			this.mmHelps.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mmHelp,
			this.mmVersionInfo});
			this.mmHelps.Name = "mmHelps";
			this.mmHelps.Size = new System.Drawing.Size(77, 20);
			this.mmHelps.Text = "ヘルプ(&H)\t";
			// 
			// mmHelp
			// 
			this.mmHelp.Name = "mmHelp";
			this.mmHelp.Size = new System.Drawing.Size(158, 22);
			this.mmHelp.Text = "ヘルプ";
			this.mmHelp.Click += new System.EventHandler(this.mmHelp_Click);
			// 
			// mmVersionInfo
			// 
			this.mmVersionInfo.Name = "mmVersionInfo";
			this.mmVersionInfo.Size = new System.Drawing.Size(158, 22);
			this.mmVersionInfo.Text = "バージョン情報";
			this.mmVersionInfo.Click += new System.EventHandler(this.mmVersionInfo_Click);
			// 
			// toolBar
			// 
			this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbWord,
			this.tsbExample,
			this.tbmArrSearch});
			this.toolBar.Location = new System.Drawing.Point(0, 24);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(676, 25);
			this.toolBar.TabIndex = 1;
			this.toolBar.Text = "toolStrip1";
			// 
			// tsbWord
			// 
			this.tsbWord.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.tsbWord.Image = global::EDIC2.Properties.Resources.search_word;
			this.tsbWord.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbWord.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
			this.tsbWord.Name = "tsbWord";
			this.tsbWord.Size = new System.Drawing.Size(85, 22);
			this.tsbWord.Tag = "0";
			this.tsbWord.Text = "見出し検索";
			this.tsbWord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tsbWord.ToolTipText = "Ctrl+W";
			this.tsbWord.Click += new System.EventHandler(this.tbmSearch_Click);
			// 
			// tsbExample
			// 
			this.tsbExample.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.tsbExample.Image = global::EDIC2.Properties.Resources.search_example;
			this.tsbExample.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbExample.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
			this.tsbExample.Name = "tsbExample";
			this.tsbExample.Size = new System.Drawing.Size(79, 22);
			this.tsbExample.Tag = "1";
			this.tsbExample.Text = "例文検索 ";
			this.tsbExample.ToolTipText = "Ctrl+E";
			this.tsbExample.Click += new System.EventHandler(this.tbmSearch_Click);
			// 
			// tbmArrSearch
			// 
			this.tbmArrSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tbmArrSearch.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbmArrSearchOrderDic,
			this.tbmArrSearchOrderPerfect,
			this.tbmArrSearchAgreePerfect});
			this.tbmArrSearch.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.tbmArrSearch.Image = global::EDIC2.Properties.Resources.search_16x16;
			this.tbmArrSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbmArrSearch.Margin = new System.Windows.Forms.Padding(5, 1, 270, 2);
			this.tbmArrSearch.Name = "tbmArrSearch";
			this.tbmArrSearch.Size = new System.Drawing.Size(130, 22);
			this.tbmArrSearch.Tag = "";
			this.tbmArrSearch.Text = "英語先頭一致検索";
			// 
			// tbmArrSearchOrderDic
			// 
			this.tbmArrSearchOrderDic.Name = "tbmArrSearchOrderDic";
			this.tbmArrSearchOrderDic.Size = new System.Drawing.Size(190, 22);
			this.tbmArrSearchOrderDic.Tag = "0";
			this.tbmArrSearchOrderDic.Text = "英語先頭一致検索";
			this.tbmArrSearchOrderDic.Click += new System.EventHandler(this.tbmArrSearch_Click);
			// 
			// tbmArrSearchOrderPerfect
			// 
			this.tbmArrSearchOrderPerfect.Name = "tbmArrSearchOrderPerfect";
			this.tbmArrSearchOrderPerfect.Size = new System.Drawing.Size(190, 22);
			this.tbmArrSearchOrderPerfect.Tag = "1";
			this.tbmArrSearchOrderPerfect.Text = "英語完全一致優先検索";
			this.tbmArrSearchOrderPerfect.Click += new System.EventHandler(this.tbmArrSearch_Click);
			// 
			// tbmArrSearchAgreePerfect
			// 
			this.tbmArrSearchAgreePerfect.Name = "tbmArrSearchAgreePerfect";
			this.tbmArrSearchAgreePerfect.Size = new System.Drawing.Size(190, 22);
			this.tbmArrSearchAgreePerfect.Tag = "2";
			this.tbmArrSearchAgreePerfect.Text = "英語完全一致検索";
			this.tbmArrSearchAgreePerfect.Click += new System.EventHandler(this.tbmArrSearch_Click);
			// 
			// panelSearch
			// 
			this.panelSearch.Controls.Add(this.btnSearNext);
			this.panelSearch.Controls.Add(this.btnSearBack);
			this.panelSearch.Controls.Add(this.btnClear);
			this.panelSearch.Controls.Add(this.btnSearch);
			this.panelSearch.Controls.Add(this.txtWordBox3);
			this.panelSearch.Controls.Add(this.cbWordBox1);
			this.panelSearch.Controls.Add(this.txtWordBox2);
			this.panelSearch.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSearch.Location = new System.Drawing.Point(0, 49);
			this.panelSearch.Name = "panelSearch";
			this.panelSearch.Size = new System.Drawing.Size(676, 89);
			this.panelSearch.TabIndex = 2;
			// 
			// btnSearNext
			// 
			this.btnSearNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearNext.Enabled = false;
			this.btnSearNext.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnSearNext.Image = global::EDIC2.Properties.Resources.char03;
			this.btnSearNext.Location = new System.Drawing.Point(602, 7);
			this.btnSearNext.Name = "btnSearNext";
			this.btnSearNext.Size = new System.Drawing.Size(62, 47);
			this.btnSearNext.TabIndex = 5;
			this.btnSearNext.UseVisualStyleBackColor = true;
			this.btnSearNext.Click += new System.EventHandler(this.btnSearNext_Click);
			// 
			// btnSearBack
			// 
			this.btnSearBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearBack.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnSearBack.Enabled = false;
			this.btnSearBack.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnSearBack.Image = global::EDIC2.Properties.Resources.char02;
			this.btnSearBack.Location = new System.Drawing.Point(535, 7);
			this.btnSearBack.Name = "btnSearBack";
			this.btnSearBack.Size = new System.Drawing.Size(62, 47);
			this.btnSearBack.TabIndex = 4;
			this.btnSearBack.UseVisualStyleBackColor = true;
			this.btnSearBack.Click += new System.EventHandler(this.btnSearBack_Click);
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClear.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnClear.Image = global::EDIC2.Properties.Resources.char04;
			this.btnClear.Location = new System.Drawing.Point(535, 58);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(129, 22);
			this.btnClear.TabIndex = 6;
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnSearch.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
			this.btnSearch.Location = new System.Drawing.Point(410, 7);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(119, 73);
			this.btnSearch.TabIndex = 3;
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// txtWordBox3
			// 
			this.txtWordBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtWordBox3.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.txtWordBox3.Location = new System.Drawing.Point(12, 59);
			this.txtWordBox3.Name = "txtWordBox3";
			this.txtWordBox3.Size = new System.Drawing.Size(392, 19);
			this.txtWordBox3.TabIndex = 2;
			// 
			// cbWordBox1
			// 
			this.cbWordBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbWordBox1.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.cbWordBox1.FormattingEnabled = true;
			this.cbWordBox1.Location = new System.Drawing.Point(12, 7);
			this.cbWordBox1.Name = "cbWordBox1";
			this.cbWordBox1.Size = new System.Drawing.Size(392, 20);
			this.cbWordBox1.TabIndex = 0;
			// 
			// txtWordBox2
			// 
			this.txtWordBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtWordBox2.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.txtWordBox2.Location = new System.Drawing.Point(12, 33);
			this.txtWordBox2.Name = "txtWordBox2";
			this.txtWordBox2.Size = new System.Drawing.Size(392, 19);
			this.txtWordBox2.TabIndex = 1;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.statusBar);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 491);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(676, 22);
			this.panelBottom.TabIndex = 3;
			// 
			// statusBar
			// 
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsslblNum});
			this.statusBar.Location = new System.Drawing.Point(0, 0);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(676, 22);
			this.statusBar.TabIndex = 0;
			this.statusBar.Text = "statusBar";
			// 
			// tsslblNum
			// 
			this.tsslblNum.Name = "tsslblNum";
			this.tsslblNum.Size = new System.Drawing.Size(83, 17);
			this.tsslblNum.Text = "検索結果: 0 件";
			// 
			// panelReadingMode
			// 
			this.panelReadingMode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelReadingMode.Controls.Add(this.btnSearchListView);
			this.panelReadingMode.Controls.Add(this.btnNext);
			this.panelReadingMode.Controls.Add(this.btnCatalog);
			this.panelReadingMode.Controls.Add(this.btnBefore);
			this.panelReadingMode.Controls.Add(this.label1);
			this.panelReadingMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelReadingMode.Location = new System.Drawing.Point(0, 138);
			this.panelReadingMode.Name = "panelReadingMode";
			this.panelReadingMode.Size = new System.Drawing.Size(676, 38);
			this.panelReadingMode.TabIndex = 4;
			// 
			// btnSearchListView
			// 
			this.btnSearchListView.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnSearchListView.Enabled = false;
			this.btnSearchListView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSearchListView.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnSearchListView.Location = new System.Drawing.Point(341, 8);
			this.btnSearchListView.Name = "btnSearchListView";
			this.btnSearchListView.Size = new System.Drawing.Size(112, 21);
			this.btnSearchListView.TabIndex = 5;
			this.btnSearchListView.Text = "検索結果に戻る";
			this.btnSearchListView.UseVisualStyleBackColor = true;
			this.btnSearchListView.Visible = false;
			this.btnSearchListView.Click += new System.EventHandler(this.btnSearchListView_Click);
			// 
			// btnNext
			// 
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnNext.Enabled = false;
			this.btnNext.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnNext.Image = global::EDIC2.Properties.Resources.char08;
			this.btnNext.Location = new System.Drawing.Point(251, 7);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 3;
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCatalog
			// 
			this.btnCatalog.Enabled = false;
			this.btnCatalog.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnCatalog.Image = global::EDIC2.Properties.Resources.char07;
			this.btnCatalog.Location = new System.Drawing.Point(170, 7);
			this.btnCatalog.Name = "btnCatalog";
			this.btnCatalog.Size = new System.Drawing.Size(75, 23);
			this.btnCatalog.TabIndex = 2;
			this.btnCatalog.UseVisualStyleBackColor = true;
			this.btnCatalog.Click += new System.EventHandler(this.btnCatalog_Click);
			// 
			// btnBefore
			// 
			this.btnBefore.Enabled = false;
			this.btnBefore.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.btnBefore.Image = global::EDIC2.Properties.Resources.char05;
			this.btnBefore.Location = new System.Drawing.Point(89, 7);
			this.btnBefore.Name = "btnBefore";
			this.btnBefore.Size = new System.Drawing.Size(75, 23);
			this.btnBefore.TabIndex = 1;
			this.btnBefore.UseVisualStyleBackColor = true;
			this.btnBefore.Click += new System.EventHandler(this.btnBefore_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS Gothic", 9F);
			this.label1.Image = global::EDIC2.Properties.Resources.char06;
			this.label1.Location = new System.Drawing.Point(10, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "         ";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 176);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.dgvList);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.rtbView);
			this.splitContainer1.Size = new System.Drawing.Size(676, 315);
			this.splitContainer1.SplitterDistance = 286;
			this.splitContainer1.TabIndex = 5;
			// 
			// contextMenuRtb
			// 
			this.contextMenuRtb.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmAllSelect,
			this.cmCopy});
			this.contextMenuRtb.Name = "contextMenuRtb";
			this.contextMenuRtb.Size = new System.Drawing.Size(193, 48);
			// 
			// cmAllSelect
			// 
			this.cmAllSelect.Name = "cmAllSelect";
			this.cmAllSelect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.cmAllSelect.Size = new System.Drawing.Size(192, 22);
			this.cmAllSelect.Text = "すべて選択(&A)";
			this.cmAllSelect.Click += new System.EventHandler(this.cmAllSelect_Click);
			// 
			// cmCopy
			// 
			this.cmCopy.Name = "cmCopy";
			this.cmCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.cmCopy.Size = new System.Drawing.Size(192, 22);
			this.cmCopy.Text = "コピー(&C)";
			this.cmCopy.Click += new System.EventHandler(this.cmCopy_Click);
			// 
			// dgvList
			// 
			this.dgvList.AllowUserToAddRows = false;
			this.dgvList.AllowUserToDeleteRows = false;
			this.dgvList.AllowUserToResizeColumns = false;
			this.dgvList.AllowUserToResizeRows = false;
			this.dgvList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.dgvList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvList.ColumnHeadersVisible = false;
			this.dgvList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvList.GridColor = System.Drawing.SystemColors.Control;
			this.dgvList.Location = new System.Drawing.Point(0, 0);
			this.dgvList.MultiSelect = false;
			this.dgvList.Name = "dgvList";
			this.dgvList.ReadOnly = true;
			this.dgvList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.dgvList.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvList.RowHeadersVisible = false;
			this.dgvList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvList.RowTemplate.Height = 23;
			this.dgvList.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvList.Size = new System.Drawing.Size(676, 286);
			this.dgvList.TabIndex = 7;
			this.dgvList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvList_CellMouseClick);
			this.dgvList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvList_CellDoubleClick);
			this.dgvList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvList_CellFormatting);
			this.dgvList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvList_KeyDown);
			this.dgvList.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvList_CellEnter);
			this.dgvList.Resize += new System.EventHandler(this.dgvList_Resize);
			// 
			// rtbView
			// 
			this.rtbView.BackColor = System.Drawing.SystemColors.Window;
			this.rtbView.ContextMenuStrip = this.contextMenuRtb;
			this.rtbView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbView.Location = new System.Drawing.Point(0, 0);
			this.rtbView.Name = "rtbView";
			this.rtbView.ReadOnly = true;
			this.rtbView.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtbView.Size = new System.Drawing.Size(676, 25);
			this.rtbView.TabIndex = 0;
			this.rtbView.Text = "";
			this.rtbView.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbView_LinkClicked);
			// 
			// MainForm
			// 
			this.AcceptButton = this.btnSearch;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClear;
			this.ClientSize = new System.Drawing.Size(676, 513);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panelReadingMode);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelSearch);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.mainMenu);
			this.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(600, 376);
			this.Name = "MainForm";
			this.Text = "E-DIC2";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.toolBar.ResumeLayout(false);
			this.toolBar.PerformLayout();
			this.panelSearch.ResumeLayout(false);
			this.panelSearch.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.panelReadingMode.ResumeLayout(false);
			this.panelReadingMode.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuRtb.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
