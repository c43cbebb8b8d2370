/*
 * Carries one database in memory: file name, raw text, an entry count, three string lists and a
 * Modification list. Every member is a plain get/set pair, and [Serializable] lets the whole
 * object, lists included, be serialized with its fields.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer {
	[Serializable]
	public class Database {
    
        #region Private Members

		/// <summary>
		/// Changed only through NumberEntries; nothing here ties it to the length of any list.
		/// </summary>
		private int _numberEntries;
        
		private string _contents;
		private string _filename;

        /// <summary>
        /// These are separate list objects, and this class does not keep their counts equal.
        /// </summary>
        private List<string> _listDescriptions;
        private List<string> _listNames;
        private List<string> _listSequences;

        private List<Modification> _listModifications;

        #endregion

        #region Public Members

        /// <summary>
        /// Strings start empty and lists start empty but non-null, so callers can enumerate them
        /// before anything is loaded.
        /// </summary>
        public Database()
        {
        	_numberEntries = 0;

        	_contents = "";
        	_filename = "";

        	_listDescriptions = new List<string>(0);
        	_listNames = new List<string>(0);
        	_listSequences = new List<string>(0);

        	_listModifications = new List<Modification>(0);
        }

        #endregion

        #region Properties
    
        public int NumberEntries {
            set { _numberEntries = value; }

            get { return _numberEntries ; }
        }

		public string Contents {
			set { _contents = value; }

			get { return _contents; }
		}

        public string Filename {
            set { _filename = value; }

            get { return _filename; }
        }

        /// <summary>
        /// Getters hand out the live list, so adding to it changes this object; setters swap in the
        /// caller's list.
        /// </summary>
        public List<string> Descriptions{                 
            get { return _listDescriptions; }
                 
            set { _listDescriptions = value; }
       }          

        public List<string> Names{                 
            get { return _listNames; }
                
            set { _listNames = value; }
        }          

        public List<string> Sequences{                 
            get { return _listSequences; }
                
            set { _listSequences = value; }
        }

        public List<Modification> Modifications {
            get { return _listModifications; }

            set { _listModifications = value; }
        }
        #endregion
	}
}
