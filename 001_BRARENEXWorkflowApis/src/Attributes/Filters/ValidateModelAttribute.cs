/*
 * Stops a request before its action runs and answers 400 when a required complex argument is
 * absent or null, or when model binding left errors in the model state. The missing-argument check
 * runs first. An absent body therefore gets a message naming the parameter rather than the list of
 * model-state errors.
 */
namespace BRARENEX.Workflow.Apis.Attributes.Filters
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http.Controllers;
    using System.Web.Http.Filters;

    /// <summary>
    /// Runs before the action: refuses with 400 a missing body or query model, and a model that is not valid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class ValidateModelAttribute : ActionFilterAttribute
    {
        /// <inheritdoc />
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // A parameter counts as missing when binding produced no argument under its name or a
            // null one; FirstOrDefault means only the first such parameter is named in the answer.
            var missing = actionContext.ActionDescriptor.GetParameters()
                .Where(p => !p.IsOptional && !IsSimple(p.ParameterType))
                .FirstOrDefault(p => !actionContext.ActionArguments.TryGetValue(p.ParameterName, out var value) || value == null);
            if (missing != null)
            {
                actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.BadRequest, "The request is missing " + missing.ParameterName + ".");
            }
            else if (!actionContext.ModelState.IsValid)
            {
                actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.BadRequest, actionContext.ModelState);
            }
        }

        private static bool IsSimple(Type type)
        {
            // Unwraps Nullable<T>, so int? is judged like int and DateTime? like DateTime, and
            // neither is checked for presence.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(TimeSpan);
        }
    }
}
