// Stand-in for Lucene.Net 1.x, written for this project from its callers (SearchWorker): parses
// the query strings the program builds. Syntax: clauses separated by spaces, each optionally
// prefixed by + (required) or - (prohibited) and field: ; a clause is ( clauses ), "a phrase",
// word* (prefix), word~0.63 (fuzzy, default minimum 0.5) or a plain word. Plain words and phrases
// go through the analyzer (several tokens make a phrase); prefix and fuzzy words do not. \x is
// the character x. '?' and inner '*' are ordinary characters (no wildcard queries); a lone * is an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Lucene.Net.Analysis;
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace Lucene.Net.QueryParsers
{
    public class QueryParser
    {
        private readonly string field;
        private readonly Analyzer analyzer;
        private bool lowercaseWildcardTerms = true;
        private string text;
        private int pos;

        /// <summary>field: the field of clauses that name none.</summary>
        public QueryParser(string field, Analyzer analyzer)
        {
            this.field = field;
            this.analyzer = analyzer;
        }

        /// <summary>Whether prefix and fuzzy words are lower-cased (they are not analyzed).</summary>
        public void SetLowercaseWildcardTerms(bool lowercase)
        {
            this.lowercaseWildcardTerms = lowercase;
        }

        public static Query Parse(string query, string field, Analyzer analyzer)
        {
            return new QueryParser(field, analyzer).Parse(query);
        }

        public Query Parse(string query)
        {
            this.text = query;
            this.pos = 0;
            return this.ParseClauses(this.field, false);
        }

        private BooleanQuery ParseClauses(string defaultField, bool inGroup)
        {
            BooleanQuery result = new BooleanQuery();
            while (true)
            {
                while (this.pos < this.text.Length && char.IsWhiteSpace(this.text[this.pos]))
                    this.pos++;
                if (this.pos == this.text.Length)
                {
                    if (inGroup)
                        throw new FormatException("missing ) in " + this.text);
                    return result;
                }
                if (this.text[this.pos] == ')')
                {
                    if (!inGroup)
                        throw new FormatException("unexpected ) in " + this.text);
                    this.pos++;
                    return result;
                }
                bool required = this.text[this.pos] == '+';
                bool prohibited = this.text[this.pos] == '-';
                if (required || prohibited)
                    this.pos++;
                string clauseField = defaultField;
                int start = this.pos;
                bool star;
                string word = this.ReadWord(out star);
                if (word.Length > 0 && !star && this.Peek(':'))
                {
                    clauseField = word;
                    this.pos++;
                }
                else
                {
                    this.pos = start;
                }
                Query query = this.ParseItem(clauseField);
                if (query != null)
                    result.Add(query, required, prohibited);
            }
        }

        private Query ParseItem(string itemField)
        {
            if (this.Peek('('))
            {
                this.pos++;
                return this.ParseClauses(itemField, true);
            }
            if (this.Peek('"'))
            {
                StringBuilder phrase = new StringBuilder();
                for (this.pos++; !this.Peek('"'); this.pos++)
                {
                    if (this.pos == this.text.Length)
                        throw new FormatException("missing \" in " + this.text);
                    if (this.text[this.pos] == '\\' && this.pos + 1 < this.text.Length)
                        this.pos++;
                    phrase.Append(this.text[this.pos]);
                }
                this.pos++;
                return this.Analyzed(itemField, phrase.ToString());
            }
            bool star;
            string word = this.ReadWord(out star);
            if (word.Length == 0)
                throw new FormatException("no word at " + this.pos + " in " + this.text);
            string expanded = this.lowercaseWildcardTerms ? word.ToLowerInvariant() : word;
            if (this.Peek('~'))
            {
                int start = ++this.pos;
                while (this.pos < this.text.Length && (char.IsDigit(this.text[this.pos]) || this.text[this.pos] == '.'))
                    this.pos++;
                float minimum = this.pos > start ? float.Parse(this.text.Substring(start, this.pos - start), CultureInfo.InvariantCulture) : 0.5f;
                return new FuzzyQuery(new Term(itemField, expanded), minimum);
            }
            if (star)
                return new PrefixQuery(new Term(itemField, expanded));
            return this.Analyzed(itemField, word);
        }

        /// <summary>
        /// A word up to a space or one of ( ) : " ~ ^ [ ] { }, with \ escapes taken out; star tells
        /// whether it ended in an unescaped '*' (which is not part of the returned word).
        /// </summary>
        private string ReadWord(out bool star)
        {
            StringBuilder word = new StringBuilder();
            star = false;
            while (this.pos < this.text.Length)
            {
                char c = this.text[this.pos];
                if (char.IsWhiteSpace(c) || "():\"~^[]{}".IndexOf(c) >= 0)
                    break;
                bool escaped = c == '\\' && this.pos + 1 < this.text.Length;
                if (escaped)
                    c = this.text[++this.pos];
                // A '*' read before was not the last character: it is kept as an ordinary one.
                if (star)
                    word.Append('*');
                star = !escaped && c == '*';
                if (!star)
                    word.Append(c);
                this.pos++;
            }
            return word.ToString();
        }

        private bool Peek(char c)
        {
            return this.pos < this.text.Length && this.text[this.pos] == c;
        }

        /// <summary>The analyzer's tokens: none gives no clause, one a term, more a phrase.</summary>
        private Query Analyzed(string itemField, string words)
        {
            List<string> tokens = this.analyzer.Tokenize(words);
            if (tokens.Count == 0)
                return null;
            if (tokens.Count == 1)
                return new TermQuery(new Term(itemField, tokens[0]));
            PhraseQuery phrase = new PhraseQuery();
            foreach (string token in tokens)
                phrase.Add(new Term(itemField, token));
            return phrase;
        }
    }

    public static class MultiFieldQueryParser
    {
        /// <summary>The query parsed once per field, each an optional clause.</summary>
        public static Query Parse(string query, string[] fields, Analyzer analyzer)
        {
            BooleanQuery result = new BooleanQuery();
            foreach (string field in fields)
                result.Add(QueryParser.Parse(query, field, analyzer), false, false);
            return result;
        }
    }
}
