/*
 * Abstract base for Web API media formatters that gives derived formatters one helper for shaping
 * a response body. FormateResponse nests each value two levels under Result. For a paged wrapper
 * it flattens ObjectList and TotalCount into one dictionary inside a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;

namespace BRARENEX.Workflow.Apis.Helper.MediaFormatters
{
    public abstract class MediaTypeFormatterBase : MediaTypeFormatter
    {
        protected const string ResolverKey = "4B4A2F65-804F-40B6-B035-15E9E7576E87";

        /// <summary>
        /// Non-generic types and plain generic collections come back as Result.Result = value.
        /// Generic types with an ObjectList are taken to be paged wrappers exposing ObjectList and
        /// TotalCount; both are read dynamically.
        /// </summary>
        protected object FormateResponse(Type type, object value)
        {
            var responseType = type;
            // This is captured before value is reassigned below, so response.Result keeps the
            // wrapper and TotalCount is read from it rather than from the list.
            var response = new { Result = value };

            // Check response type
            if (responseType.IsGenericType && responseType.GetProperty("ObjectList") != null)
            {
                var responseItems = new Dictionary<string, object>();
                Type[] genericParameterTypes = responseType.GetGenericArguments();

                var objectProperty = genericParameterTypes[0].Name;
                value = ((dynamic)value).ObjectList;
                // The cast to IEnumerable<object> works only when the list's elements are
                // reference types.
                var entityData = ((IEnumerable<object>)value).Cast<object>().ToList();
                var totalcount = ((dynamic)response.Result).TotalCount;
                var formateData = response.GetType().GetProperty("Result").GetValue(response) as dynamic;
                // These assignments go through dynamic onto the wrapper itself, so the wrapper
                // needs settable Results and TotalCount members.
                formateData.Results = entityData;
                formateData.TotalCount = totalcount;
                responseItems.Add("Results", formateData.Results);
                responseItems.Add("TotalCount", formateData.TotalCount);

                List<object> finalResult = new List<object>();
                finalResult.Add(responseItems);

                // For example, three items with TotalCount 40 give Result.Result = [ { Results:
                // three items, TotalCount: 40 } ].
                return new { Result = new { Result = finalResult } };
            }
            return new { Result = response };
        }
    }
}
