/*
 * Holds one dictionary entry as string fields plus a Lucene document number. SearchEngine.Query
 * fills it from stored Lucene fields, and AppendEdicUserData fills it before adding it to the user
 * table. Every string starts as "" and InterId as -1, both after construction and after Init.
 */
namespace EDIC2
{
		/// <summary>
		/// テーブルデータの格納クラス
		/// </summary>
		public class EDictRecord
		{
			/// <summary>
			/// -1 marks a record with no Lucene document number; SearchEngine.Query overwrites it
			/// with hits.Id(0) or the requested interid.
			/// </summary>
			private int	  _interid;

			private string	_id;
			private string	_subid;
			private string	_indexJp;
		private string	_indexEn;
		private string  _speech;
		private string  _comment;
			private string	_exampleEn;
			private string	_exampleJp;
			private string	_wordForm1;
			private string	_wordForm2;
			private string	_wordForm3;
			private string	_wordForm4;

			public EDictRecord()
			{
				_interid = -1;
				// The chained assignment gives all twelve string fields "", so a fresh record
				// holds no nulls.
				_id = _subid = _indexJp = _indexEn = _comment = _exampleEn = _exampleJp = _wordForm1 = _wordForm2 = _wordForm3 = _wordForm4 = _speech = "";
		}

		/// <summary>
		/// 自身を初期化する
		/// </summary>
		public void Init()
		{
			// Puts an existing instance back into the constructor's state so it can be reused for
			// another entry.
			_interid = -1;
				_id = _subid = _indexJp = _indexEn = _comment = _exampleEn = _exampleJp = _wordForm1 = _wordForm2 = _wordForm3 = _wordForm4 = _speech = "";
	
			}

			/// <summary>
			/// Lucene.NET 固有ID
			/// </summary>
			public int InterId
			{
				get { return _interid; }
				set { _interid = value; }
			}

			/// <summary>
			/// ID
			/// </summary>
			public string Id
			{
				get { return _id; }
				set { _id = value; }
			}

			/// <summary>
			/// SubID
			/// </summary>
			public string SubId
			{
				get { return _subid; }
				set { _subid = value; }
			}

			/// <summary>
			/// 索引(和)
			/// </summary>
			public string IndexJp
			{
				get { return _indexJp; }
				set { _indexJp = value; }
			}

			/// <summary>
			/// 索引(英)
			/// </summary>
			public string IndexEn
			{
				get { return _indexEn; }
				set { _indexEn = value; }
			}

		  /// <summary>
		  /// 品詞
		  /// </summary>
		  public string Speech
		  {
			get { return _speech; }
			set { _speech = value; }
		  }

		/// <summary>
		/// Comment
		/// </summary>
		public string Comment
		{
		  get { return _comment; }
		  set { _comment = value; }
		}

		/// <summary>
		/// 例文(英)
		/// </summary>
		public string ExampleEn
			{
				get {return _exampleEn;}
				set {_exampleEn = value;}
			}

			/// <summary>
			/// 例文(和)
			/// </summary>
			public string ExampleJp
			{
				get {return _exampleJp;}
				set {_exampleJp = value;}
			}

			/// <summary>
			/// 活用形1
			/// </summary>
			public string WordForm1
			{
				get { return _wordForm1; }
				set { _wordForm1 = value; }
			}

			/// <summary>
			/// 活用形2
			/// </summary>
			public string WordForm2
			{
				get { return _wordForm2; }
				set { _wordForm2 = value; }
			}

			/// <summary>
			/// 活用形3
			/// </summary>
			public string WordForm3
			{
				get { return _wordForm3; }
				set { _wordForm3 = value; }
			}

			/// <summary>
			/// 活用形4
			/// </summary>
			public string WordForm4
			{
				get { return _wordForm4; }
				set { _wordForm4 = value; }
			}

			/// <summary>
			/// フィールドに格納された値を文字列にして返す
			/// </summary>
			/// <returns>フィールドに格納された値を文字列にしたもの</returns>
			public override string ToString()
			{
				// Writes one "Name = value" line per field through AppendLine. The order differs
				// from the declaration order: word forms come before Comment, and Speech comes
				// last.
				System.Text.StringBuilder aSb = new System.Text.StringBuilder();
				aSb.AppendLine("InterId = " + _interid);
				aSb.AppendLine("Id = " + _id);
				aSb.AppendLine("SubId = " + _subid);
				aSb.AppendLine("IndexJp = " + _indexJp);
				aSb.AppendLine("IndexEn = " + _indexEn);
				aSb.AppendLine("WordForm1 = " + _wordForm1);
				aSb.AppendLine("WordForm2 = " + _wordForm2);
				aSb.AppendLine("WordForm3 = " + _wordForm3);
				aSb.AppendLine("WordForm4 = " + _wordForm4);
		  aSb.AppendLine("Comment = " + _comment);
				aSb.AppendLine("ExampleEn = " + _exampleEn);
				aSb.AppendLine("ExampleJp = " + _exampleJp);
		  aSb.AppendLine("Speech = " + _speech);
		  return aSb.ToString();
			}
		}
  }
