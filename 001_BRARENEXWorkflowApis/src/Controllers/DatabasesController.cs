/*
 * Maps HTTP routes under the "databases" prefix onto actions for databases, for database users,
 * and for per-database operations (connectivity test, import, backup, shrink, restore and action
 * history). The constructor receives eight transaction services and keeps each one in a readonly
 * field. Routes that take an id carry an int:min(1) constraint, so the literal segments "system",
 * "users" and "import" never collide with an id segment. Attributes on each action add model
 * validation and audit metadata.
 */
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Databases;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every route template below is appended to this prefix, so "{databaseId:int:min(1)}/backup"
    /// answers at databases/{id}/backup. ValidateRights sits on the class, which makes it apply to
    /// each action without repeating it per method.
    /// </summary>
    [RoutePrefix("databases")]
    [ValidateRights]
    public class DatabasesController : BaseController
    {
        #region private unmanaged objects
        /// <summary>
        /// The transaction services are set once by the constructor and never reassigned, since
        /// each field is readonly.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IDatabasesTransaction _databaseTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly IWebsitesTransaction _websitesTransaction;
        private readonly IEmailHelperTransaction _emailHelperTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IProviderTransaction _providerTransaction;
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        #endregion

        /// <summary>
        /// Each parameter is stored in the field of the matching interface type, which ties the
        /// controller to whatever implementations the caller or the container supplies.
        /// </summary>
        public DatabasesController(IDatabasesTransaction databaseTransaction, IUserPermissionsTransaction userPermTransaction, IUserTransaction userTransaction, IWebsitesTransaction websitesTransaction, IEmailHelperTransaction emailHelperTransaction, IServersTransaction serversTransaction, IProviderTransaction providerTransaction, ICustomerSettingTransaction customerSettingTransaction)
        {
            _databaseTransaction = databaseTransaction;
            _userPermTransaction = userPermTransaction;
            _userTransaction = userTransaction;
            _websitesTransaction = websitesTransaction;
            _emailHelperTransaction = emailHelperTransaction;
            _providerTransaction = providerTransaction;
            _customerSettingTransaction = customerSettingTransaction;
            _serversTransaction = serversTransaction;
        }


        #region GET CALLS


        /// <summary>
        /// An empty template makes this GET databases. [FromUri] binds the search object from the
        /// query string, because a GET carries no body to read it from.
        /// </summary>
        [HttpGet, ValidateModel]
        [Route("")]
        public HttpResponseMessage ListAllDatabases([FromUri] DatabaseSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// int:min(1) accepts only whole numbers of at least 1. Here users/3/assigned-databases
        /// binds 3, while users/0/assigned-databases matches no route.
        /// </summary>
        [Route("users/{databaseUserId:int:min(1)}/assigned-databases")]
        [HttpGet]
        public HttpResponseMessage GetUsersAssignedDatabase(int databaseUserId)
        {
            return null;
        }
        #endregion

        #region POST CALLS
        [HttpPost, ValidateModel]
        [Route("")]
        [Audit("Databases", "AddDatabase", "", "input.DatabaseName")]
        public HttpResponseMessage AddDatabase(DatabaseDto input)
        {
            return null;
        }
        #endregion

        #region SINGLE DATABASE CALLS
        /// <summary>
        /// The same template is shared with UpdateDatabase and DeleteDatabase, and the HTTP verb
        /// decides which one runs. GET databases/5 reaches this action with databaseId 5.
        /// </summary>
        [Route("{databaseId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetDatabaseDetail(int databaseId)
        {
            return null;
        }
        /// <summary>
        /// databaseId comes from the URI segment. Because UpdateDatabaseDto is a complex type with
        /// no [FromUri], Web API binds input from the request body.
        /// </summary>
        [Route("{databaseId:int:min(1)}")]
        [ValidateModel]
        [HttpPut]
        [Audit("Database", "UpdateDatabase", "input.DatabaseId", "")]
        public HttpResponseMessage UpdateDatabase(int databaseId, UpdateDatabaseDto input)
        {
            return null;
        }
        [Audit("Database", "DeleteDatabase", "databaseId", "")]
        [HttpDelete]
        [Route("{databaseId:int:min(1)}")]
        public HttpResponseMessage DeleteDatabase(int databaseId)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// PUT databases/{id}/assign takes the database id from the path and the assignment details
        /// from the body.
        /// </summary>
        [ValidateModel]
        [Audit("Database", "AssignUserstoDatabase", "input.DatabaseId", "")]
        [Route("{databaseId:int:min(1)}/assign")]
        [HttpPut]
        public HttpResponseMessage AssignUserstoDatabase(int databaseId, AssignUserstoDatabaseDto input)
        {
            return null;
        }

        /// <summary>
        /// POST databases/{id}/connectivity takes the id from the path and the connectivity
        /// settings from the body.
        /// </summary>
        [Route("{databaseId:int:min(1)}/connectivity")]
        [ValidateModel]
        [Audit("Databases", "TestDatabaseConnectivity", "databaseId", "")]
        [HttpPost]
        public HttpResponseMessage TestDatabaseConnectivity(int databaseId, DatabaseConnectivityDto input)
        {
            return null;
        }

        /// <summary>
        /// GET databases/system does not conflict with {databaseId:int:min(1)}, because "system"
        /// fails the int constraint.
        /// </summary>
        [ValidateModel]
        [Route("system")]
        [HttpGet]
        public HttpResponseMessage ListSystemDatabases([FromUri] ImportDatabaseSearchDto searchDto)
        {
            return null;
        }

        [Audit("Databases", "ImportDatabase", "", "input.DatabaseName")]
        [ValidateModel]
        [HttpPost]
        [Route("import")]
        public HttpResponseMessage ImportDatabase(ImportDatabaseDto input)
        {
            return null;
        }
        /// <summary>
        /// GET databases/users and GET databases (ListAllDatabases) are separate routes, so the
        /// literal segment decides which list is returned.
        /// </summary>
        [ValidateModel]
        [HttpGet]
        [Route("users")]
        public HttpResponseMessage ListAllDatabaseUsers([FromUri] DatabaseUserSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// For databases/4/users/assigned-users, databaseId binds to 4 from the first segment.
        /// </summary>
        [Route("{databaseId:int:min(1)}/users/assigned-users")]
        [HttpGet]
        public HttpResponseMessage GetDatabasesAssignedUser(int databaseId)
        {
            return null;
        }

        [ValidateModel]
        [Audit("Databases", "AddDatabase", "", "")]
        [HttpPost]
        [Route("users")]
        public HttpResponseMessage AddDatabaseUser(DatabaseUserDto input)
        {
            return null;
        }

        #region SINGLE DATABASE USER CALLS
        /// <summary>
        /// GET, DELETE and the change-password PUT all address one database user by this same id
        /// segment under users/.
        /// </summary>
        [Route("users/{databaseUserId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetDatabaseUserDetail(int databaseUserId)
        {
            return null;
        }

        [ValidateModel]
        [Audit("Database", "UpdateDatabase", "input.DatabaseId", "")]
        [HttpPut]
        [Route("users/{databaseUserId:int:min(1)}/change-password")]
        public HttpResponseMessage ChangePassword(int databaseUserId, UpdateDatabaseUserDto input)
        {
            return null;
        }

        [Audit("Database", "DeleteDatabase", "databaseUserId", "")]
        [Route("users/{databaseUserId:int:min(1)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteDatabaseUser(int databaseUserId)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// PUT databases/users/{id}/assign mirrors AssignUserstoDatabase, but from the user's side.
        /// </summary>
        [ValidateModel]
        [Audit("Database", "AssignDatabasestoUser", "input.databaseUserId", "")]
        [Route("users/{databaseUserId:int:min(1)}/assign")]
        [HttpPut]
        public HttpResponseMessage AssignDatabasestoUser(int databaseUserId, AssignDatabasestoUserDto input)
        {
            return null;
        }
        /// <summary>
        /// "system" fails the int constraint on users/{databaseUserId}, so databases/users/system
        /// always resolves to this action.
        /// </summary>
        [ValidateModel]
        [Route("users/system")]
        [HttpGet]
        public HttpResponseMessage ListSystemDatabaseUsers([FromUri] ImportDatabaseSearchDto searchDto)
        {
            return null;
        }

        #region Actions

        /// <summary>
        /// databaseId comes from the path and searchDto from the query string, for example GET
        /// databases/7/action-history?….
        /// </summary>
        [ValidateModel]
        [HttpGet]
        [Route("{databaseId:int:min(1)}/action-history")]
        public HttpResponseMessage ListAllDatabaseTasks(int databaseId, [FromUri] DatabaseTaskSearchDto searchDto)
        {
            return null;
        }
        #endregion
        /// <summary>
        /// This action takes no body. The path id alone names the database to back up.
        /// </summary>
        [Route("{databaseId:int:min(1)}/backup")]
        [ValidateModel]
        [Audit("Databases", "BackupDatabase", "databaseId", "")]
        [HttpPost]
        public HttpResponseMessage BackupDatabase(int databaseId)
        {
            return null;
        }
        /// <summary>
        /// As with backup, the target database is chosen only by the id in the path.
        /// </summary>
        [ValidateModel]
        [Audit("Databases", "ShrinkDatabase", "databaseId", "")]
        [Route("{databaseId:int:min(1)}/shrink")]
        [HttpPost]
        public HttpResponseMessage ShrinkDatabase(int databaseId)
        {
            return null;
        }

        /// <summary>
        /// Unlike backup and shrink, restore also reads a RestoreDatabaseDto from the request body.
        /// </summary>
        [ValidateModel]
        [Route("{databaseId:int:min(1)}/restore")]
        [HttpPost]
        [Audit("Databases", "RestoreDatabase", "databaseId", "")]
        public HttpResponseMessage RestoreDatabase(int databaseId, RestoreDatabaseDto input)
        {
            return null;
        }
    }
}
