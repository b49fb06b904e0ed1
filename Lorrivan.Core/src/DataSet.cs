/*
 * Converts DataTable contents into ADODB recordsets, merges rows between tables and builds tables
 * of distinct value combinations. ConvertToRecordset appends one field per column through
 * TranslateType before opening the recordset, then copies values into the fields by index.
 * SelectDistinct sorts the source rows by the requested fields, so equal combinations sit next to
 * each other. It then walks them with three helpers: fieldValuesAreEqual compares a row with the
 * last kept values, createRowClone copies the kept fields and setLastValues records the new
 * combination.
 */
namespace Lorrivan.Core
{
    using System;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Provided extension method to the DataSet class and it's internals.
    /// </summary>
    public static class DataSet
    {
        /// <summary>
        /// Converts a DataTable to an ADODB Recordset and returns the Recordset.
        /// </summary>
        /// <param name="inTable">The DataTable to convert to an ADODB Recordset.</param>
        /// <returns></returns>
        public static ADODB.Recordset ConvertToRecordset(this DataTable inTable)
        {
            // A client-side cursor lets the recordset be built and filled in memory with no
            // connection behind it.
            ADODB.Recordset result = new ADODB.Recordset();
            result.CursorLocation = ADODB.CursorLocationEnum.adUseClient;

            ADODB.Fields resultFields = result.Fields;
            System.Data.DataColumnCollection inColumns = inTable.Columns;

            // All fields are appended before Open, because the row-filling loop below expects the
            // field set to be complete when the recordset opens.
            foreach (DataColumn inColumn in inColumns)
            {
                resultFields.Append(
                    inColumn.ColumnName,
                    TranslateType(inColumn.DataType),
                    inColumn.MaxLength,
                    inColumn.AllowDBNull ? ADODB.FieldAttributeEnum.adFldIsNullable :
                        ADODB.FieldAttributeEnum.adFldUnspecified,
                    null);
            }

            // Missing source and connection arguments open an empty, disconnected recordset that
            // takes the rows added below.
            result.Open(System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                ADODB.CursorTypeEnum.adOpenStatic,
                ADODB.LockTypeEnum.adLockOptimistic, 0);

            foreach (System.Data.DataRow dr in inTable.Rows)
            {
                result.AddNew(System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value);

                // Fields are filled by position, which depends on them having been appended in the
                // same order as the DataTable columns.
                for (int columnIndex = 0; columnIndex < inColumns.Count; columnIndex++)
                {
                    resultFields[columnIndex].Value = dr[columnIndex];
                }
            }

            return result;
        }

        /// <summary>
        /// ImportRow copies each row into dt together with its values and row state, so the source
        /// rows stay in their own table.
        /// </summary>
        public static void AddRows(this System.Data.DataTable dt, System.Data.DataRow[] rows)
        {
            foreach (System.Data.DataRow dr in rows)
            {
                dt.ImportRow(dr);
            }
        }

        /// <summary>
        /// The match is on the full type name. Any type not listed, including String, becomes
        /// adVarChar, and Decimal maps to adCurrency.
        /// </summary>
        private static ADODB.DataTypeEnum TranslateType(System.Type columnType)
        {
            switch (columnType.UnderlyingSystemType.ToString())
            {
                case "System.Boolean":
                    return ADODB.DataTypeEnum.adBoolean;
                case "System.Byte":
                    return ADODB.DataTypeEnum.adUnsignedTinyInt;
                case "System.Char":
                    return ADODB.DataTypeEnum.adChar;
                case "System.DateTime":
                    return ADODB.DataTypeEnum.adDate;
                case "System.Decimal":
                    return ADODB.DataTypeEnum.adCurrency;
                case "System.Double":
                    return ADODB.DataTypeEnum.adDouble;
                case "System.Int16":
                    return ADODB.DataTypeEnum.adSmallInt;
                case "System.Int32":
                    return ADODB.DataTypeEnum.adInteger;
                case "System.Int64":
                    return ADODB.DataTypeEnum.adBigInt;
                case "System.SByte":
                    return ADODB.DataTypeEnum.adTinyInt;
                case "System.Single":
                    return ADODB.DataTypeEnum.adSingle;
                case "System.UInt16":
                    return ADODB.DataTypeEnum.adUnsignedSmallInt;
                case "System.UInt32":
                    return ADODB.DataTypeEnum.adUnsignedInt;
                case "System.UInt64":
                    return ADODB.DataTypeEnum.adUnsignedBigInt;
                case "System.String":
                default:
                    return ADODB.DataTypeEnum.adVarChar;
            }
        }

        public static DataTable SelectDistinct(this DataTable SourceTable, params string[] FieldNames)
        {
            object[] lastValues;
            DataTable newTable;
            DataRow[] orderedRows;

            // At least one field name is required. A null or empty list throws before any work is
            // done.
            if (FieldNames == null || FieldNames.Length == 0)
            {
                throw new ArgumentNullException("FieldNames");
            }

            lastValues = new object[FieldNames.Length];
            newTable = new DataTable();

            // Only names that exist as columns in the source become columns of the result.
            foreach (string fieldName in FieldNames)
            {
                if (SourceTable.Columns.Contains(fieldName))
                {
                    newTable.Columns.Add(fieldName, SourceTable.Columns[fieldName].DataType);
                }
            }

            if (SourceTable != null)
            {
                if (SourceTable.Columns.Count != 0)
                {
                    // The empty filter keeps every row, and the sort list is the field names
                    // joined with commas, so duplicate combinations end up adjacent.
                    orderedRows = SourceTable.Select("", string.Join(", ", FieldNames));

                    foreach (DataRow row in orderedRows)
                    {
                        // Example: the sorted rows (A,1), (A,1), (B,2) keep (A,1), skip the second
                        // (A,1) because it equals the last kept values, and keep (B,2).
                        if (!fieldValuesAreEqual(lastValues, row, FieldNames))
                        {
                            newTable.Rows.Add(createRowClone(row, newTable.NewRow(), FieldNames));

                            setLastValues(lastValues, row, FieldNames);
                        }
                    }
                }
            }

            return newTable;
        }

        private static bool fieldValuesAreEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
        {
            bool areEqual = true;

            for (int i = 0; i < fieldNames.Length; i++)
            {
                // lastValues starts as all nulls, so the first sorted row never counts as equal
                // and is always kept.
                if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]]))
                {
                    areEqual = false;
                    break;
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Values are copied by field name into a row created from the result table, and that row
        /// is returned for Rows.Add.
        /// </summary>
        private static DataRow createRowClone(DataRow sourceRow, DataRow newRow, string[] fieldNames)
        {
            foreach (string field in fieldNames)
            {
                newRow[field] = sourceRow[field];
            }

            return newRow;
        }

        private static void setLastValues(object[] lastValues, DataRow sourceRow, string[] fieldNames)
        {
            for (int i = 0; i < fieldNames.Length; i++)
            {
                lastValues[i] = sourceRow[fieldNames[i]];
            }
        }
    }
}
