/*
 * Describes one sample with four strings: a description, a comment, the file name of its data and
 * a separate UV file name. Each starts as the empty string, and the setters store whatever they
 * are given, including null.
 */
using System;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class SampleInformation      
	{
        private string _comment;
        private string _description;
        private string _filename;
        private string _uvFilename;

        public SampleInformation()
        {
            _comment = "";
            _description = "";
            _filename = "";
            _uvFilename = "";
        }

        public string Description
        {
            get {return _description;}  
            set {_description = value;}
        }

        public string Comment
        {
            get {return _comment;}
            set {_comment = value;}
        }

        public string Filename
        {
            get {return _filename;}
            set {_filename = value;}
        }

        public string UvFilename
        {
            get {return _uvFilename;}
            set {_uvFilename = value;}
        }
    }
}
