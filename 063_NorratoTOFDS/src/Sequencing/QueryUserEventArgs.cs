using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    /// <summary>
    /// User prompt built from either a semicolon-separated SER string or a fragment of Caption,
    /// Prompt, Field and Buttons elements.
    /// </summary>
    [Serializable()]
    public class QueryUserEventArgs : System.EventArgs
    {
        private string ButtonList;

        public List<string> Buttons
        {
            get
            {
                // Splits on every comma without trimming. "OK, Cancel" gives "OK" and " Cancel";
                // an empty ButtonList yields one empty entry, not an empty list.
                return new List<string>(this.ButtonList.Split(','));
            }
        }

        public string Caption;
        public string Text;
        public string Field;

        public Guid ProcessId;
        public string Queue;
        public Guid SeqId;
        public int SampleIndex;

        /*
         *  Winged string format, the data in this object emits a text representation of itself with a winged style string.
         */
        public override string ToString()
        {
            string seperator = ";";

            // The order Caption;Field;ButtonList;Text must match the constructor's parser. Only
            // Text may contain ';', since everything after the third separator is kept as Text.
            return ("SER" + this.Caption + seperator + this.Field + seperator + this.ButtonList + seperator + this.Text);
        }

        public bool Show
        {
            get
            {
                // Nothing is shown unless both prompt text and a button string are present.
                return (!String.IsNullOrEmpty(this.Text) && !String.IsNullOrEmpty(this.ButtonList));
            }
        }

        public QueryUserEventArgs(string data)
        {
            this.Caption = string.Empty;
            this.Text = string.Empty;
            this.Field = string.Empty;
            this.ButtonList = string.Empty;

            System.Int32 idx1;
            System.Int32 idx2;

            /*
             *  Reading data back in.
             *  
             *  Two entry formats are possible this is a winged string.
             */
            if (data.StartsWith("SER"))
            {
                // Example: "SERTitle;F1;OK,Cancel;Proceed?" gives Caption "Title", Field "F1",
                // ButtonList "OK,Cancel" and Text "Proceed?".
                string s = data.Substring(3);

                idx1 = s.IndexOf(';');
                if (0 <= idx1)
                {
                    this.Caption = s.Substring(0, idx1);
                    s = s.Substring(idx1 + 1);

                    idx2 = s.IndexOf(';');
                    if (0 <= idx2)
                    {
                        this.Field = s.Substring(0, idx2);
                        s = s.Substring(idx2 + 1);

                        idx1 = s.IndexOf(';');

                        if (0 <= idx1)
                        {
                            this.ButtonList = s.Substring(0, idx1);
                            this.Text = s.Substring(idx1 + 1);

                            return;
                        }
                    }
                }

                // Fewer than three separators means every field is reset, so a partial parse never
                // leaks out. The string is then also read as XML below.
                this.Caption = string.Empty;
                this.Text = string.Empty;
                this.Field = string.Empty;
                this.ButtonList = string.Empty;
            }
            /*
             *  Xml allows for enhanced Prompt information to be sent.
             *   
             *  The format for this is slightly different, the <Prompt> block may contain arbitrary HTML text or it may contain
             *  a WizardPage entry. 
             *  
             *  When WizardPage is in use the WizardPage definitions from the method will be loaded in and added to the
             *  UI definition.
             */
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            // No external resources are fetched while the fragment loads.
            xdoc.XmlResolver = null;
            
            // The single root lets several sibling elements load as one document. Malformed markup
            // throws XmlException out of the constructor.
            xdoc.LoadXml("<xml>" + data + "</xml>");

            System.Xml.XmlNode listNode;

            listNode = xdoc.SelectSingleNode("xml/Caption");
            if (null != listNode) this.Caption = listNode.InnerText;

            listNode = xdoc.SelectSingleNode("xml/Prompt");
            if (null != listNode) this.Text = listNode.InnerText;

            System.Xml.XmlNodeList wizList = xdoc.SelectNodes("xml/Prompt/WizardPage");
            if (null != wizList)
            {
                listNode = xdoc.SelectSingleNode("xml/Prompt");
                if (null != listNode) this.Text = listNode.InnerXml;
            }

            listNode = xdoc.SelectSingleNode("xml/Field");
            if (null != listNode) this.Field = listNode.InnerText;

            listNode = xdoc.SelectSingleNode("xml/Buttons");
            // Becomes the comma-separated list read by Buttons.
            if (null != listNode) this.ButtonList = listNode.InnerText;
        }
    }
}
