// Stand-in for Lucene.Net 1.x, written for this project from its callers (SearchWorker,
// SearchEngine, MainForm): searching an index read whole into memory. A query scores each live
// document (0 = no match); hits come best score first (ties in document order) or by a field.
using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Index;

namespace Lucene.Net.Search
{
    public abstract class Searcher
    {
        internal IndexData Data;

        public Hits Search(Query query)
        {
            return this.Collect(query, null, null);
        }

        public Hits Search(Query query, Sort sort)
        {
            return this.Collect(query, null, sort);
        }

        public Hits Search(Query query, Filter filter)
        {
            return this.Collect(query, filter, null);
        }

        private Hits Collect(Query query, Filter filter, Sort sort)
        {
            List<int> ids = new List<int>();
            Dictionary<int, float> scores = new Dictionary<int, float>();
            for (int n = 0; n < this.Data.Docs.Count; n++)
            {
                if (this.Data.Deleted.Contains(n) || (filter != null && !filter.Keeps(this.Data, n)))
                    continue;
                float score = query.Score(this.Data, n);
                if (score > 0)
                {
                    ids.Add(n);
                    scores[n] = score;
                }
            }
            Comparison<int> order;
            if (sort != null)
                order = (a, b) => string.CompareOrdinal(this.Data.Docs[a].Get(sort.Field) ?? "", this.Data.Docs[b].Get(sort.Field) ?? "");
            else
                order = (a, b) => scores[b].CompareTo(scores[a]);
            // List.Sort is not stable: document order breaks ties explicitly.
            ids.Sort((a, b) => order(a, b) != 0 ? order(a, b) : a.CompareTo(b));
            List<Document> docs = ids.ConvertAll(n => this.Data.Docs[n]);
            return new Hits(ids, docs);
        }

        /// <summary>Document n; throws when n is deleted or out of range.</summary>
        public Document Doc(int n)
        {
            if (n < 0 || n >= this.Data.Docs.Count || this.Data.Deleted.Contains(n))
                throw new ArgumentException("no document " + n);
            return this.Data.Docs[n];
        }

        /// <summary>One more than the highest document number, deleted ones included.</summary>
        public int MaxDoc()
        {
            return this.Data.Docs.Count;
        }

        public void Close()
        {
            this.Data = null;
        }
    }

    public class IndexSearcher : Searcher
    {
        public IndexSearcher(string dir)
        {
            this.Data = IndexData.Load(dir);
            this.Data.Analyze();
        }
    }

    /// <summary>The result of a search; it keeps its documents, so it stays readable after Close.</summary>
    public class Hits
    {
        private readonly List<int> ids;
        private readonly List<Document> docs;

        internal Hits(List<int> ids, List<Document> docs)
        {
            this.ids = ids;
            this.docs = docs;
        }

        public int Length()
        {
            return this.ids.Count;
        }

        public Document Doc(int i)
        {
            return this.docs[i];
        }

        public int Id(int i)
        {
            return this.ids[i];
        }
    }

    public class Sort
    {
        internal readonly string Field;

        /// <summary>Orders hits by the stored string value of the field.</summary>
        public Sort(string field)
        {
            this.Field = field;
        }
    }

    public abstract class Filter
    {
        internal abstract bool Keeps(IndexData data, int n);
    }

    public class QueryFilter : Filter
    {
        private readonly Query query;

        public QueryFilter(Query query)
        {
            this.query = query;
        }

        internal override bool Keeps(IndexData data, int n)
        {
            return this.query.Score(data, n) > 0;
        }
    }

    public abstract class Query
    {
        /// <summary>How well document n matches; 0 when it does not.</summary>
        internal abstract float Score(IndexData data, int n);
    }

    /// <summary>Scores the number of times the term occurs in the field.</summary>
    public class TermQuery : Query
    {
        private readonly Term term;

        public TermQuery(Term term)
        {
            this.term = term;
        }

        internal override float Score(IndexData data, int n)
        {
            return data.Tokens(n, this.term.Field).FindAll(t => t == this.term.Text).Count;
        }
    }

    /// <summary>Scores the number of tokens of the field that start with the term's text.</summary>
    public class PrefixQuery : Query
    {
        private readonly Term prefix;

