/*
 * Pairs a component XmlNode with an integer score so that a list of them can be sorted. List.Sort
 * orders them ascending through CompareTo, and FindBestMatch then takes the last entry as the
 * best.
 */
using System;
using System.Xml;

namespace QuaviVik
{
    /// <summary>
    /// Used for ranking components, when vessel driver has more than one component.
    /// </summary>
    public class ComponentRanking : IComparable, IDisposable
    {
        private XmlNode m_Node;
        private int m_Ranking;

        public ComponentRanking(XmlNode node, int ranking)
        {
            m_Node = node;
            m_Ranking = ranking;
        }

        public virtual int CompareTo(object obj)
        {
            ComponentRanking rhs = (ComponentRanking)obj;

            if (rhs == null)
            {
                throw new ArgumentException("object is not a ComponentRanking.");
            }

            // The result is negative, zero or positive as this score is below, equal to or above
            // the other. Scores from FindBestMatch run from 0 to 3.
            return (m_Ranking - rhs.m_Ranking);
        }

        public XmlNode Node { get { return m_Node; } }
        public int Ranking { get { return m_Ranking; } set { m_Ranking = value; } }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
