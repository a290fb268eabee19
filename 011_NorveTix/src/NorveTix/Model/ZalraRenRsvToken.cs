/*
 * Holds a token and refresh token, both starting as empty strings, plus WriteTime and an int
 * ExpireTime; no expiry is computed here.
 */
using System;
using LanmeVia.Constant;

namespace NorveTix.Model
{
    public class ZalraRenRsvToken
    {
        public string Token { get; set; } = string.Empty;
        public string RefreshToken { get; set; } = string.Empty;
        public DateTime WriteTime { get; set; }
        public int ExpireTime { get; set; }
    }
}
