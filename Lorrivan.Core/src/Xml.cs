using System;
using System.Linq;
using System.Xml.Linq;

namespace Lorrivan.Core
{
    /// <summary>
    /// Prefix lookups on LINQ to XML names; both compare only the local name, so any namespace is
    /// ignored.
    /// </summary>
    public static class Xml
    {
        /// <summary>
        /// Retrieves the first XAttribute with a name that begins with the words passed in.
        /// </summary>
        /// <param name="x">The current element object.</param>
        /// <param name="name">The name to search for.</param>
        /// <returns>Returns the first attribute found with the name specified or null.</returns>
        public static XAttribute WhereAttributeNameStartsWith(this XElement x, string name)
        {
            XAttribute xa = null;

            // A null element or one without attributes yields null rather than throwing.
            if (x != null && x.HasAttributes)
            {
                // StartsWith here uses culture-sensitive, case-sensitive comparison, and the first
                // match in document order wins.
                xa = x.Attributes().Where(p => p.Name.LocalName.StartsWith(name)).FirstOrDefault();
            }

            return xa;
        }

        /// <summary>
        /// Retrieves the first XElement with a name that begins with the words passed in.
        /// </summary>
        /// <param name="x">The current XML data to search.</param>
        /// <param name="name">The name to search for.</param>
        /// <returns>Returns the first element found with the name specified, else null.</returns>
        public static XElement WhereElementNameStartsWith(this XElement x, string name)
        {
            XElement xn = null;

            if (x != null)
            {
                // Only direct children are searched, not deeper descendants.
                xn = x.Elements().Where(p => p.Name.LocalName.StartsWith(name)).FirstOrDefault();
            }

            return xn;
        }
    }
}
