// Stand-in for Lucene.Net 1.x, written for this project from its callers (SearchWorker): the
// analyzers that cut field text and query words into tokens. Each token takes the next position.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lucene.Net.Analysis
{
    public abstract class Analyzer
    {
        public TokenStream TokenStream(string fieldName, TextReader reader)
        {
            return new TokenStream(this.Tokenize(reader.ReadToEnd()), reader);
        }

        internal abstract List<string> Tokenize(string text);
    }

    public class TokenStream
    {
        private readonly Queue<string> tokens;
        private readonly TextReader reader;

        internal TokenStream(List<string> tokens, TextReader reader)
        {
            this.tokens = new Queue<string>(tokens);
            this.reader = reader;
        }

        /// <summary>The next token, or null at the end.</summary>
        public Token Next()
        {
            return this.tokens.Count == 0 ? null : new Token(this.tokens.Dequeue());
        }

        public void Close()
        {
            this.reader.Close();
        }
    }

    public class Token
    {
        private readonly string text;

        internal Token(string text)
        {
            this.text = text;
        }

        public string TermText()
        {
            return this.text;
        }
    }

    /// <summary>Runs of letters, lower-cased.</summary>
    public class SimpleAnalyzer : Analyzer
    {
        internal override List<string> Tokenize(string text)
        {
            List<string> result = new List<string>();
            StringBuilder run = new StringBuilder();
            foreach (char c in text + " ")
            {
                if (char.IsLetter(c))
                {
                    run.Append(char.ToLowerInvariant(c));
                }
                else if (run.Length > 0)
                {
                    result.Add(run.ToString());
                    run.Length = 0;
                }
            }
            return result;
        }
    }

    /// <summary>Runs of non-space characters, case kept.</summary>
    public class WhitespaceAnalyzer : Analyzer
    {
        internal override List<string> Tokenize(string text)
        {
            return new List<string>(text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
        }
    }
}

namespace Lucene.Net.Analysis.CJK
{
    /// <summary>
    /// A run of Latin letters and digits (fullwidth forms folded) is one lower-cased token, unless
    /// it is an English stop word; a run of other letters (kana, kanji) gives overlapping
    /// two-character tokens, or one single-character token when the run is one character long.
    /// Anything else (spaces, punctuation) ends a run.
    /// </summary>
    public class CJKAnalyzer : Analyzer
    {
        private static readonly HashSet<string> StopWords = new HashSet<string>(
            ("a an and are as at be but by for if in into is it no not of on or s such t that the " +
             "their then there these they this to was will with").Split(' '));

        internal override List<string> Tokenize(string text)
        {
            List<string> result = new List<string>();
            StringBuilder latin = new StringBuilder();
            StringBuilder other = new StringBuilder();
            foreach (char raw in text + " ")
            {
                char c = raw >= '\uFF01' && raw <= '\uFF5E' ? (char)(raw - 0xFEE0) : raw;
                // Katakana folds to hiragana, so either spelling finds the other (as the
                // program's own result filters fold them with kata2hira).
                if (c >= '\u30A1' && c <= '\u30F6')
                    c = (char)(c - 0x60);
                bool isLatin = c <= '\u024F' && char.IsLetterOrDigit(c);
                bool isOther = !isLatin && char.IsLetterOrDigit(c);
                if (!isLatin && latin.Length > 0)
                {
                    string word = latin.ToString().ToLowerInvariant();
                    if (!StopWords.Contains(word))
                        result.Add(word);
                    latin.Length = 0;
                }
                if (!isOther && other.Length > 0)
                {
                    if (other.Length == 1)
                        result.Add(other.ToString());
                    for (int i = 0; i + 1 < other.Length; i++)
                        result.Add(other.ToString(i, 2));
                    other.Length = 0;
                }
                if (isLatin)
                    latin.Append(c);
                else if (isOther)
                    other.Append(c);
            }
            return result;
        }
    }
}
