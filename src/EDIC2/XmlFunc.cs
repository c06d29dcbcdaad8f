/*
 * Exports the user dictionary to an XML file and imports such a file back, with Program.se
 * supplying and storing the records. Export writes one Word element per record, holding IndexEn,
 * IndexJp, ExampleEn and ExampleJp, under a UserDic root. Import reads the same shape and gives
 * each record a new ID. The IDs continue after the largest ID already stored, found by
 * GetUserDicKey and advanced by GenerationUserItemID. Failures are shown in message boxes and
 * returned as false.
 */
using XMLConfig;
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Collections;

namespace EDIC2
{
    class XmlFunc
    {
        /// <summary>
        /// UTF8Encoding(true) only affects GetPreamble; GetBytes never adds a byte order mark, so
        /// exactly the encoded text is written and returned.
        /// </summary>
        private byte[] WriteStringBytes(string str, FileStream fs)
        {
            byte[] bytes = new System.Text.UTF8Encoding(true).GetBytes(str);
            fs.Write(bytes, 0, bytes.Length);

            // 書き込んだ文字バイト列を返す
            return bytes;
        }//end private byte[] WriteStringBytes

        /// <summary>
        /// Writes the document indented as UTF-8 to path, replacing any existing file. Any
        /// exception, such as a bad path or denied access, is swallowed and returned as false.
        /// </summary>
        private bool SaveXml(ref XmlDataDocument doc, string path)
        {
            bool ret = true;
            try
            {
                using (XmlTextWriter xw = new XmlTextWriter(path, System.Text.Encoding.UTF8))
                {
                    xw.Formatting = Formatting.Indented;
                    doc.WriteContentTo(xw);
                }//end using
            }//end try
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }//end private bool SaveXml

        /// <summary>
        /// Returns the largest user-dictionary Id as a number, 1 when the dictionary is empty, and
        /// -1 when the records cannot be fetched. An Id such as "00000000005" parses to 5. A
        /// non-numeric Id throws, which ReadXml's catch handles.
        /// </summary>
        private int GetUserDicKey()
        {
            bool ret = false;
            ArrayList data = new ArrayList();
            int id = -1;

            ret = Program.se.UserDic_GetAllData(ref data);
            if (ret)
            {
                if (data.Count.Equals(0))
                {
                    return 1;
                }
                id = 0;
                foreach (EDictRecord r in data)
                {
                    if (id < Convert.ToInt32(r.Id))
                    {
                        id = Convert.ToInt32(r.Id);
                    }
                }//end foreach
                return id;
            }//end if
            return id;
        }//end private int GetUserDicKey

