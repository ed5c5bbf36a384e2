namespace BRARENEX.Workflow.Apis.Attributes.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Reflection;
    using System.Web.Http;
    using System.Web.Http.Filters;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// After the action, writes an audit entry: the entity, the action, and the record's id and name read
    /// from the action's arguments through paths such as "userId" or "input.UserName" (case is ignored).
    /// A path that does not resolve is logged as empty; auditing never fails the request.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class AuditAttribute : ActionFilterAttribute
    {
        private readonly string _entity;
        private readonly string _action;
        private readonly string _idPath;
        private readonly object[] _namePaths;

        /// <summary>
        /// Audits the action under the entity and action names, with the record's id path and name paths.
        /// </summary>
        public AuditAttribute(string entity, string action, string idPath = "", params object[] namePaths)
        {
            _entity = entity;
            _action = action;
            _idPath = idPath;
            _namePaths = namePaths;
        }

        /// <inheritdoc />
        public override bool AllowMultiple => true;

        /// <inheritdoc />
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            try
            {
                var arguments = actionExecutedContext.ActionContext.ActionArguments;
                actionExecutedContext.ActionContext.ControllerContext.RouteData.Values.TryGetValue(ValidateRightsAttribute.ApiUserIdKey, out var apiUserId);
                var auditLog = (IAuditLogTransaction)actionExecutedContext.Request.GetDependencyScope().GetService(typeof(IAuditLogTransaction));
                auditLog.AddAuditLog(new AuditLogDto
                {
                    Entity = _entity,
                    Action = _action,
                    RecordId = Resolve(arguments, _idPath),
                    RecordName = string.Join(" ", (_namePaths ?? new object[0]).Select(p => Resolve(arguments, p as string)).Where(n => n.Length > 0)),
                    ApiUserId = Convert.ToInt32(apiUserId ?? 0),
                    StatusCode = (int)(actionExecutedContext.Response?.StatusCode ?? HttpStatusCode.InternalServerError)
                });
            }
            catch (Exception)
            {
                // Auditing never fails the request.
            }
        }

        private static string Resolve(IDictionary<string, object> arguments, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            var parts = path.Split('.');
            var key = arguments.Keys.FirstOrDefault(k => string.Equals(k, parts[0], StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                return string.Empty;
            }

            var value = arguments[key];
            foreach (var part in parts.Skip(1))
            {
                var property = value?.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    return string.Empty;
                }

                value = property.GetValue(value);
            }

            return Convert.ToString(value) ?? string.Empty;
        }
    }
}