        public PrefixQuery(Term prefix)
        {
            this.prefix = prefix;
        }

        internal override float Score(IndexData data, int n)
        {
            return data.Tokens(n, this.prefix.Field).FindAll(t => t.StartsWith(this.prefix.Text, StringComparison.Ordinal)).Count;
        }
    }

    /// <summary>
    /// The terms in order, with at most slop positions skipped in all (slop 0: adjacent). Scores
    /// the number of places the phrase starts. A phrase without terms matches nothing.
    /// </summary>
    public class PhraseQuery : Query
    {
        private readonly List<Term> terms = new List<Term>();
        private int slop;

        public void SetSlop(int slop)
        {
            this.slop = slop;
        }

        public void Add(Term term)
        {
            this.terms.Add(term);
        }

        internal override float Score(IndexData data, int n)
        {
            if (this.terms.Count == 0)
                return 0;
            List<string> tokens = data.Tokens(n, this.terms[0].Field);
            int found = 0;
            for (int start = 0; start < tokens.Count; start++)
            {
                if (tokens[start] != this.terms[0].Text)
                    continue;
                // Taking each next term at its earliest position after the previous one skips the
                // fewest positions.
                int pos = start;
                for (int k = 1; k < this.terms.Count && pos >= 0; k++)
                    pos = tokens.IndexOf(this.terms[k].Text, pos + 1);
                if (pos >= 0 && pos - start - (this.terms.Count - 1) <= this.slop)
                    found++;
            }
            return found;
        }
    }

    /// <summary>
    /// Matches when every required clause matches, no prohibited clause matches, and (with no
    /// required clause) at least one optional clause matches. Scores the sum of the matching
    /// required and optional clauses.
    /// </summary>
    public class BooleanQuery : Query
    {
        private static int maxClauseCount = 1024;
        private readonly List<Query> queries = new List<Query>();
        private readonly List<bool> required = new List<bool>();
        private readonly List<bool> prohibited = new List<bool>();

        /// <summary>The most clauses one BooleanQuery takes (for every BooleanQuery).</summary>
        public static void SetMaxClauseCount(int count)
        {
            maxClauseCount = count;
        }

        public void Add(Query query, bool required, bool prohibited)
        {
            if (this.queries.Count >= maxClauseCount)
                throw new InvalidOperationException("too many clauses: more than " + maxClauseCount);
            this.queries.Add(query);
            this.required.Add(required);
            this.prohibited.Add(prohibited);
        }

        internal override float Score(IndexData data, int n)
        {
            float sum = 0;
            for (int i = 0; i < this.queries.Count; i++)
            {
                float score = this.queries[i].Score(data, n);
                if (this.prohibited[i] ? score > 0 : this.required[i] && score <= 0)
                    return 0;
                if (!this.prohibited[i])
                    sum += score;
            }
            return sum;
        }
    }

    /// <summary>
    /// Matches a token of the field whose similarity to the term, 1 - edit distance / length of
    /// the shorter of the two, is at least the minimum; scores the best similarity.
    /// </summary>
    public class FuzzyQuery : Query
    {
        private readonly Term term;
        private readonly float minimumSimilarity;

        public FuzzyQuery(Term term, float minimumSimilarity)
        {
            this.term = term;
            this.minimumSimilarity = minimumSimilarity;
        }

        internal override float Score(IndexData data, int n)
        {
            float best = 0;
            foreach (string token in data.Tokens(n, this.term.Field))
            {
                float similarity = Similarity(this.term.Text, token);
                if (similarity >= this.minimumSimilarity && similarity > best)
                    best = similarity;
            }
            return best;
        }

        private static float Similarity(string a, string b)
        {
            int shorter = Math.Min(a.Length, b.Length);
            if (shorter == 0)
                return a.Length == b.Length ? 1 : 0;
            // Levenshtein distance, one row at a time.
            int[] row = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++)
                row[j] = j;
            for (int i = 1; i <= a.Length; i++)
            {
                int diagonal = row[0];
                row[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    int next = Math.Min(Math.Min(row[j], row[j - 1]) + 1, diagonal + (a[i - 1] == b[j - 1] ? 0 : 1));
                    diagonal = row[j];
                    row[j] = next;
                }
            }
            return 1 - (float)row[b.Length] / shorter;
        }
    }
}
