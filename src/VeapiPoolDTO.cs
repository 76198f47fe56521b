using System;
using System.ComponentModel.DataAnnotations;

namespace obrifen.core
{
    public class VeapiPoolDTO
    {
        public int id { get; set; }
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// key and sessionKey both start empty, and status stays false until set.
        /// </summary>
        public string key { get; set; } = string.Empty;
        public string sessionKey { get; set; } = string.Empty;
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }
        public bool status { get; set; }
    }
}
