/*
 * Holds the database-level name and description read by DatabaseFactory.
 */
namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    class DatabaseLevelDocumentation
    {
        public string DatabaseName { get; set; }
        public string Description { get; set; }
    }
}
