/*
 * Carries one stored module setting row: ID, user, module, type, value text and the time of its
 * last change.
 */
using System;

namespace TorreLio.Model
{
    public class ModuleSetting
    {
        public int ID { get; set; }
        public string UserID { get; set; }
        public string Module { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
