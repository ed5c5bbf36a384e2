namespace BRARENEX.Workflow.Apis.Models.Databases
{
    /// <summary>
    /// A database.
    /// </summary>
    public class DatabaseDto
    {
    }

    /// <summary>
    /// The filter and page of a database list.
    /// </summary>
    public class DatabaseSearchDto
    {
    }

    /// <summary>
    /// Changes to a database.
    /// </summary>
    public class UpdateDatabaseDto
    {
    }

    /// <summary>
    /// Database users to assign to a database.
    /// </summary>
    public class AssignUserstoDatabaseDto
    {
    }

    /// <summary>
    /// A database server connection to check.
    /// </summary>
    public class DatabaseConnectivityDto
    {
    }

    /// <summary>
    /// Databases or database users to import from a server.
    /// </summary>
    public class ImportDatabaseDto
    {
    }

    /// <summary>
    /// The filter of the databases or database users on a server.
    /// </summary>
    public class ImportDatabaseSearchDto
    {
    }

    /// <summary>
    /// A database user.
    /// </summary>
    public class DatabaseUserDto
    {
    }

    /// <summary>
    /// The filter and page of a database user list.
    /// </summary>
    public class DatabaseUserSearchDto
    {
    }

    /// <summary>
    /// Changes to a database user.
    /// </summary>
    public class UpdateDatabaseUserDto
    {
    }

    /// <summary>
    /// Databases to assign to a database user.
    /// </summary>
    public class AssignDatabasestoUserDto
    {
    }

    /// <summary>
    /// The filter and page of a database task list.
    /// </summary>
    public class DatabaseTaskSearchDto
    {
    }

    /// <summary>
    /// A database backup to restore.
    /// </summary>
    public class RestoreDatabaseDto
    {
    }
}

namespace BRARENEX.Workflow.Apis.Models.Databases
{
    /// <summary>
    /// A website's database beside its application's default one, with its host's administrator and port.
    /// </summary>
    public class AdditionalDatabaseDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string HostAdminUserName { get; set; }

        public string HostAdminPassword { get; set; }

        public int HostPort { get; set; }
    }
}
