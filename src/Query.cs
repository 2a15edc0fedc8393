/*
 * Supplies the text of two SQL scripts embedded as assembly resources, and the row type that holds
 * one result row of the documentation query. Each property reads its resource afresh on every
 * access.
 */
using System.IO;
using System.Reflection;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public static class Query
    {
        public static string SqlDbGetTableLevelDocumentation
        {
            get
            {
                // A missing resource returns a null stream, which is turned into a
                // FileNotFoundException before the reader is built.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Sql.DbGetTableLevelDocumentation.sql"))
                using (StreamReader reader = new StreamReader(stream ?? throw new FileNotFoundException("Database script file not found.")))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static string SqlDbGetDatabaseLevelDocumentation
        {
            get
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Sql.DbGetDatabaseLevelDocumentation.sql"))
                using (StreamReader reader = new StreamReader(stream ?? throw new FileNotFoundException("Database script file not found.")))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    /// <summary>
    /// One result row per documented column; PdfSnippets compares the nullable flags with true, so
    /// a null flag behaves as false.
    /// </summary>
    public class QueryResultRow
    {
        public string TableName { get; set; }
        public int? OrdinalPosition { get; set; }
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        /// <summary>
        /// A value of -1 is shown as max in the type column.
        /// </summary>
        public int? CharacterMaxLength { get; set; }
        public bool? IsNullable { get; set; }
        public bool? PrimaryKey { get; set; }
        public bool? ForeignKey { get; set; }
        public string PropertyName { get; set; }
        public string Description { get; set; }
    }
}
