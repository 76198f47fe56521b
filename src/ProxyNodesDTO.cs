using System;
using System.ComponentModel.DataAnnotations;

namespace obrifen.core
{
    public class ProxyNodesDTO
    {
        public int id { get; set; }
        public string name { get; set; } = string.Empty;
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// type and server are free strings; no format is checked here.
        /// </summary>
        public string type { get; set; } = string.Empty;
        public string server { get; set; } = string.Empty;
        public string username { get; set; } = string.Empty;
        public string password { get; set; } = string.Empty;
        /// <summary>
        /// Each node carries its own user_agent.
        /// </summary>
        public string user_agent { get; set; } = string.Empty;
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }
        /// <summary>
        /// status defaults to false until set.
        /// </summary>
        public bool status { get; set; }
    }
}
