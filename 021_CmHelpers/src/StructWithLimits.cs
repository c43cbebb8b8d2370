/*
 * Adds a lower and an upper limit property to an IStruct and passes every other member through to
 * it. The constructor takes the struct, and it stays fixed because its setter is private. All
 * creation, navigation, naming and additional-information calls go straight to that struct, so
 * their results and side effects are the wrapped struct's. The two limit properties are the only
 * state the wrapper holds itself. They start null and only code in the same assembly can assign
 * them, so readers must check for null or run after that assignment.
 */
using Mivotor.Torrerix.Symbols;
using System;

namespace CmHelpers
{
    internal class StructWithLimits : IStructWithLimits
    {
        /// <summary>
        /// No null check is made here, so a null struct is accepted and shows up later as a
        /// NullReferenceException from the first member that forwards to it.
        /// </summary>
        public StructWithLimits(IStruct _struct)
        {
            Struct = _struct;
        }
        #region ICmStruct Members

        /// <summary>
        /// This is not forwarded to the wrapped struct. Outside code can only read it and sees null
        /// until code in this assembly assigns it; the same holds for UpperLimitProperty.
        /// </summary>
        public IDoubleProperty LowerLimitProperty 
        {
                get;
                internal set; 
        }
        public IDoubleProperty UpperLimitProperty 
        {
                get;
                internal set;
        }

        /// <summary>
        /// The private setter means the wrapped struct is chosen once, in the constructor, and
        /// never replaced.
        /// </summary>
        public IStruct Struct
        {
            get;
            private set;
        }


        /// <summary>
        /// The wrapped struct creates the property; the wrapper does not record it, so
        /// LowerLimitProperty and UpperLimitProperty are left unchanged.
        /// </summary>
        public IIntProperty CreateBooleanProperty(string name, string helpText, string text0, string text1)
        {
            return Struct.CreateBooleanProperty(name, helpText, text0, text1);
        }

        #endregion


        #region ICmStruct Members

        /// <summary>
        /// The compiler picks one of these three overloads from the static type of symType, and
        /// each one forwards to the matching overload on the wrapped struct.
        /// </summary>
        public IStringProperty CreateProperty(string name, string helpText, ITypeString symType)
        {
            return Struct.CreateProperty(name, helpText, symType);
        }

        public IDoubleProperty CreateProperty(string name, string helpText, ITypeDouble symType)
        {
            return Struct.CreateProperty(name, helpText, symType);
        }

        public IIntProperty CreateProperty(string name, string helpText, ITypeInt symType)
        {
            return Struct.CreateProperty(name, helpText, symType);
        }

        public IStringProperty CreateStandardProperty(StandardPropertyID id, ITypeString symType)
        {
            return Struct.CreateStandardProperty(id, symType);
        }

        public IDoubleProperty CreateStandardProperty(StandardPropertyID id, ITypeDouble symType)
        {
            return Struct.CreateStandardProperty(id, symType);
        }

        public IIntProperty CreateStandardProperty(StandardPropertyID id, ITypeInt symType)
        {
            return Struct.CreateStandardProperty(id, symType);
        }

        /// <summary>
        /// Both accessors go to the wrapped struct and the wrapper keeps no copy, so reading back
        /// returns whatever that struct reports.
        /// </summary>
        public IProperty DefaultGetProperty
        {
            get
            {
                return Struct.DefaultGetProperty;
            }
            set
            {
                Struct.DefaultGetProperty = value;
            }
        }

        public IProperty DefaultSetProperty
        {
            get
            {
                return Struct.DefaultSetProperty;
            }
            set
            {
                Struct.DefaultSetProperty = value;
            }
        }

        #endregion

        #region ICmStruct Members


        public AuditLevel AuditLevel
        {
            get
            {
                return Struct.AuditLevel;
            }
            set
            {
                Struct.AuditLevel = value;
            }
        }

        #endregion

        #region ICmStruct Members


        /// <summary>
        /// Child lookups, navigation and Children all come from the wrapped struct, so the
        /// wrapper's own limit fields never enter these results.
        /// </summary>
        public ISymbol Child(string name, SymbolType type)
        {
            return Struct.Child(name, type);
        }

        public ISymbol Child(string name)
        {
            return Struct.Child(name);
        }

        #endregion

        #region ICmStruct Members


        public ISymbolList Children
        {
            get { return Struct.Children; }
        }

        public ISymbolList ChildrenOfType(SymbolType type)
        {
            return Struct.ChildrenOfType(type);
        }

        #endregion

        #region ICmStruct Members


        public bool ExcludeFromSymbolTable
        {
            get
            {
                return Struct.ExcludeFromSymbolTable;
            }
            set
            {
                Struct.ExcludeFromSymbolTable = value;
            }
        }

        public ISymbol FindChild(string xmlPath)
        {
            return Struct.FindChild(xmlPath);
        }

        public ISymbol FirstChild()
        {
            return Struct.FirstChild();
        }

        public ISymbol GrandChild(string childName, string grandChildName)
        {
            return Struct.GrandChild(childName, grandChildName);
        }

        public string HelpText
        {
            get
            {
                return Struct.HelpText;
            }
            set
            {
                Struct.HelpText = value;
            }
        }

        public bool ImmediateNotReady
        {
            get
            {
                return Struct.ImmediateNotReady;
            }
            set
            {
                Struct.ImmediateNotReady = value;
            }
        }

        /// <summary>
        /// These read-only members report the wrapped struct's identity and position rather than
        /// any of the wrapper's own.
        /// </summary>
        public int Index
        {
            get { return Struct.Index; }
        }

        public bool IsRampSyntax
        {
            get { return Struct.IsRampSyntax; }
        }

        public string Name
        {
            get { return Struct.Name; }
        }

        public ISymbol Next()
        {
            return Struct.Next();
        }

        public ISymbol Owner
        {
            get { return Struct.Owner; }
        }

        public ISymbol Previous()
        {
            return Struct.Previous();
        }

        public SymbolType Type
        {
            get { return Struct.Type; }
        }

        #endregion

        #region ICmStruct Members


        /// <summary>
        /// Additional information is stored, updated and read on the wrapped struct, and the bool
        /// results are returned unchanged.
        /// </summary>
        public bool StoreAdditionalInformation(string information)
        {
            return Struct.StoreAdditionalInformation(information);
        }

        public bool UpdateAdditionalInformation(string information)
        {
            return Struct.UpdateAdditionalInformation(information);
        }

        public string GetAdditionalInformation()
        {
            return Struct.GetAdditionalInformation();
        }

        #endregion

        #region ICmStruct Members


        /// <summary>
        /// CustomData lives on the wrapped struct, so a value set here is shared with any code that
        /// uses that struct directly.
        /// </summary>
        public object CustomData
        {
            get
            {
                return Struct.CustomData;
            }
            set
            {
                Struct.CustomData = value;
            }
        }

        #endregion

    }
}
