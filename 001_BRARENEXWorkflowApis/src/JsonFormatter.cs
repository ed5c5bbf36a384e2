namespace BRARENEX.Workflow.Apis
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Skype;
    using Newtonsoft.Json;

    /// <summary>
    /// Reads the JSON sources of the bulk imports.
    /// </summary>
    public static class JsonFormatter
    {
        /// <summary>
        /// The rows of a bulk Skype users source (a JSON array).
        /// </summary>
        public static IList<SkypeBulkUsersListDto> JsonDeserialize(string source)
        {
            return JsonConvert.DeserializeObject<List<SkypeBulkUsersListDto>>(source ?? "[]") ?? new List<SkypeBulkUsersListDto>();
        }
    }
}
