// Stand-in for Lucene.Net 1.x, written for this project from its callers (SearchWorker):
// an index is a folder holding one text file "segments" (format in the project notes).
// Documents are numbered in file order; deletions keep the numbering until Optimize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;

namespace Lucene.Net.Index
{
    public class Term
    {
        internal readonly string Field;
        internal readonly string Text;

        public Term(string field, string text)
        {
            this.Field = field;
            this.Text = text;
        }
    }

    public class IndexReader
    {
        private readonly string dir;
        private readonly IndexData data;
        private bool changed;

        private IndexReader(string dir)
        {
            this.dir = dir;
            this.data = IndexData.Load(dir);
        }

        public static IndexReader Open(string dir)
        {
            return new IndexReader(dir);
        }

        /// <summary>Marks document n deleted; the file is written at Close.</summary>
        public void Delete(int n)
        {
            if (n < 0 || n >= this.data.Docs.Count)
                throw new ArgumentOutOfRangeException("n", n, "no such document");
            this.changed |= this.data.Deleted.Add(n);
        }

        public void Close()
        {
            if (this.changed)
                this.data.Save(this.dir);
            this.changed = false;
        }
    }

    public class IndexWriter
    {
        private readonly string dir;
        private readonly IndexData data;

        /// <summary>create: start an empty index (making the folder); otherwise append.</summary>
        public IndexWriter(string dir, Analyzer analyzer, bool create)
        {
            this.dir = dir;
            if (create)
            {
                Directory.CreateDirectory(dir);
                this.data = new IndexData(analyzer.GetType().FullName);
                this.data.Save(dir);
            }
            else
            {
                // With create false the analyzer argument is ignored, and documents are later
                // tokenized by the analyzer named in the segments header when the index was made;
                // Lucene uses the writer's analyzer for each added document.
                this.data = IndexData.Load(dir);
            }
        }

        public void AddDocument(Document doc)
        {
            // Only stores the document, and nothing is written until Close or Optimize; Lucene
            // tokenizes and indexes the document as it is added.
            this.data.Docs.Add(doc);
        }

        /// <summary>Drops deleted documents; the rest are renumbered in order.</summary>
        public void Optimize()
        {
            List<Document> live = new List<Document>();
            for (int i = 0; i < this.data.Docs.Count; i++)
            {
                if (!this.data.Deleted.Contains(i))
                    live.Add(this.data.Docs[i]);
            }
            this.data.Docs = live;
            this.data.Deleted.Clear();
            this.data.Save(this.dir);
        }

        public void Close()
        {
            this.data.Save(this.dir);
        }
    }

    /// <summary>The contents of one segments file, and (for searching) each field's tokens.</summary>
    internal class IndexData
    {
        internal readonly string AnalyzerName;
        internal List<Document> Docs = new List<Document>();
        internal readonly HashSet<int> Deleted = new HashSet<int>();
        // Per document: field name to its tokens, the list index being the token position.
        private List<Dictionary<string, List<string>>> tokens;
        private static readonly List<string> NoTokens = new List<string>();

        internal IndexData(string analyzerName)
        {
            this.AnalyzerName = analyzerName;
        }

        private static string FileOf(string dir)
        {
            return Path.Combine(dir, "segments");
        }

        internal static IndexData Load(string dir)
        {
            string[] lines = File.ReadAllText(FileOf(dir), Encoding.UTF8).Split('\n');
            string[] head = lines[0].TrimEnd('\r').Split('\t');
            if (head.Length != 2 || head[0] != "index")
                throw new IOException("not an index: " + dir);
            IndexData data = new IndexData(head[1]);
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].EndsWith("\r") ? lines[i].Substring(0, lines[i].Length - 1) : lines[i];
                if (line.Trim().Length == 0)
                    continue;
                string[] p = line.Split(new char[] { '\t' }, 3);
                if (p[0] == "doc")
                    data.Docs.Add(new Document());
                else if (p[0] == "deleted" && p.Length == 2)
                    data.Deleted.Add(int.Parse(p[1]));
                else if ((p[0] == "Keyword" || p[0] == "Text" || p[0] == "UnIndexed") && p.Length == 3 && data.Docs.Count > 0)
                    data.Docs[data.Docs.Count - 1].Add(new Field(p[0], p[1], Unescape(p[2])));
                else
                    throw new IOException("bad line " + (i + 1) + " in " + FileOf(dir));
            }
            return data;
        }

        internal void Save(string dir)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("index\t").Append(this.AnalyzerName).Append('\n');
            foreach (Document doc in this.Docs)
            {
                sb.Append("doc\n");
                foreach (Field f in doc.Fields)
                    sb.Append(f.Kind).Append('\t').Append(f.Name).Append('\t').Append(Escape(f.Value)).Append('\n');
            }
            List<int> deleted = new List<int>(this.Deleted);
            deleted.Sort();
            foreach (int n in deleted)
                sb.Append("deleted\t").Append(n).Append('\n');
            File.WriteAllText(FileOf(dir), sb.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                char next = i + 1 < s.Length ? s[i + 1] : '\0';
                if (c == '\\' && (next == '\\' || next == 't' || next == 'n'))
                {
                    sb.Append(next == 't' ? '\t' : next == 'n' ? '\n' : '\\');
                    i++;
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>Analyzes every live document once, with the analyzer named in the header.</summary>
        internal void Analyze()
        {
            Type type = typeof(Analyzer).Assembly.GetType(this.AnalyzerName);
            if (type == null || !typeof(Analyzer).IsAssignableFrom(type))
                throw new IOException("unknown analyzer " + this.AnalyzerName);
            Analyzer analyzer = (Analyzer)Activator.CreateInstance(type);
            this.tokens = new List<Dictionary<string, List<string>>>();
            for (int n = 0; n < this.Docs.Count; n++)
            {
                Dictionary<string, List<string>> fields = new Dictionary<string, List<string>>();
                this.tokens.Add(fields);
                if (this.Deleted.Contains(n))
                    continue;
                foreach (Field f in this.Docs[n].Fields)
                {
                    if (f.Kind == "UnIndexed")
                        continue;
                    List<string> list;
                    if (!fields.TryGetValue(f.Name, out list))
                        fields[f.Name] = list = new List<string>();
                    if (f.Kind == "Keyword")
                        list.Add(f.Value);
                    else
                        list.AddRange(analyzer.Tokenize(f.Value));
                }
            }
        }

        /// <summary>The tokens of a field of document n in position order (empty when none).</summary>
        internal List<string> Tokens(int n, string field)
        {
            List<string> list;
            if (field != null && this.tokens[n].TryGetValue(field, out list))
                return list;
            return NoTokens;
        }
    }
}
