/*
 * Lists the character-formatting runs of one worksheet as Char elements. Process stores the
 * worksheet and picks the cells whose GetCharacters result is not null. For each run it records
 * the cell's rc location, a 1-based start, the run length and the style name the stylesheet
 * returns for it. Only the child nodes of a Values wrapper are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Aspose.Cells;
using System.Xml.Linq;

namespace ScpXmlCreator.ExcelTypes
{
    class sChar
    {
        /// <summary>
        /// Set by Process and read by FindCellsWithVaryingChars, so Process must run first.
        /// </summary>
        Worksheet ws;

        internal object Process( Worksheet ws, sStylesheet ss )
        {
            this.ws = ws;

            IEnumerable<Cell> variances = this.FindCellsWithVaryingChars();
            return this.GetCustomizedChars( variances, ss );
        }

        private IEnumerable<Cell> FindCellsWithVaryingChars()
        {
            // ToList fixes the filtered cells once; GetCharacters is called again for each of them
            // when the runs are written.
            return ws.Cells.Cast<Cell>()
                .Select( c => new { c, varyingChars = c.GetCharacters() } )
                .Where( c => c.varyingChars != null ).Select( c => c.c ).ToList();
        }

        private object GetCustomizedChars( IEnumerable<Cell> variances, sStylesheet ss )
        {
            XDocument xd = new XDocument();

            XElement xe = new XElement( "Values" );

            string charStyle;
            foreach ( Cell cl in variances )
            {
                foreach ( Characters c in cl.GetCharacters() )
                {
                    charStyle = ss.AddStyle( c );
                    xe.Add( new XElement( "Char",
                        new XAttribute( "rc", Common.GetRCLocation( cl.Row, cl.Column ) ),
                        new XAttribute( "start", ( c.StartIndex + 1 ) ), //+1 because SCP starts with 1 and Aspose with 0. In all other cases we add one coming from Excel but in this case we need to adjust here.
                        new XAttribute( "length", c.Length ),
                        new XAttribute( "style", charStyle ) ) );
                }
            }

            xd.Add( xe );

            return xd.Element( "Values" ).Nodes();
        }

    }
}
