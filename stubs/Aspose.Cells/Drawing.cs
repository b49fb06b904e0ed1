// Stand-in for Aspose.Cells (not served here): pictures placed on a sheet. Written from the
// callers in this repository.
using System.Collections.Generic;
using System.IO;

namespace Aspose.Cells.Drawing
{
    public enum PlacementType { MoveAndSize, Move }

    public class Picture
    {
        internal Picture(string name, int row, int column, byte[] data)
        {
            Name = name;
            UpperLeftRow = row;
            UpperLeftColumn = column;
            Data = data;
        }

        public string Name { get; private set; }
        public int UpperLeftRow { get; private set; }
        public int UpperLeftColumn { get; private set; }
        public PlacementType Placement { get; set; }
        internal byte[] Data { get; private set; }
    }

    public class PictureCollection : List<Picture>
    {
        /// <summary>Places the picture file with its upper left corner at the cell given.</summary>
        public int Add(int upperLeftRow, int upperLeftColumn, string file)
        {
            return Add(upperLeftRow, upperLeftColumn, File.ReadAllBytes(file));
        }

        internal int Add(int upperLeftRow, int upperLeftColumn, byte[] data)
        {
            Add(new Picture("Picture " + (Count + 1), upperLeftRow, upperLeftColumn, data));
            return Count - 1;
        }
    }
}
