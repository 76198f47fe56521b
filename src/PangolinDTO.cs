using System;
using System.ComponentModel.DataAnnotations;

namespace obrifen.core
{
    /// <summary>
    /// Has the same fields as DataokeDTO.
    /// </summary>
    public class PangolinDTO
    {
        public int id { get; set; }
        public string name { get; set; } = string.Empty;
        public string description { get; set; } = string.Empty;
        public string app_key { get; set; } = string.Empty;
        public string app_secret { get; set; } = string.Empty;
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }
        /// <summary>
        /// status defaults to false until set.
        /// </summary>
        public bool status { get; set; }
    }
}
