/*
 * Saves and restores the check state of a TreeView as numbered USER_SETTING entries in an XML
 * settings file next to the executable, and moves company details between that file and the shared
 * document object. A save first writes the tree to a separate cache file through a static writer.
 * It then merges that cache into the settings file: a plain save appends it as is, while a default
 * save drops the old index-0 entries and puts the new one first with index 0. A restore streams
 * the settings file, finds the entry with the wanted index and copies each CHECKBOX value onto the
 * matching tree node's image indices. The public save, remove and restore methods turn any
 * exception into a false return.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace ReportGenerator
{
    class SettingsSaver
    {

        TreeView myTreeView;
        public CDoc myDoc;
        /// <summary>
        /// XMLGetNamesFromFile fills this with the REAL_NAME text of each saved entry; because it
        /// appends, the rewrite methods clear the list first so that it matches the file after each
        /// change.
        /// </summary>
        public List<string> UserSettingsList;

        public SettingsSaver(TreeView DataToSave, CDoc thisdoc)
        {
            myTreeView = DataToSave;
            UserSettingsList = new List<string>();
            myDoc = thisdoc;
        }

        /// <summary>
        /// The order matters because XMLAddUserSetting reads the cache file that XMLcacheXML has
        /// just written; a failure in either step returns false.
        /// </summary>
        public bool SaveState(TreeView DataToSave, int UserSettingNo, string settingName)
        {
            bool save;
            try
            {
                XMLcacheXML(DataToSave, UserSettingNo, settingName);
                XMLAddUserSetting();
                save = true;
            }
            catch
            {
                save = false;
            }
            return save;
        }

        /// <summary>
        /// The entry is cached under the name Default, every existing index-0 entry is removed, and
        /// XMLAppendToCache then writes the cached entry back with index 0 ahead of the rest.
        /// </summary>
        public bool SaveDefaultState(TreeView DataToSave, int UserSettingNo, string settingName)
        {
            bool save;
            try
            {
                XMLcacheXML(DataToSave, UserSettingNo, "Default");
                XMLReWriteWithout(0, "Default");
                XMLAppendToCache();
                save = true;
            }
            catch
            {
                save = false;
            }
            return save;
        }

        /// <summary>
        /// Later entries are renumbered to close the gap; see XMLReWriteWithout for the index-0
        /// case.
        /// </summary>
        public bool RemoveSetting(int UserSettingNo, string settingName)
        {
            bool removeok;
            try
            {
                XMLReWriteWithout(UserSettingNo, settingName);
                removeok = true;
            }
            catch
            {
                removeok = false;
            }
            return removeok;
        }

        /// <summary>
        /// Returns false if the file can't be read or an INDEX or CHECKBOX value isn't an integer;
        /// nodes updated before the failure keep their new state.
        /// </summary>
        public bool RestoreState(TreeView DataToRead, int UserSettingNo)
        {
            bool restore;
            try
            {
                XMLReadFromFile(DataToRead, UserSettingNo);
                restore = true;
            }
            catch
            {
                restore = false;
            }
            return restore;
        }

        /// <summary>
        /// When a tag appears more than once, the last element's text wins; a missing tag leaves
        /// that field as it was, and a load failure returns false.
        /// </summary>
        public bool XMLGetCompInfo()
        {
            XmlDocument settingsDoc;

            try
            {
                string TheFileToRead = this.GetType().Assembly.Location;
                // The settings path is the executable's path with its file name swapped, so
                // ...\ReportGenerator.exe becomes ...\ReportSettings.xml; with any other casing of
                // that name, nothing is replaced and the executable's own path is used.
                TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
                TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
                string FilePath = TheFileToRead;

                settingsDoc = new XmlDocument();
                // A null resolver stops the document from fetching external DTDs or entities that
                // the file references.
                settingsDoc.XmlResolver = null;
                settingsDoc.Load(FilePath);
                XmlNodeList nodes = settingsDoc.GetElementsByTagName("COMPANYINFOA");
                foreach (XmlNode node in nodes)
                {
                    myDoc.CompanyInfo1 = node.InnerText;
                }
                nodes = settingsDoc.GetElementsByTagName("COMPANYINFOB");
                foreach (XmlNode node in nodes)
                {
                    myDoc.CompanyInfo2 = node.InnerText;
                }
                nodes = settingsDoc.GetElementsByTagName("COMPANYLOGO");
                foreach (XmlNode node in nodes)
                {
                    myDoc.CompanyLogo = node.InnerText;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the other readers, this method lets exceptions reach the caller. Names are
        /// appended, and InnerXml keeps entity markup, so a name saved as A &amp; B is read back as
        /// A &amp;amp; B.
        /// </summary>
        public bool XMLGetNamesFromFile()
        {
            bool IsOK = false;

            string TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            string FilePath = TheFileToRead;

            // This local XmlDocument hides the myDoc field inside this method.
            XmlDocument myDoc = new XmlDocument();
            myDoc.XmlResolver = null;
            myDoc.Load(FilePath);
            XmlNodeList nodes0 = myDoc.GetElementsByTagName("REAL_NAME");
            foreach (XmlNode node0 in nodes0)
            {
                UserSettingsList.Add(node0.InnerXml.ToString());
            }
            IsOK = true;
            return IsOK;
        }

        /// <summary>
        /// Reads the file forward only. Each USER_SETTING element is probed for its INDEX; once one
        /// equals UserSettingNo, the SECTION, NAME and CHECKBOX nodes that follow are applied until
        /// the next INDEX, which belongs to the following entry, or until end of file.
        /// </summary>
        void XMLReadFromFile(TreeView DataToUpdate, int UserSettingNo)
        {
            string TheFileToRead = "";
            string SecondLevelName = "";
            string[] MultiNames = new string[10];
            int level = -1;

            // Only top-level nodes are reset to -1; deeper nodes keep their current images unless
            // the entry sets them.
            foreach (TreeNode tn in DataToUpdate.Nodes) //CLEAR THE LIST
            {
                tn.ImageIndex = -1;
                tn.SelectedImageIndex = -1;
            }

            TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            string FilePath = TheFileToRead;

            XmlRdr = new XmlTextReader(FilePath);
            XmlRdr.XmlResolver = null;
            string thisName = "";
            // True while inside the matching entry; it also stops the outer branch from probing
            // other entries during that span.
            bool ReadingIndex = false;
            
            // The reader is closed also when an entry fails to convert.
            using (XmlRdr)
            while ((XmlRdr.Read()))
            {
                if (XmlRdr.NodeType == XmlNodeType.Element && XmlRdr.Name == "USER_SETTING" && !ReadingIndex)
                {
                    // Advances until the reader sits on INDEX; ReadString leaves it on the INDEX
                    // end tag, which also ends this loop.
                    while(XmlRdr.Name!="INDEX")
                    {
                        XmlRdr.Read();
                        if (XmlRdr.Name == "INDEX")
                        {
                            int index = System.Convert.ToInt32(XmlRdr.ReadString());
                            if (index == UserSettingNo)
                            {
                                ReadingIndex = true;
                            }
                        }
                        if (XmlRdr.EOF)
                        {
                            break;
                        }
                    }
                    // Read comes first in the condition, so the reader moves past the INDEX end
                    // tag before anything is checked.
                    while (XmlRdr.Read() && !XmlRdr.EOF && ReadingIndex != false)
                    {
                        if (XmlRdr.Name == "INDEX")
                        {
                            ReadingIndex = false;
                            break;
                        }
                        else if (XmlRdr.Name == "SECTION" && !XmlRdr.EOF)
                        {
                            // level tracks SECTION depth, 0 for a top-level section and 1 for its
                            // child; MultiNames keeps the current name at each depth in its ten
                            // slots.
                            if (XmlRdr.NodeType == XmlNodeType.Element)
                            {
                                level++;
                            }
                            else if (XmlRdr.NodeType == XmlNodeType.EndElement)
                            {
                                MultiNames[level] = "";
                                level--;
                            }
                        }
                        if ((XmlRdr.Name == "NAME" || XmlRdr.Name == "CHECKBOX") && ReadingIndex != false)
                        {
                            if (XmlRdr.Name == "NAME")
                            {
                                thisName = XmlRdr.ReadString();
                                MultiNames[level] = thisName;
                                // For a NAME at depth 1, the parent is MultiNames[0], the
                                // enclosing top-level section; at depth 0 the parent name is
                                // empty.
                                if (level > 0)
                                {
                                    SecondLevelName = MultiNames[level - 1];
                                }
                                else
                                {
                                    SecondLevelName = "";
                                }
                            }
                            if (XmlRdr.Name == "CHECKBOX")
                            {
                                string ThisState = XmlRdr.ReadString();
                                int ThisStateInt = System.Convert.ToInt32(ThisState);
                                // Find searches every level by key, so several nodes can share the
                                // name. The first node that is a root, or whose parent's Name
                                // equals the enclosing section's name, gets the state; any others
                                // are left alone.
                                if(DataToUpdate.Nodes.Find(thisName, true).Length > 0){
                                    foreach (TreeNode tn in DataToUpdate.Nodes.Find(thisName, true))
                                    {
                                        if (tn.Name == thisName)
                                        {
                                            if (tn.Parent == null || tn.Parent.Name == SecondLevelName)
                                            {
                                                tn.SelectedImageIndex = ThisStateInt;
                                                tn.ImageIndex = ThisStateInt;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            XmlRdr.Close();
        }

        /// <summary>
        /// Writes a new cache file each time, at the executable's path with the name swapped for
        /// Cached.xml, under a single USER_SETTING root. The path goes into XMLUserSettingString
        /// and the writer into the static XmlWtr, which the static helpers below write through.
        /// </summary>
        bool XMLcacheXML(TreeView DataToWrite, int UserSettingNo, string settingName)
        {
            bool IsOK = false;

            string TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "Cached.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "Cached.xml");
            XMLUserSettingString = TheFileToRead;

            XmlWtr = new XmlTextWriter(XMLUserSettingString, null);
            XmlWtr.Formatting = Formatting.Indented;
            XmlWtr.WriteStartElement("USER_SETTING");
            XMLWriteUserSetting(DataToWrite, UserSettingNo, settingName);
            XmlWtr.WriteEndElement();
            XmlWtr.Close();
            IsOK = true;
            return IsOK;
        }

        /// <summary>
        /// INDEX is written first and REAL_NAME second; the merge and rewrite methods rely on INDEX
        /// being the entry's first child. Each top-level node opens a SECTION that parseNodeXML
        /// closes.
        /// </summary>
        static void XMLWriteUserSetting(TreeView DataToWrite, int UserSettingNo, string settingname)
        {
            XmlWtr.WriteElementString("INDEX", UserSettingNo.ToString());
            XmlWtr.WriteElementString("REAL_NAME", settingname);
            foreach (TreeNode tn in DataToWrite.Nodes)
            {
                XmlWtr.WriteStartElement("SECTION");
                XmlWtr.WriteElementString("NAME", tn.Text);
                // CHECKBOX is written only for image index -1, 2 or 0; any other value leaves the
                // section without one, and a later restore then leaves that node unchanged.
                if (tn.ImageIndex == -1) { XmlWtr.WriteElementString("CHECKBOX", "-1"); }
                if (tn.ImageIndex == 2) { XmlWtr.WriteElementString("CHECKBOX", "2"); }
                if (tn.ImageIndex == 0) { XmlWtr.WriteElementString("CHECKBOX", "0"); }
                parseNodeXML(tn);
            }
        }

        /// <summary>
        /// Each call ends by closing the SECTION its caller opened for tn, and this keeps the
        /// nesting balanced. A leaf child opens and closes its own SECTION, while a child with
        /// descendants leaves its SECTION for the recursive call to close. For a root A with a leaf
        /// child B, the output is SECTION(A, SECTION(B)), and the outer SECTION is closed here.
        /// </summary>
        static void parseNodeXML(TreeNode tn)
        {
            foreach (TreeNode TreeN in tn.Nodes)
            {
                if (TreeN.GetNodeCount(true) == 0)
                {
                    XmlWtr.WriteStartElement("SECTION");
                    XmlWtr.WriteElementString("NAME", TreeN.Text);
                    if (TreeN.ImageIndex == -1) { XmlWtr.WriteElementString("CHECKBOX", "-1"); }
                    if (TreeN.ImageIndex == 2) { XmlWtr.WriteElementString("CHECKBOX", "2"); }
                    if (TreeN.ImageIndex == 0) { XmlWtr.WriteElementString("CHECKBOX", "0"); }
                    XmlWtr.WriteEndElement();
                }
                else
                {
                    XmlWtr.WriteStartElement("SECTION");
                    XmlWtr.WriteElementString("NAME", TreeN.Text);
                    if (TreeN.ImageIndex == -1) { XmlWtr.WriteElementString("CHECKBOX", "-1"); }
                    if (TreeN.ImageIndex == 2) { XmlWtr.WriteElementString("CHECKBOX", "2"); }
                    if (TreeN.ImageIndex == 0) { XmlWtr.WriteElementString("CHECKBOX", "0"); }
                }
                // GetNodeCount(true) counts all descendants, so this recursion runs exactly for
                // the children whose SECTION was left open above.
                if (TreeN.GetNodeCount(true) > 0) { parseNodeXML(TreeN); }
            }
            XmlWtr.WriteEndElement();
        }

        /// <summary>
        /// Rewrites the settings file line by line, replacing any line that mentions a company tag
        /// with a freshly built element. Values are escaped, and if the read fails, the file is
        /// truncated to empty.
        /// </summary>
        public void XMLUpdateCompany()
        {
            List<string> theList = new List<string>();
            string FilePath;

            string TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            FilePath = TheFileToRead;

            //Read in the information from the ReportSettings
            try
            {
                // If reading fails, theList keeps only the lines read so far, and the rewrite
                // below writes only those.
                StreamReader sr = new StreamReader(FilePath);
                while (!sr.EndOfStream)
                {
                    string theLine = sr.ReadLine();

                    theList.Add(theLine);
                }
                sr.Close();
            }
            catch { }

            //Write out with the current logo and info
            try
            {
                StreamWriter sw = new StreamWriter(FilePath);
                foreach (string theLine in theList)
                {
                    // Set to true when this line has been replaced; a line that mentions several
                    // company tags produces one new element for each tag.
                    bool notfoundcompinfo = false;
                    // Contains matches the tag name anywhere in the line, so a line holding the
                    // opening or closing tag is replaced by a newly built element.
                    if (theLine.Contains("COMPANYINFOA"))
                    {
                        string NewLine = "<COMPANYINFOA>" + System.Security.SecurityElement.Escape(myDoc.CompanyInfo1) + "</COMPANYINFOA>";
                        sw.WriteLine(NewLine);
                        notfoundcompinfo = true;
                    }
                    if (theLine.Contains("COMPANYINFOB"))
                    {
                        string NewLine = "<COMPANYINFOB>" + System.Security.SecurityElement.Escape(myDoc.CompanyInfo2) + "</COMPANYINFOB>";
                        sw.WriteLine(NewLine);
                        notfoundcompinfo = true;
                    }
                    if (theLine.Contains("COMPANYLOGO"))
                    {
                        string NewLine = "<COMPANYLOGO>" + System.Security.SecurityElement.Escape(myDoc.CompanyLogo) + "</COMPANYLOGO>";
                        sw.WriteLine(NewLine);
                        notfoundcompinfo = true;
                    }
                    if (notfoundcompinfo == false)
                    {
                        sw.WriteLine(theLine);
                    }
                }
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Merges as text. The settings file and the cache are each loaded into a DataSet and
        /// turned back into XML strings, the closing ROOT tag is removed, the two strings are
        /// joined and one closing ROOT tag is added. The cached entry therefore comes after all
        /// existing content and keeps the INDEX it was cached with.
        /// </summary>
        private void XMLAddUserSetting()
        {
            string TheFileToRead;

            TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            string FilePath = TheFileToRead;
            XmlTextReader reader = new XmlTextReader(FilePath);
            reader.XmlResolver = null;
            DataSet ds = new DataSet();
            ds.ReadXml(reader);
            string theDoc = ds.GetXml();
            string removeString = "</ROOT>";
            theDoc = theDoc.Replace(removeString, "");

            string CachedStringName = TheFileToRead.Replace("ReportSettings.xml", "Cached.xml");

            XmlTextReader reader2 = new XmlTextReader(CachedStringName);
            reader2.XmlResolver = null;
            DataSet ds2 = new DataSet();
            ds2.ReadXml(reader2);
            string NewData = ds2.GetXml();
            NewData = NewData.Replace(removeString, "");

            string NewSettings = theDoc + NewData;
            NewSettings = NewSettings.Replace(removeString, "");

            reader.Close();//close the reader for the first file or else you get write to file errors
            reader2.Close(); 

            // Create the file and write content.
            TextWriter tw = new StreamWriter(FilePath);
            tw.Flush();
            tw.Write(NewSettings);
            tw.WriteLine("</ROOT>");
            tw.Close();

        }

        /// <summary>
        /// The settings file is loaded fully before a writer opens the same path, because the
        /// writer truncates it; the old entries then survive only in settingsDoc. The company
        /// values go first, then each cached USER_SETTING with INDEX set to 0, then the entries
        /// kept from the settings file.
        /// </summary>
        private void XMLAppendToCache()
        {
            string TheFileToRead;

            TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            string FilePath = TheFileToRead;
            
            string CachedStringName = FilePath;

            XmlDocument settingsDoc = new XmlDocument();
            settingsDoc.XmlResolver = null;

            settingsDoc.Load(CachedStringName);
            XmlNodeList nodes = settingsDoc.GetElementsByTagName("USER_SETTING");

            XmlTextWriter xmlW = new XmlTextWriter(CachedStringName, null);
            xmlW.Formatting = Formatting.Indented;
            xmlW.WriteStartElement("ROOT");
            xmlW.WriteElementString("COMPANYINFOA", myDoc.CompanyInfo1);
            xmlW.WriteElementString("COMPANYINFOB", myDoc.CompanyInfo2);
            xmlW.WriteElementString("COMPANYLOGO", myDoc.CompanyLogo);

            string OldCachedStringName = TheFileToRead.Replace("ReportSettings.xml", "Cached.xml");
            XmlDocument myDoc2 = new XmlDocument();
            myDoc2.XmlResolver = null;

            myDoc2.Load(OldCachedStringName);
            XmlNodeList nodes2 = myDoc2.GetElementsByTagName("USER_SETTING");

            // Both loops copy only entries whose first child is INDEX; WriteContentTo writes the
            // children inside a new USER_SETTING wrapper.
            foreach (XmlNode node in nodes2)
            {
                //Clear the Default
                if (node.FirstChild.Name == "INDEX")
                {
                    node.FirstChild.InnerText = "0";
                    xmlW.WriteStartElement("USER_SETTING");
                    node.WriteContentTo(xmlW);
                    xmlW.WriteEndElement();

                }
            }

            foreach (XmlNode node in nodes)
            {
                if (node.FirstChild.Name == "INDEX")
                {
                    xmlW.WriteStartElement("USER_SETTING");
                    node.WriteContentTo(xmlW);
                    xmlW.WriteEndElement();

                }
            }

            xmlW.WriteEndElement();
            xmlW.Close();


            // Rebuilt from the file just written so that the names follow its new order, with the
            // default first.
            UserSettingsList.Clear();
            XMLGetNamesFromFile();

        }
        
        /// <summary>
        /// Rewrites the file without the first entry whose index matches, and every later entry's
        /// index is shifted down by one. For UserSettingNo 0, matching entries are dropped without
        /// shifting. The company elements are written first, as in XMLAppendToCache.
        /// </summary>
        private void XMLReWriteWithout(int UserSettingNo, string settingName)
        {
            string TheFileToRead;

            TheFileToRead = this.GetType().Assembly.Location;
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.exe", "ReportSettings.xml");
            TheFileToRead = TheFileToRead.Replace("ReportGenerator.EXE", "ReportSettings.xml");
            string FilePath = TheFileToRead;

            // The whole file is loaded before the writer below reopens and truncates the same
            // path, and this is what lets the surviving entries be written back.
            XmlDocument myDoc = new XmlDocument();
            myDoc.XmlResolver = null;

            myDoc.Load(FilePath);
            XmlNodeList nodes = myDoc.GetElementsByTagName("USER_SETTING");

            // Offset added to each INDEX, 0 until the match is dropped and -1 after it. With
            // indices 1, 2, 3 and UserSettingNo 2, entry 1 is kept and entry 2 dropped. Entry 3
            // becomes 2 and is kept, because ok is no longer 0, giving 1, 2.
            int ok = 0;            

            XmlTextWriter xmlW = new XmlTextWriter(FilePath, null);
            xmlW.Formatting = Formatting.Indented;          
            xmlW.WriteStartElement("ROOT");
            xmlW.WriteElementString("COMPANYINFOA", this.myDoc.CompanyInfo1);
            xmlW.WriteElementString("COMPANYINFOB", this.myDoc.CompanyInfo2);
            xmlW.WriteElementString("COMPANYLOGO", this.myDoc.CompanyLogo);

            foreach (XmlNode node in nodes)
            {
                if (node.FirstChild.Name == "INDEX")
                {
                    node.FirstChild.InnerText = System.Convert.ToString(System.Convert.ToInt32(node.FirstChild.InnerText) + ok);

                    if (node.FirstChild.InnerText == System.Convert.ToString(UserSettingNo) && ok == 0)
                    {
                        // With 0, ok never changes, so every index-0 entry is skipped;
                        // SaveDefaultState relies on this to clear the old default.
                        if (UserSettingNo != 0)
                        {
                            ok = -1;
                        }
                    }
                    else
                    {
                        xmlW.WriteStartElement("USER_SETTING");
                        node.WriteContentTo(xmlW);
                        xmlW.WriteEndElement();
                    }
                }
            }
            xmlW.WriteEndElement();
            xmlW.Close();

            // Rebuilt so that the names match the renumbered file.
            UserSettingsList.Clear();
            XMLGetNamesFromFile();
            
        }

        /// <summary>
        /// Path of the cache file, set on each XMLcacheXML call.
        /// </summary>
        public static string XMLUserSettingString;
        /// <summary>
        /// Shared by all instances; it holds a usable writer only between XMLcacheXML opening and
        /// closing it.
        /// </summary>
        private static XmlTextWriter XmlWtr;
        /// <summary>
        /// Set by XMLReadFromFile and used for the length of one restore.
        /// </summary>
        private static XmlTextReader XmlRdr;


    }
}
