/*
 * Maps a Cno to a UserKey and ChildKey pair; all three are plain strings with no checks.
 */
namespace NorveTix.Model
{
    public class ZalraRenKeyToCno
    {
        public string Cno { get; set; }
        public string UserKey { get; set; }
        public string ChildKey { get; set; }
    }
}
