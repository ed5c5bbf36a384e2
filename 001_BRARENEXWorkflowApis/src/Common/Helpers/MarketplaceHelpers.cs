namespace BRARENEX.Common.Helpers
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Net.Http;
    using System.Text;
    using BRARENEX.Common.Constants;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The application's settings: appSettings, read once into Settings.
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// The settings by name (a copy of appSettings).
        /// </summary>
        public static NameValueCollection Settings { get; } = new NameValueCollection(ConfigurationManager.AppSettings);

        /// <summary>
        /// The setting, or null.
        /// </summary>
        public static string GetString(string key)
        {
            return Settings[key];
        }

        /// <summary>
        /// Whether the setting is "true" (case ignored).
        /// </summary>
        public static bool GetBool(string key)
        {
            return bool.TryParse(GetString(key), out var value) && value;
        }

        /// <summary>
        /// The setting converted to T; T's default when it is not set.
        /// </summary>
        public static T GetValue<T>(string key)
        {
            var value = GetString(key);
            return string.IsNullOrEmpty(value) ? default(T) : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The panel's values in the registry (Mono keeps it in files): HKEY_CURRENT_USER\Software\BRARENEX\{key}.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// The value, or the default when the key or value is missing.
        /// </summary>
        public static string GetValue(string key, string name, string defaultValue = null)
        {
            using (var subKey = Registry.CurrentUser.OpenSubKey(Path(key)))
            {
                return subKey?.GetValue(name, defaultValue)?.ToString() ?? defaultValue;
            }
        }

        /// <summary>
        /// Writes the value, making the key when missing.
        /// </summary>
        public static void SetValue(string key, string name, string value)
        {
            using (var subKey = Registry.CurrentUser.CreateSubKey(Path(key)))
            {
                subKey.SetValue(name, value ?? string.Empty);
            }
        }

        private static string Path(string key)
        {
            return @"Software\" + AppInfo.COMPANY_NAME + @"\" + key;
        }
    }

    /// <summary>
    /// Edits of JSON text.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// The JSON object with the member set to the value; empty text is given back as it is.
        /// </summary>
        public static string ReplaceJsonValue(string json, string name, string value)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return json;
            }

            var document = JObject.Parse(json);
            document[name] = value;
            return document.ToString(Formatting.None);
        }
    }

    /// <summary>
    /// Calls to the HTTP services of the provisioning agent.
    /// </summary>
    public static class RestServiceHelper
    {
        /// <summary>
        /// Posts the body as JSON to the address and reads the answer as TResult; TResult's default when the service
        /// cannot be reached or does not answer with success.
        /// </summary>
        public static TResult InvokeHttpService<TResult, TBody>(string url, TBody body)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using (var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"))
                using (var response = client.PostAsync(url, content).Result)
                {
                    return response.IsSuccessStatusCode
                        ? JsonConvert.DeserializeObject<TResult>(response.Content.ReadAsStringAsync().Result)
                        : default(TResult);
                }
            }
            catch (Exception)
            {
                return default(TResult);
            }
        }
    }
}