        public bool MakeXml(string path)
        {
            bool ret = false;
            string docid = string.Empty;
            ArrayList records = new ArrayList();

            ret = Program.se.UserDic_GetAllData(ref records);
            if (!ret)
            {
                System.Windows.Forms.MessageBox.Show("ユーザー辞書にあるデータを持って来ることができません。",
                                                        "Error",
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            XmlDataDocument xmlDoc = new XmlDataDocument();
            //XML文書の作成
            xmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><UserDic></UserDic>");
            //xmlの処理単位を宣言します
            XmlElement root = xmlDoc.DocumentElement;
            //階層の一番深いものから作る
            XmlElement indexElem, child1, child2, child3, child4;

            // Only records whose Id starts with six zeros are exported. The first other record
            // stops the loop, and the export fails without writing a file. IDs from
            // GenerationUserItemID always pass this check, since even 99999 pads to "00000099999".
            foreach (EDictRecord rec in records)
            {
                docid = rec.Id.Substring(0, 6);
                if (!docid.Equals("000000"))
                {
                    ret = false;
                    break;
                }
                indexElem = xmlDoc.CreateElement("Word");
                child1 = xmlDoc.CreateElement("IndexEn");
                child1.InnerText = rec.IndexEn;
                indexElem.AppendChild(child1);
                child2 = xmlDoc.CreateElement("IndexJp");
                child2.InnerText = rec.IndexJp;
                indexElem.AppendChild(child2);
                child3 = xmlDoc.CreateElement("ExampleEn");
                child3.InnerText = rec.ExampleEn;
                indexElem.AppendChild(child3);
                child4 = xmlDoc.CreateElement("ExampleJp");
                child4.InnerText = rec.ExampleJp;
                indexElem.AppendChild(child4);
                xmlDoc.DocumentElement.AppendChild(indexElem);
            }//end foreach

            if (!ret)
            {
                System.Windows.Forms.MessageBox.Show("ユーザー辞書形式が間違いました。",
                                                        "Error",
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            // The file is written only after every record has passed the check.
            ret = this.SaveXml(ref xmlDoc, path);
            return ret;
        }//end public bool MakeXml

        /// <summary>
        /// Builds a record from each child of the root and adds all of them in one UserDic_AddDocs
        /// call. Any child other than IndexEn, IndexJp, ExampleEn and ExampleJp, including an XML
        /// comment node, ends the import with nothing added. Any exception, from loading through
        /// storing, is logged and reported as a file that cannot be imported.
        /// </summary>
        public bool ReadXml(string path)
        {
            bool result = false;
            int dic_key = -1;
            int count = 0;
            string itemID = string.Empty;
            XmlNode child;
            XmlNodeList children, rowList;
            XmlNode row;
            ArrayList records = new ArrayList();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the file are not fetched
                // while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(path);
                XmlNode node = xmlDoc.DocumentElement;
                if (node.HasChildNodes)
                {
                    children = node.ChildNodes;
                    // Fetched once. GenerationUserItemID then advances dic_key for each record, so
                    // the IDs continue from the current largest.
                    dic_key = this.GetUserDicKey();
                    if (dic_key < 0)
                    {
                        System.Windows.Forms.MessageBox.Show("ユーザー辞書にあるデータを持って来ることができません。",
                                                                "Error",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error);
                        return false;
                    }
                    for (int i = 0; i < children.Count; i++)
                    {
                        EDictRecord rec = new EDictRecord();
                        row = children[i];
                        rowList = row.ChildNodes;
                        for (int j = 0; j < rowList.Count; j++)
                        {
                            child = rowList[j];
                            switch (child.Name)
                            {
                                case "IndexEn":
                                    rec.IndexEn = child.InnerText;
                                    continue;
                                case "IndexJp":
                                    rec.IndexJp = child.InnerText;
                                    continue;
                                case "ExampleEn":
                                    rec.ExampleEn = child.InnerText;
                                    // Comment also receives the English example.
                                    rec.Comment = rec.ExampleEn;
                                    continue;
                                case "ExampleJp":
                                    rec.ExampleJp = child.InnerText;
                                    continue;
                                default:
                                    System.Windows.Forms.MessageBox.Show("ユーザー辞書XMLデータ形式が正しくありません。",
                                                                            "Error",
                                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                                            System.Windows.Forms.MessageBoxIcon.Error);
                                    return false;
                            }//end switch
                        }//end for(int j=0;j<rowList.count;j++)

                        itemID = this.GenerationUserItemID(ref dic_key);
                        // "full" means no IDs are left; records read so far are still added below.
                        if (itemID.Equals("full"))
                        {
                            LogPrint.LogWriteLine(eBlk.BLK_MNGR, eLevel.D_ESSENTIAL, " : {0} ", "user-dic is full");
                            break;
                        }
                        rec.Id = itemID;
                        // Every imported record gets the sub-ID "000".
                        rec.SubId = "000";
                        records.Add(rec);
                        // count reaches 100 on every hundredth record. DoEvents then lets the
                        // window handle messages during a long import, and count starts over.
                        if (count.Equals(100))
                        {
                            System.Windows.Forms.Application.DoEvents();
                            count = 0;
                        }
                        count++;
                    }//end for(int i=0;i<children.Count;i++)
                }

                // This also runs with an empty list when the root has no children.
                result = Program.se.UserDic_AddDocs(ref records);
                if (!result)
                {
                    System.Windows.Forms.MessageBox.Show("ユーザー辞書登録に失敗しました。",
                                                            "Error",
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error);
                }//end if
            }//end try
            catch (Exception ex)
            {
                LogPrint.LogWriteLine(eBlk.BLK_GATE, eLevel.D_NORMAL, " : {0} \r\n {1} \r\n {2} \r\n {3}",
                    ex.Message, ex.StackTrace, ex.Source, ex.InnerException);
                System.Windows.Forms.MessageBox.Show("このファイルは xmlファイルではないのでインポートできません。",
                                                        "Error",
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error);
                result = false;
            }
            return result;
        }//end public bool ReadXml(string path)

        /// <summary>
        /// Advances id and formats it as an 11-digit zero-padded string: a stored maximum of 5
        /// gives "00000000006", and 1234 gives "00000001235". Once id reaches 100000 the result is
        /// "full". For id 0 or below it returns "00000000001" and leaves id unchanged. An empty
        /// dictionary makes GetUserDicKey return 1, so the first imported record there gets
        /// "00000000002".
        /// </summary>
        private string GenerationUserItemID(ref int id)
        {
            string ret = string.Empty;
            if (id > 0)
            {
                id += 1;
                if (id < 10)
                {
                    ret = "0000000000" + id.ToString();
                }
                else if (id < 100)
                {
                    ret = "000000000" + id.ToString();
                }
                else if (id < 1000)
                {
                    ret = "00000000" + id.ToString();
                }
                else if (id < 10000)
                {
                    ret = "0000000" + id.ToString();
                }
                else if (id < 100000)
                {
                    ret = "000000" + id.ToString();
                }
                else
                {
                    ret = "full";
                }//end else if
            }
            else
            {
                ret = "00000000001";
            }
            return ret;
        }//end private string GenerationUserItemID
    }//end class XmlFunc
}//end EDIC2
