// Stand-in for the ADODB COM library (not available here): only the members that
// Lorrivan.Core.DataSet.ConvertToRecordset calls, and a field's name and type for its callers to
// read back. The recordset lives in memory: it holds the appended fields and the rows added, and a
// field's Value reads and writes the current row.
using System.Collections.Generic;

namespace ADODB
{
    public enum CursorLocationEnum { adUseClient = 3 }

    public enum CursorTypeEnum { adOpenStatic = 3 }

    public enum LockTypeEnum { adLockOptimistic = 3 }

    public enum FieldAttributeEnum { adFldUnspecified = -1, adFldIsNullable = 0x20 }

    public enum DataTypeEnum
    {
        adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7,
        adBoolean = 11, adTinyInt = 16, adUnsignedTinyInt = 17, adUnsignedSmallInt = 18,
        adUnsignedInt = 19, adBigInt = 20, adUnsignedBigInt = 21, adChar = 129, adVarChar = 200
    }

    public class Recordset
    {
        internal readonly List<object[]> Rows = new List<object[]>();

        public Recordset()
        {
            Fields = new Fields(this);
        }

        public CursorLocationEnum CursorLocation { get; set; }

        public Fields Fields { get; private set; }

        public void Open(object source, object activeConnection, CursorTypeEnum cursorType, LockTypeEnum lockType, int options)
        {
            Rows.Clear();
        }

        /// <summary>
        /// Both arguments are ignored and the new row starts with every field null, unlike ADODB,
        /// where AddNew can fill the row from these arrays.
        /// </summary>
        public void AddNew(object fieldList, object values)
        {
            Rows.Add(new object[Fields.Count]);
        }
    }

    public class Fields
    {
        private readonly Recordset owner;
        private readonly List<Field> fields = new List<Field>();

        internal Fields(Recordset owner)
        {
            this.owner = owner;
        }

        internal int Count { get { return fields.Count; } }

        public Field this[object index]
        {
            // A name that matches no field gives null in this stub, unlike ADODB, which raises an
            // error.
            get { return index is string ? fields.Find(f => f.Name == (string)index) : fields[(int)index]; }
        }

        public void Append(string name, DataTypeEnum type, int definedSize, FieldAttributeEnum attrib, object fieldValue)
        {
            fields.Add(new Field(owner, fields.Count, name, type));
        }
    }

    public class Field
    {
        private readonly Recordset owner;
        private readonly int ordinal;

        internal Field(Recordset owner, int ordinal, string name, DataTypeEnum type)
        {
            this.owner = owner;
            this.ordinal = ordinal;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public DataTypeEnum Type { get; private set; }

        public object Value
        {
            get { return owner.Rows[owner.Rows.Count - 1][ordinal]; }
            set { owner.Rows[owner.Rows.Count - 1][ordinal] = value; }
        }
    }
}
