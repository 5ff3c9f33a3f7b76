using Newtonsoft.Json;
using System;

namespace SELBEVAN.VisitStatistic
{
    /// <summary>
    /// Deserialized from the profile service JSON. Login has no JsonProperty, so it binds by its
    /// own name; MobileTerminalId becomes the TDID that visits are stored under.
    /// </summary>
    public class UserProfile
    {
        [JsonProperty("sub")]
        public string Sub { get; set; }

        [JsonProperty("mobile:balance")]
        public float Mobilebalance { get; set; }

        [JsonProperty("profile:type")]
        public string Profiletype { get; set; }

        [JsonProperty("mobile:phone")]
        public Int64 Mobilephone { get; set; }

        [JsonProperty("mobile:bonus")]
        public int Mobilebonus { get; set; }

        [JsonProperty("profile:name")]
        public string Profilename { get; set; }

        public string Login { get; set; }

        [JsonProperty("mobile:terminal:id")]
        public Int64 MobileTerminalId { get; set; }
    }
}
