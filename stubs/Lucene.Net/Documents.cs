// Stand-in for Lucene.Net 1.x, written for this project from its callers (SearchWorker,
// SearchEngine, MainForm): a document is a list of named fields, each Keyword, Text or UnIndexed.
using System.Collections.Generic;

namespace Lucene.Net.Documents
{
    public class Document
    {
        internal readonly List<Field> Fields = new List<Field>();

        public void Add(Field field)
        {
            this.Fields.Add(field);
        }

        /// <summary>The stored value of the first field with this name, or null.</summary>
        public string Get(string name)
        {
            foreach (Field f in this.Fields)
            {
                if (f.Name == name)
                    return f.Value;
            }
            return null;
        }
    }

    public class Field
    {
        // "Keyword" (one untokenized term), "Text" (analyzed) or "UnIndexed" (stored only);
        // the same words name the kind in the segments file.
        internal readonly string Kind;
        internal readonly string Name;
        internal readonly string Value;

        internal Field(string kind, string name, string value)
        {
            this.Kind = kind;
            this.Name = name;
            this.Value = value;
        }

        public static Field Keyword(string name, string value)
        {
            return new Field("Keyword", name, value);
        }

        public static Field Text(string name, string value)
        {
            return new Field("Text", name, value);
        }

        public static Field UnIndexed(string name, string value)
        {
            return new Field("UnIndexed", name, value);
        }
    }
}
