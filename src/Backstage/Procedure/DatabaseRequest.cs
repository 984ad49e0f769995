/*
 * A request body naming an action and a database, serialized with the JSON keys "action" and
 * "db_name".
 */
using Newtonsoft.Json;

namespace UnrealHub.Backstage.Procedure
{
    public class DatabaseRequest
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("db_name")]
        public string DbName { get; set; }
    }
}
